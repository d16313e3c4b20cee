/*
 * Animates a ring of colored line segments driven by ten oscillators, and collects each physics
 * step's lines into a MeshBuilder so they leave a trail. Each FixedUpdate sets this transform's
 * position, rotation and scale from the oscillators, rebuilds the lines in local space, converts
 * them to world points through that transform and passes them with their colors to the builder.
 * Update draws the builder once per rendered frame. When a physics-time counter passes
 * shuffleTime, or the builder raises its vertex warning, a coroutine fades a "Fader" object in,
 * rerolls the oscillators and line count with a fresh builder, and fades back out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LineCircle : MonoBehaviour {
	void Start() {
		Application.targetFrameRate = 60;

		// Screen size in world units from the orthographic camera. With orthographicSize 5 on a
		// 16:9 screen, height is 10, width is about 17.78 and screenSize is about 13.89, the scale
		// later used for random positions and radii.
		screenHeight = Camera.main.orthographicSize * 2.0f;
		screenWidth = screenHeight * ((float)Screen.width / Screen.height);
		screenSize = (screenHeight + screenWidth) * 0.5f;

		// Slots are read through the index constants below, so the order here must match them.
		oscillators = new Oscillator[]
		{
			new Oscillator(CircularFunction.Sine, 0.0f, 5, 2.0f),
			new Oscillator(CircularFunction.Sine, 0.0f, 2 * Mathf.PI, 2.0f),
			new Oscillator(CircularFunction.Sine, -5, 5, 2.0f),
			new Oscillator(CircularFunction.Sine, -5, 5, 2.0f),
			new Oscillator(CircularFunction.Sine, 0.2f, 2, 2.0f),
			new Oscillator(CircularFunction.Sawtooth, 0.0f, 2 * Mathf.PI, 2.0f),
			new Oscillator(CircularFunction.Sawtooth, 0.0f, 0.0f, 2.0f),
			new Oscillator(CircularFunction.Sine, 1f, 1f, 2.0f),
			new Oscillator(CircularFunction.Sine, 0.0f, 1.0f, 2.0f),
			new Oscillator(CircularFunction.Sawtooth, 0.0f, 1.0f, 2.0f),
		};

		// The builder must exist before CreateNewLineCircle, which disposes it. Its budget covers
		// every line end over one circle's lifetime: with 12 lines, lineLifetime 1, shuffleTime 8
		// and a 0.02 s fixed step, (int)(8 / 0.02) = 400 steps, giving 12 * 2 * 400 = 9600.
		meshBuilder = new MeshBuilder(noLines * 2 * (int)((Mathf.Clamp01(lineLifetime) * shuffleTime) / Time.fixedDeltaTime), CreateMat(baseOpac), CreateMat(lineOpac));
	
		// Randomizes the first configuration and replaces the builder with one sized for the
		// resulting line count and shuffle time.
		CreateNewLineCircle();
		BuildCircle();
	}

	void UpdateCircle() {
		Vector3 centerPos = Vector3.zero;
		// Polar mode reads posR as a distance and posT as an angle in radians; otherwise posX and
		// posY give the coordinates directly. For example, R 3 and T π/2 put the center at (0, 3,
		// 0).
		if (polar) {
			centerPos = new Vector3(oscillators[posR].Value * Mathf.Cos(oscillators[posT].Value), oscillators[posR].Value * Mathf.Sin(oscillators[posT].Value), 0);
		} else {
			centerPos = new Vector3(oscillators[posX].Value, oscillators[posY].Value, 0);
		}

		transform.position = centerPos;
		// Oscillator values are radians, while Euler takes degrees.
		transform.rotation = Quaternion.Euler(0.0f, 0.0f, oscillators[circleRot].Value * Mathf.Rad2Deg);
		// Uniform scale, so the local-space line points are scaled by this value once
		// GetLinePositions applies the transform.
		transform.localScale = Vector3.one * oscillators[radius].Value;   // circle size
	}

	void BuildCircle() {
		// Recreated every step because noLines can change on a reshuffle, and each line's length,
		// color and rotation follow the oscillators.
		lines = new Line[noLines];
		for (int i = 0; i < lines.Length; i++) {
			// Even spacing: with 4 lines, i = 2 gives prog 0.5 and rot π.
			float prog = (float)i / lines.Length;		// progress through the circle 0 - 1
			float rot = prog * 2 * Mathf.PI;					// line angle 
			float hue = oscillators[colorOffset].Value + oscillators[colorRange].Value * prog;                                    // line colour hue
			// Wraps the hue around the color wheel. Offset 0.9 plus range 0.5 at prog 0.5 gives
			// 1.15, which becomes 0.15.
			hue %= 1.0f;
			Vector3 norm = new Vector3(Mathf.Cos(rot), Mathf.Sin(rot), 0);                      // normalised line direction
			lines[i] = new Line(norm, oscillators[lineLength].Value, HSBColor.ToColor(new HSBColor(hue, 1.0f, 1.0f)), rot + oscillators[lineRot].Value);
		}
	}

	void Update() {
		// C alone sets hold, which freezes the shuffle counter. Shift+C sets the counter to
		// infinity, so the next UpdateShuffleCounter starts a fade at once and clears hold.
		if (Input.GetKeyDown(KeyCode.C)) {
			if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) {
				shuffleCounter = float.PositiveInfinity;
				hold = false;
			} else {
				hold = true;
			}
		} 
		
		if (Input.GetKeyDown(KeyCode.F12)) {
			// The file name comes from the local time; hour, minute and second are joined without
			// separators or zero padding.
			Application.CaptureScreenshot("LineCircles_" + DateTime.Now.Year + "-" + DateTime.Now.Month + "-"
			              + DateTime.Now.Day + "_" + DateTime.Now.Hour + DateTime.Now.Minute + DateTime.Now.Second + ".png");
		}

		// Runs every rendered frame, while vertices are added only in FixedUpdate, so the same
		// trail may be drawn several times between physics steps.
		meshBuilder.DrawMesh();
	}

	void FixedUpdate() {

		// The transform must be updated before AddVertices, because GetLinePositions converts the
		// local line points with it. BuildCircle then reads this step's oscillator values.
		UpdateCircle();
		BuildCircle();

		meshBuilder.AddVertices(GetLinePositions(), GetColors());

		UpdateShuffleCounter();
	}

	void UpdateShuffleCounter() {
		// hold pauses counting, but a vertex warning still forces a reshuffle below.
		if (!hold)
			shuffleCounter += Time.fixedDeltaTime;
		if (shuffleCounter > shuffleTime || meshBuilder.vertexWarning) {
			shuffleCounter = 0;
			hold = false;
			meshBuilder.vertexWarning = false;
			// The counter is reset here, and FadeOut keeps it at zero every frame, so the timer
			// does not start another fade while this one runs.
			StartCoroutine(FadeOut());
		}
	}

	IEnumerator FadeOut() {
		// The fader is looked up by name on each fade, and its material must have an "_Alpha"
		// float.
		Material faderMat = GameObject.Find("Fader").GetComponent<Renderer>().material;

		// A step of deltaTime / fadeTime makes each half last about fadeTime seconds (2 by
		// default). t stops short of 1, so the exact value is set after the loop.
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeTime) {
			faderMat.SetFloat("_Alpha",  lerpCubic(t));
			shuffleCounter = 0;
			yield return null;
		}
		faderMat.SetFloat("_Alpha", 1.0f);

		// Reshuffles while the fader is fully opaque, so the swap of builder and parameters
		// happens behind it.
		CreateNewLineCircle();

		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / fadeTime) {
			// Mirror of the first loop, taking alpha from 1 back to 0 along the same ease.
			faderMat.SetFloat("_Alpha", 1.0f - lerpCubic(t));
			shuffleCounter = 0;
			yield return null;
		}

		faderMat.SetFloat("_Alpha", 0.0f);

	}

	void CreateNewLineCircle() {

		// Coin flip between polar and Cartesian placement; only the chosen mode's position
		// oscillators are rerolled.
		bool chance = UnityEngine.Random.Range(0f, 1f) < 0.5f;

		if (chance) {
			polar = true;
			// Each group below follows one pattern. It is rerolled with probability shuffleChance;
			// then, with probability defaultChance, its amplitude is set to 0 so it stays still,
			// otherwise it gets a random amplitude and frequency. Positions scale by screenSize,
			// so with screenSize 13.89, bounds of ±0.5 allow centers within about ±6.94.
			if (UnityEngine.Random.Range(0f, 1f) < shuffleChance) {
				oscillators[posR].Center = UnityEngine.Random.Range(screenSize * minPosBounds, screenSize * maxPosBounds);
				if (UnityEngine.Random.Range(0f, 1f) < defaultChance) {
					oscillators[posR].Amplitude = 0f;
				} else {
					oscillators[posR].Amplitude = UnityEngine.Random.Range(screenSize * minPosAmp, screenSize * maxPosAmp);
					oscillators[posR].Frequency = UnityEngine.Random.Range(minFrequency, maxFrequency);
				}
			}
			if (UnityEngine.Random.Range(0f, 1f) < shuffleChance) {
				oscillators[posT].Center = UnityEngine.Random.Range(0, 2*Mathf.PI);
				// Half the time, the angle oscillator switches between Sine and Sawtooth.
				if (UnityEngine.Random.Range(0f, 1f) < 0.5f) {
					if (oscillators[posT].Function.Equals(CircularFunction.Sawtooth)) {
						oscillators[posT].Function = CircularFunction.Sine;
					} else {
						oscillators[posT].Function = CircularFunction.Sawtooth;
					}
				}
				if (UnityEngine.Random.Range(0f, 1f) < defaultChance) {
					oscillators[posT].Amplitude = 0f;
				} else {
					// Sawtooth gets an amplitude of exactly 2π; Sine gets a random one between 0
					// and 2π.
					oscillators[posT].Amplitude = oscillators[posT].Function.Equals(CircularFunction.Sawtooth) ? 2*Mathf.PI : UnityEngine.Random.Range(0, 2*Mathf.PI);
					oscillators[posT].Frequency = UnityEngine.Random.Range(minFrequency, maxFrequency);
				}
			}

		} else {
			polar = false;
			if (UnityEngine.Random.Range(0f, 1f) < shuffleChance) {
				oscillators[posX].Center = UnityEngine.Random.Range(screenSize * minPosBounds, screenSize * maxPosBounds);
				if (UnityEngine.Random.Range(0f, 1f) < defaultChance) {
					oscillators[posX].Amplitude = 0f;
				} else {
					oscillators[posX].Amplitude = UnityEngine.Random.Range(screenSize * minPosAmp, screenSize * maxPosAmp);
					oscillators[posX].Frequency = UnityEngine.Random.Range(minFrequency, maxFrequency);
				}
			}
			if (UnityEngine.Random.Range(0f, 1f) < shuffleChance) {
				oscillators[posY].Center = UnityEngine.Random.Range(screenSize * minPosBounds, screenSize * maxPosBounds);
				if (UnityEngine.Random.Range(0f, 1f) < defaultChance) {
					oscillators[posY].Amplitude = 0f;
				} else {
					oscillators[posY].Amplitude = UnityEngine.Random.Range(screenSize * minPosAmp, screenSize * maxPosAmp);
					oscillators[posY].Frequency = UnityEngine.Random.Range(minFrequency, maxFrequency);
				}
			}
		}

		if (UnityEngine.Random.Range(0f, 1f) < shuffleChance) {
			oscillators[radius].Center = UnityEngine.Random.Range(screenSize * minScaleBounds, screenSize * maxScaleBounds);
			if (UnityEngine.Random.Range(0f, 1f) < defaultChance) {
				oscillators[radius].Amplitude = 0f;
			} else {
				oscillators[radius].Amplitude = UnityEngine.Random.Range(screenSize * minScaleAmp, screenSize * maxScaleAmp);
				oscillators[radius].Frequency = UnityEngine.Random.Range(minFrequency, maxFrequency);
			} 
		}

		if (UnityEngine.Random.Range(0f, 1f) < shuffleChance) {
			oscillators[circleRot].Center = UnityEngine.Random.Range(0, 2*Mathf.PI);
			if (UnityEngine.Random.Range(0f, 1f) < 0.5f) {
				if (oscillators[circleRot].Function.Equals(CircularFunction.Sawtooth)) {
					oscillators[circleRot].Function = CircularFunction.Sine;
				} else {
					oscillators[circleRot].Function = CircularFunction.Sawtooth;
				}
			}
			if (UnityEngine.Random.Range(0f, 1f) < defaultChance) {
				oscillators[circleRot].Amplitude = 0f;
			} else {
				oscillators[circleRot].Amplitude = oscillators[circleRot].Function.Equals(CircularFunction.Sawtooth) ? 2*Mathf.PI : UnityEngine.Random.Range(0, 2*Mathf.PI);
				oscillators[circleRot].Frequency = UnityEngine.Random.Range(minFrequency, maxFrequency);
			}
		}

		if (UnityEngine.Random.Range(0f, 1f) < shuffleChance) {
			// Color range and offset become constants between 0 and 1, since their amplitude is
			// set to 0.
			oscillators[colorRange].Center = UnityEngine.Random.Range(0f, 1f);
			oscillators[colorRange].Amplitude = 0f;
		}

		if (UnityEngine.Random.Range(0f, 1f) < shuffleChance) {
			oscillators[colorOffset].Center = UnityEngine.Random.Range(0f, 1f);
			oscillators[colorOffset].Amplitude = 0f;
		}
		

		// no lines
		if (UnityEngine.Random.Range(0f, 1f) < shuffleChance) {
			// Integer Range excludes its maximum, so with maxNoLines 12 the count is 3 to 11.
			noLines = UnityEngine.Random.Range(3, maxNoLines);
		}

		// shuffle time
		if (UnityEngine.Random.Range(0f, 1f) < shuffleChance) {
			// Float Range includes both ends, so 5 to 12 by default.
			shuffleTime = UnityEngine.Random.Range(minShuffleTime, maxShuffleTime);
		}


		// Dispose destroys the old meshes and both materials, so fresh materials are made for the
		// replacement. The new builder starts with an empty trail and a budget that matches the
		// new noLines and shuffleTime.
		meshBuilder.Dispose();
		meshBuilder = new MeshBuilder(noLines * 2 * (int)((Mathf.Clamp01(lineLifetime) * shuffleTime) / Time.fixedDeltaTime), CreateMat(baseOpac), CreateMat(lineOpac));
		shuffleCounter = 0.0f;
	}
	
	/// <summary>
	/// Draws each line in the Scene view twice: a faint copy that stays for 5 seconds and a fully
	/// opaque one for a single frame.
	/// </summary>
	void DrawDebug() {
		for (int i = 0; i < lines.Length; i++) {
			Debug.DrawLine(lines[i].p1, lines[i].p2, new Color(lines[i].c.r, lines[i].c.g, lines[i].c.b, 0.1f), 5);
			Debug.DrawLine(lines[i].p1, lines[i].p2, new Color(lines[i].c.r, lines[i].c.g, lines[i].c.b, 1.0f));
		}
	}

	Vector3[] GetLinePositions() {
		// Two world points per line, in p1, p2 order, matching the pairs that
		// MeshBuilder.AddVertices reads.
		Vector3[] outVec = new Vector3[lines.Length * 2];
		for (int i = 0; i < lines.Length; i++) {
			outVec[i * 2] = transform.TransformPoint(lines[i].p1);
			outVec[i * 2 + 1] = transform.TransformPoint(lines[i].p2);
		}
		return outVec;
	}

	Color[] GetColors() {
		// One color per line; MeshBuilder repeats it for both ends.
		Color[] outVec = new Color[lines.Length];
		for (int i = 0; i < lines.Length; i++) {
			outVec[i] = lines[i].c;

		}
		return outVec;
	}

	Material CreateMat(float alpha) {
		// Both builder materials use this shader and differ only in their "_Factor" value.
		Material mat = new Material(Shader.Find("Custom/LineCircle"));
		mat.SetFloat("_Factor", alpha);
		return mat;
	}


	/// <summary>
	/// Cubic ease-in-out from 0..1 onto 0..1. t 0.25 gives 0.0625, and t 0.5 gives 0.5 from either
	/// branch. t 0.75 becomes -0.25 after the decrement, giving 4 × (-0.015625) + 1 = 0.9375.
	/// </summary>
	float lerpCubic(float t) {
		if (t < 0.5f) {
			return 4.0f * t * t * t;
		} else {
			t--;
			return 4.0f * t * t * t + 1.0f;
		}
	}



	private MeshBuilder meshBuilder;

	private Line[] lines;

	// settings
	public int noLines = 12;
	/// <summary>
	/// Fraction of shuffleTime, clamped to 0..1, that sets the vertex budget.
	/// </summary>
	public float lineLifetime = 1.0f;
	/// <summary>
	/// Passed as "_Factor" to the triangle material; lineOpac goes to the line material.
	/// </summary>
	public float baseOpac = 0.05f;
	public float lineOpac = 0.05f;
	public bool polar = true;

	public float shuffleTime = 8;
	/// <summary>
	/// Probability, from 0 to 1, that each group in CreateNewLineCircle is rerolled; at 1, every
	/// group is rerolled.
	/// </summary>
	public float shuffleChance = 1;
	/// <summary>
	/// Probability that a rerolled oscillator is given amplitude 0, so it stays still.
	/// </summary>
	public float defaultChance = 0.3f;

	public int maxNoLines = 12;
	
	/// <summary>
	/// Physics seconds since the last reshuffle, compared with shuffleTime.
	/// </summary>
	private float shuffleCounter = 0;
	public float minShuffleTime = 5;
	public float maxShuffleTime = 12;
	private float fadeTime = 2.0f;
	/// <summary>
	/// Set by the C key; stops the counter until a reshuffle clears it.
	/// </summary>
	private bool hold = false;


	// oscillator 0: center pos R
	// oscillator 1: center pos T
	// oscillator 2: center pos X
	// oscillator 3: center pos Y
	// oscillator 4: radius
	// oscillator 5: circle rotation
	// oscillator 6: line spread rotation
	// oscillator 7: line lengths
	// oscillator 8: colour range
	// oscillator 9: colour offset
	private const int posR = 0;
	private const int posT = 1;
	private const int posX = 2;
	private const int posY = 3;
	private const int radius = 4;
	private const int circleRot = 5;
	private const int lineRot = 6;
	private const int lineLength = 7;
	private const int colorRange = 8;
	private const int colorOffset = 9;
	public Oscillator[] oscillators;

	public float maxPosAmp = 0.6f;
	public float minPosBounds = -0.5f;
	public float maxPosBounds = 0.5f;
	public float maxFrequency = 0.5f;

	public float minScaleBounds = 0.1f;
	public float maxScaleBounds = 0.4f;
	public float maxScaleAmp = 0.3f;

	private float screenWidth;
	private float screenHeight;
	/// <summary>
	/// Average of screen width and height in world units, set in Start.
	/// </summary>
	public float screenSize;
	/// <summary>
	/// These minimums are 0 unless set in the Inspector.
	/// </summary>
	public float minPosAmp;
	public float minFrequency;
	public float minScaleAmp;




}
