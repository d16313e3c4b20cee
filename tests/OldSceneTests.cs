/*
 * Tests the older scene. Each test loads it through Player.Load, steps frames, and checks the
 * trail's vertex cap, the shuffle that Space triggers, the bounds that Parameter.randomise keeps
 * and the parameter listing in the UI text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OldSceneTests {

	static LineCircleOld Load() {
		Player.Load(true);
		Engine.Frame();
		return GameObject.Find("MeshHolder").GetComponent<MeshBuilderOld>().circle;
	}

	[Fact]
	public void DrawsAndHoldsTheTrailAtMaxVertices() {
		LineCircleOld circle = Load();
		int step = 2 * circle.noLines;
		// The trail grows by step vertices on each fixed step. The loop runs past the 5000 / step
		// steps (integer division) that fill it, plus half a second.
		while (Time.time < 5000 / step * Time.fixedDeltaTime + 0.5f) {
			Engine.Frame();
		}
		int full = Graphics.drawn[0].vertices.Length;
		// Vertices are added a whole step at a time, so the full count sits within one step of
		// 5000.
		Assert.InRange(full, 5000 - step + 1, 5000);
		for (int frame = 0; frame < 60; frame++) {
			Engine.Frame();
			Assert.Equal(2, Graphics.drawn.Count);
			Assert.Equal(full, Graphics.drawn[0].vertices.Length);
			Assert.Equal(full, Graphics.drawn[1].lines.Length);
		}
	}

	[Fact]
	public void SpaceForcesAShuffle() {
		LineCircleOld circle = Load();
		// Counting the frame that Load runs, six frames have run after this loop.
		for (int frame = 2; frame < 7; frame++) {
			Engine.Frame();
		}
		float[] centers = circle.parametersB.Select(p => p.center).ToArray();
		float[] amplitudes = circle.parametersB.Select(p => p.amplitude).ToArray();
		float[] periods = circle.parametersB.Select(p => p.period).ToArray();
		// the seventh frame has no fixed step; the eighth shuffles
		Engine.Frame(KeyCode.Space);
		Engine.Frame();
		Assert.Equal(-1f, circle.lerpFactor);
		// The shuffle moved the earlier B parameters into A.
		Assert.Equal(centers, circle.parametersA.Select(p => p.center));
		Assert.Equal(amplitudes, circle.parametersA.Select(p => p.amplitude));
		Assert.Equal(periods, circle.parametersA.Select(p => p.period));
	}

	[Fact]
	public void ShufflesStayWithinBoundsAndMaxSpeed() {
		LineCircleOld circle = Load();
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		for (int frame = 0; frame < 600; frame++) {
			// Space is pressed in every frame, and both parameter sets are checked after each
			// frame.
			Engine.Frame(KeyCode.Space);
			foreach (Parameter p in circle.parametersA.Concat(circle.parametersB)) {
				Assert.InRange(p.center - p.amplitude, p.bounds.x, p.bounds.y);
				Assert.InRange(p.center + p.amplitude, p.bounds.x, p.bounds.y);
			}
		}
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void TheTextListsEveryParameter() {
		Load();
		string text = GameObject.Find("Text").GetComponent<Text>().text;
		// An optional minus sign, whole digits and at most one decimal digit, then a newline.
		string number = @"\s+-?\d+(\.\d)?\n";
		foreach (string name in new string[] {"CenterR", "CenterT", "CircleR", "LineDistribution", "LineRotation", "LineLength", "ColorRange", "ColorOffset"}) {
			Assert.Matches(name + ":" + number + "  Center:" + number + "  Amplitude:" + number + "  Period:" + number + "  Delta:" + number, text);
		}
		Assert.EndsWith("LerpFactor: -1 (0)", text);
	}
}
