using UnityEngine;

public enum CircularFunction { Sine, Sawtooth }

public class Oscillator {

	public Oscillator(CircularFunction function, float center, float amplitude, float frequency) {
		Function = function;
		Center = center;
		Amplitude = amplitude;
		Frequency = frequency;
	}

	// the wave at the current time: a sine about Center, or a ramp rising from Center by Amplitude each period
	public float Value {
		get {
			if (Function == CircularFunction.Sine) {
				return Center + Amplitude * Mathf.Sin(2 * Mathf.PI * Frequency * Time.time);
			}
			// Repeat keeps the phase in [0, 1), so the ramp drops back to Center each period:
			// frequency 0.5 at time 2.01 gives phase 0.005.
			return Center + Amplitude * Mathf.Repeat(Frequency * Time.time, 1);
		}
	}

	public CircularFunction Function;
	public float Center;
	public float Amplitude;
	public float Frequency;
}
