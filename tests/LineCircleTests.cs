/*
 * Tests the scene that Player.Load builds. Each test loads a new scene and steps the stub engine's
 * frames, sometimes with keys pressed, then checks the drawn meshes, the fader's _Alpha, the
 * console output or the Oscillator waves.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// the engine's state is shared: one test after another, each from an empty scene
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LineCircleTests {

	/// <summary>
	/// Runs one frame so that Start has run before the test reads the component.
	/// </summary>
	static LineCircle Load() {
		Player.Load(false);
		Engine.Frame();
		return GameObject.Find("LineCircle").GetComponent<LineCircle>();
	}

	static float Alpha() {
		return GameObject.Find("Fader").GetComponent<Renderer>().material.GetFloat("_Alpha");
	}

	// runs frames for that long, and returns the highest _Alpha seen
	static float Run(float seconds) {
		// The loop checks Time.time from the frame before, so the last frame can run up to one
		// frame past end.
		float end = Time.time + seconds, highest = 0;
		while (Time.time < end) {
			Engine.Frame();
			highest = Math.Max(highest, Alpha());
		}
		return highest;
	}

	[Fact]
	public void DrawsTheGrowingTrailAsTheCircleMoves() {
		LineCircle circle = Load();
		Vector3 newest = Vector3.zero;
		for (int frame = 0; frame < 60; frame++) {
			Engine.Frame();
			Assert.Equal(2, Graphics.drawn.Count);
			Vector3[] vertices = Graphics.drawn[0].vertices;
			Assert.Same(vertices, Graphics.drawn[1].vertices);
			// Each fixed step adds 2 * noLines vertices. Time.time / fixedDeltaTime counts the
			// steps so far, and the 0.001 keeps float error from truncating a step away: at 60
			// frames a second, 7/60 s gives 5.83, which is 5 steps.
			Assert.Equal(2 * circle.noLines * (int)(Time.time / Time.fixedDeltaTime + 0.001f), vertices.Length);
			if (frame % 6 != 5) {
				// every frame but each sixth has a fixed step, which adds the circle where it is now
				Assert.NotEqual(newest, vertices[vertices.Length - 1]);
			}
			newest = vertices[vertices.Length - 1];
		}
	}

	[Fact]
	public void ShufflesToANewPatternWithAFadePastShuffleTime() {
		LineCircle circle = Load();
		Assert.Equal(0f, Run(circle.shuffleTime - Time.time));
		Assert.Equal(1f, Run(2.2f));
		Assert.InRange(Graphics.drawn[0].vertices.Length, 1, 2 * circle.noLines * 15);
		Run(2);
		Assert.Equal(0f, Alpha());
	}

	[Fact]
	public void CHoldsThePatternAndShiftCFadesAtOnce() {
		LineCircle circle = Load();
		// The stub holds C down for this one frame only.
		Engine.Frame(KeyCode.C);
		Assert.Equal(0f, Run(circle.shuffleTime + 3));
		Engine.Frame(KeyCode.LeftShift, KeyCode.C);
		Assert.True(Run(0.05f) > 0);
	}

	[Fact]
	public void F12TakesADatedScreenshot() {
		Load();
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		DateTime now = DateTime.Now;
		Engine.Frame(KeyCode.F12);
		Assert.Matches("Screenshot: LineCircles_" + now.Year + "-" + now.Month + "-" + now.Day + @"_\d{3,6}\.png", output.ToString());
	}

	[Fact]
	public void TheVertexWarningStartsOneFadeAndOneNewPattern() {
		// Loads here instead of through Load so that C is pressed in the first frame, which is the
		// frame that runs Start.
		Player.Load(false);
		StringWriter output = new StringWriter(), errors = new StringWriter();
		Console.SetOut(output);
		Console.SetError(errors);
		Engine.Frame(KeyCode.C);
		while (!errors.ToString().Contains("forcing refresh")) {
			Engine.Frame();
			// Puts a limit on the wait so the test fails instead of looping forever.
			Assert.True(Time.time < 250);
		}
		output.GetStringBuilder().Clear();
		int rises = 0, falls = 0;
		float alpha = 0;
		// alpha holds the previous frame's value and is updated after each frame, so each rise or
		// fall is counted on the frame where _Alpha first reaches 1 or 0.
		for (float end = Time.time + 4.5f; Time.time < end; alpha = Alpha()) {
			Engine.Frame();
			rises += alpha < 1 && Alpha() == 1 ? 1 : 0;
			falls += alpha > 0 && Alpha() == 0 ? 1 : 0;
		}
		Assert.Single(Regex.Matches(output.ToString(), "MaxVerts"));
		Assert.Equal(1, rises);
		Assert.Equal(1, falls);
	}

	[Fact]
	public void OscillatorsFollowTheirWaveAndTheSawtoothWraps() {
		Oscillator sine = new Oscillator(CircularFunction.Sine, 1, 2, 0.5f);
		Oscillator saw = new Oscillator(CircularFunction.Sawtooth, 0, 2 * Mathf.PI, 0.5f);
		Time.time = 0.5f;
		// sin(2π · 0.5 · 0.5) = 1, so 1 + 2 = 3. The saw gives 2π · Repeat(0.25, 1) = π/2.
		Assert.Equal(3, sine.Value, 4);
		Assert.Equal(Mathf.PI / 2, saw.Value, 4);
		Time.time = 1.5f;
		Assert.Equal(-1, sine.Value, 4);
		Assert.Equal(Mathf.PI * 1.5f, saw.Value, 4);
		Time.time = 1.99f;
		Assert.Equal(Mathf.PI * 1.99f, saw.Value, 4);
		Time.time = 2.01f;
		// At 2.01 s the ramp is at 1.005 periods, which wraps to 0.005 and gives 0.01π.
		Assert.Equal(Mathf.PI * 0.01f, saw.Value, 4);
	}
}
