/*
 * Computes the older line circle by cross-fading between two sets of eight Parameters, A and B,
 * which both advance on every update. lerpFactor rises by 1/changeTime per second, starting from
 * -waitPercentage. Below 0, only set A is shown; from 0 to 1, the blend eases toward B. At 1,
 * shuffle copies B into A and randomises B, so the figure continues without a jump. Lines are
 * placed directly in world coordinates, and callers read them through getLinePositions and
 * getColors after each update.
 */
using UnityEngine;
using System;

public class LineCircleOld {

	public LineCircleOld(int n) {
		noLines = n;
		TWOD = false;
		// Starting below zero holds set A for waitPercentage × changeTime seconds before the blend
		// begins.
		lerpFactor = -waitPercentage;
		changeTime = UnityEngine.Random.Range(changeTimeBounds.x, changeTimeBounds.y);
		buildParams();
		buildCircle();
	}

	public void update() {
		// When called from FixedUpdate, Time.deltaTime returns the fixed step. With changeTime 8,
		// lerpFactor climbs from -1 to 1 in 16 seconds.
		lerpFactor += Time.deltaTime/changeTime;
		if (lerpFactor >= 1) {
			lerpFactor = -waitPercentage;
			changeTime = UnityEngine.Random.Range(changeTimeBounds.x, changeTimeBounds.y);
			// Runs before the parameter updates, so both sets advance from their new state this
			// frame.
			shuffle();
		}
		for (int i = 0; i < parametersA.Length; i++) {
			parametersA[i].update();
			parametersB[i].update();
		}
		buildCircle();
	}

	public Vector3[] getLinePositions() {
		Vector3[] outVec = new Vector3[lines.Length*2];
		for (int i = 0; i < lines.Length; i++) {
			outVec[i*2] = lines[i].p1;
			outVec[i*2+1] = lines[i].p2;
		}
		return outVec;
	}

	public Color[] getColors() {
		Color[] outVec = new Color[lines.Length];
		for (int i = 0; i < lines.Length; i++) {
			outVec[i] = lines[i].c;
			
		}
		return outVec;
	}

	private void buildCircle() {
		lines = new Line[noLines];
		// With TWOD set, z grows by a thousandth per second of play, so successive steps sit at
		// slightly different depths.
		Vector3 center = new Vector3(getParam(centerR) * Mathf.Cos(getParam(centerT)), getParam(centerR) * Mathf.Sin(getParam(centerT)), TWOD ? Time.time/1000 : 0);
		float radius = getParam(circleR);

		for (int i = 0; i < lines.Length; i++) {
			float prog = (float)i/lines.Length;
			float rot = prog*PI*2;
			// lineDist shifts every line's position around the circle by the same angle.
			rot += getParam(lineDist);
			float hue = prog*getParam(colorRange);
			hue += getParam(colorOffset);
			hue %= 1;
			// C# % keeps the sign of the dividend, so -0.3 stays -0.3 and is then shifted to 0.7.
			if (hue < 0) {
				hue++;
			}
			// Line length is scaled by the radius, so the shape keeps its proportions as the
			// circle grows.
			lines[i] = new Line(center + new Vector3(radius*Mathf.Cos(rot), radius*Mathf.Sin(rot), 0), getParam(lineLength) * radius, HSBColor.ToColor(new HSBColor(hue, 1, 1, 1)), rot+getParam(lineRot));
		}
	}

	private float getParam(int param) {
		
		float lerp;
		// Same cubic ease as lerpCubic in LineCircle, but 0 during the wait phase; lerpFactor 0.25
		// gives 0.0625.
		if (lerpFactor < 0) {
			lerp = 0;
		} else if (lerpFactor < 0.5f) {
			lerp = 4*(lerpFactor * lerpFactor * lerpFactor);
		} else {
			lerp = 4*((lerpFactor-1) * (lerpFactor-1) * (lerpFactor-1))+1;
		}
		return Mathf.Lerp(parametersA[param].getValue(), parametersB[param].getValue(), lerp);
	}

