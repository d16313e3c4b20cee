/*
 * Each Parameter is a value kept within bounds. Randomise picks its wave, update moves t on by the
 * frame's time, and getValue reads the wave chosen by mode, so update has to run every frame for
 * the value to change.
 */
using UnityEngine;

public enum ParameterMode { Sine, Saw, Off }

public class Parameter {

	public Parameter(ParameterMode m, Vector2 b, float speed) {
		mode = m;
		bounds = b;
		maxSpeed = speed;
		randomise();
	}

	// center plus and minus amplitude stay within bounds; the delta, amplitude * 4 / period, stays under maxSpeed
	public void randomise() {
		amplitude = Random.Range(0, (bounds.y - bounds.x) / 2);
		center = Random.Range(bounds.x + amplitude, bounds.y - amplitude);
		period = amplitude * 4 / Random.Range(0, maxSpeed);
	}

	public void update() {
		t += Time.deltaTime;
	}

	public float getValue() {
		if (mode == ParameterMode.Sine) {
			return center + amplitude * Mathf.Sin(2 * Mathf.PI * t / period);
		} else if (mode == ParameterMode.Saw) {
			// With continuous set, the ramp keeps rising past center + amplitude and never wraps
			// back to center.
			return center + amplitude * (continuous ? t / period : Mathf.Repeat(t / period, 1));
		}
		return center;
	}

	public float center;
	public float amplitude;
	public float period;
	public float t;
	public float maxSpeed;
	public bool continuous;

	public Vector2 bounds;
	private ParameterMode mode;
}
