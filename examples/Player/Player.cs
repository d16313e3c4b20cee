// The host's part, which Unity plays: it builds the scene that Unity would load, then runs it frame by frame from
// standard input. A number N runs N frames; any other line names the keys pressed together in the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Player {

	// The LineCircle scene, or with old the older one, in an empty engine.
	public static void Load(bool old) {
		Engine.Clear();
		new GameObject("Main Camera").AddComponent<Camera>().orthographicSize = 5;
		if (old) {
			MeshBuilderOld builder = new GameObject("MeshHolder").AddComponent<MeshBuilderOld>();
			builder.mat = new Material(Shader.Find("Custom/LineCircle"));
			builder.brightMat = new Material(Shader.Find("Custom/LineCircle"));
			GameObject canvas = new GameObject("Canvas");
			canvas.AddComponent<UI>();
			new GameObject("Text").AddComponent<Text>().transform.parent = canvas.transform;
		} else {
			// the fader's own shader is in the Unity project's scene, not here
			Material faderMat = new Material(null);
			// Set before any frame so that Status can read _Alpha even before the scene first
			// changes it.
			faderMat.SetFloat("_Alpha", 0);
			new GameObject("Fader").AddComponent<Renderer>().material = faderMat;
			new GameObject("LineCircle").AddComponent<LineCircle>();
		}
	}

	static void Main(string[] args) {
		// Only an exact, case-sensitive "Old" as the first argument loads the older scene; no
		// argument or anything else loads the newer one.
		bool old = args.Length > 0 && args[0] == "Old";
		Load(old);
		string line;
		while ((line = Console.ReadLine()) != null) {
			int frames;
			// A number line presses no keys; 0 or a negative runs no frame but still prints a
			// status line.
			if (int.TryParse(line, out frames)) {
				for (int i = 0; i < frames; i++) {
					Engine.Frame();
				}
			} else {
				List<KeyCode> keys = new List<KeyCode>();
				foreach (string name in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
					KeyCode key;
					// Enum.TryParse is case-sensitive here, so "c" is reported as unknown rather
					// than taken as C.
					if (Enum.TryParse(name, out key)) {
						keys.Add(key);
					} else {
						Console.WriteLine("Unknown key: " + name);
					}
				}
				// Unknown names are dropped, so a line of only unknown keys still runs one frame
				// with no keys.
				Engine.Frame(keys.ToArray());
			}
			Console.WriteLine(Status(old));
		}
	}

	static string Status(bool old) {
		string status = "time " + Time.time.ToString("F3");
		if (!old) {
			Transform circle = GameObject.Find("LineCircle").transform;
			status += " | circle at " + circle.position + " rotation " + circle.rotation + " scale " + circle.localScale
				+ " | _Alpha " + GameObject.Find("Fader").GetComponent<Renderer>().material.GetFloat("_Alpha").ToString("F2");
		}
		// Engine.Frame clears Graphics.drawn first, so these are only the meshes of the last frame
		// run.
		foreach (Mesh mesh in Graphics.drawn) {
			status += " | mesh: " + mesh.vertices.Length + " vertices, " + mesh.triangles.Length + " triangle indices, "
				+ mesh.lines.Length + " line indices";
		}
		if (old) {
			status += "\n" + GameObject.Find("Text").GetComponent<Text>().text;
		}
		return status;
	}
}