	public void shuffle() {
		for (int i = 0; i < parametersB.Length; i++) {
			// A takes over B's full state, including t, so the value shown at lerp 1 is still the
			// value shown at lerp 0 after the reset.
			parametersA[i].center = parametersB[i].center;
			parametersA[i].amplitude = parametersB[i].amplitude;
			parametersA[i].period = parametersB[i].period;
			parametersA[i].t = parametersB[i].t;
			parametersB[i].randomise();

			// amplitude × 4 / period is compared with maxSpeed; a value over the limit is only
			// logged, not changed.
			if ((parametersB[i].amplitude*4/parametersB[i].period) > parametersB[i].maxSpeed) {
				Debug.LogError("parameters[" + i + "] delta is " + ((parametersB[i].amplitude*4/parametersB[i].period)) + ", should be no higher than " + parametersB[i].maxSpeed);
			}
		}
	}

	private void buildParams() {
		parametersA = new Parameter[8];
		// Both arrays are built the same way, so each index describes the same quantity in A and
		// B. The indices follow the constants below.
		parametersA[0] = new Parameter(ParameterMode.Sine, new Vector2(-5, 5), 5);
		parametersA[1] = new Parameter(ParameterMode.Sine, new Vector2(-2*PI, 2*PI), PI);
		parametersA[2] = new Parameter(ParameterMode.Sine, new Vector2(-3, 3), 3);
		parametersA[3] = new Parameter(ParameterMode.Saw, new Vector2(0, PI*2), PI);
		parametersA[4] = new Parameter(ParameterMode.Off, new Vector2(-5, 5), 5);
		parametersA[5] = new Parameter(ParameterMode.Sine, new Vector2(0.25f, 2.5f), 2);
		parametersA[6] = new Parameter(ParameterMode.Sine, new Vector2(0, 0.5f), 0.5f);
		parametersA[7] = new Parameter(ParameterMode.Sine, new Vector2(0, 0.5f), 0.5f);

		// Index 3 is marked continuous before its first randomise.
		parametersA[3].continuous = true;
		parametersA[3].randomise();

		parametersB = new Parameter[8];
		parametersB[0] = new Parameter(ParameterMode.Sine, new Vector2(-5, 5), 5);
		parametersB[1] = new Parameter(ParameterMode.Sine, new Vector2(-2*PI, 2*PI), PI);
		parametersB[2] = new Parameter(ParameterMode.Sine, new Vector2(-3, 3), 3);
		parametersB[3] = new Parameter(ParameterMode.Saw, new Vector2(0, PI*2), PI);
		parametersB[4] = new Parameter(ParameterMode.Off, new Vector2(-5, 5), 5);
		parametersB[5] = new Parameter(ParameterMode.Sine, new Vector2(0.25f, 2.5f), 2);
		parametersB[6] = new Parameter(ParameterMode.Sine, new Vector2(0, 0.5f), 0.5f);
		parametersB[7] = new Parameter(ParameterMode.Sine, new Vector2(0, 0.5f), 0.5f);

		parametersB[3].continuous = true;
		parametersB[3].randomise();
	}

	private const int centerR = 0;
	private const int centerT = 1;
	private const int circleR = 2;
	private const int lineDist = 3;
	private const int lineRot = 4;
	private const int lineLength = 5;
	private const int colorRange = 6;
	private const int colorOffset = 7;

	public int noLines;
	public Parameter[] parametersA;
	public Parameter[] parametersB;

	public Vector2 opacity = new Vector2(0.05f, 0.1f);

	private float PI = Mathf.PI;

	/// <summary>
	/// Overwritten in the constructor.
	/// </summary>
	public float lerpFactor = -1;
	private float waitPercentage = 1f;

	private Line[] lines;

	private Vector2 changeTimeBounds = new Vector2(4, 12);

	public bool TWOD;

	private float changeTime;
}
