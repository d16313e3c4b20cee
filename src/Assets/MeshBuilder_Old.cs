/*
 * Component that drives a LineCircleOld and turns its lines into a trail, doing the same
 * accumulation as MeshBuilder inline. FixedUpdate advances the circle, appends its points, colors
 * and indices, bridges the last two steps with double-sided triangles, and trims old vertices
 * above maxVertices. Update rebuilds and draws a triangle mesh with mat and a line mesh with
 * brightMat, and Space forces the circle to reshuffle.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshBuilderOld : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 60;
		// Integer Range excludes its top value, so the circle gets 3 to 7 lines.
		circle = new LineCircleOld(Random.Range(3, 8));
		if (toLocalSpace) {
			// With TWOD on, the circle's center drifts slowly in z over time.
			circle.TWOD = true;
		}
		theMesh = new Mesh();
		// Inspector materials take their "_Factor" from the circle's opacity pair, 0.05 and 0.1 by
		// default.
		mat.SetFloat("_Factor", circle.opacity.x);
		brightMat.SetFloat("_Factor", circle.opacity.y);
		vertices = new List<Vector3>();
		triangles = new List<int>();
		lines = new List<int>();
		colors = new List<Color>();
	}
	
	void FixedUpdate () {
		if (toLocalSpace) {
			circle.TWOD = true;
		}
		circle.update();
		Vector3[] linePositions = circle.getLinePositions();
		Color[] colo = circle.getColors();
		for (int i = 0; i < circle.noLines; i++) {

			if (toLocalSpace) {
				// Points are mapped through this object's transform when toLocalSpace is set.
				vertices.Add(transform.TransformPoint(linePositions[i*2]));
				vertices.Add(transform.TransformPoint(linePositions[i*2+1]));
			} else {
				vertices.Add(linePositions[i*2]);
				vertices.Add(linePositions[i*2+1]);
			}
			lines.Add(vertices.Count-2);
			lines.Add(vertices.Count-1);
			colors.Add(colo[i]);
			if (fade) {
				Color t = colo[i];
				// With fade on, the second end of each segment gets alpha 0.
				t.a *= 0;
				colors.Add(t);
			} else {
				colors.Add(colo[i]);
			}
			
		}
		// Each step adds noLines × 2 points, so bands start on the third step, as in MeshBuilder.
		if (vertices.Count > circle.noLines * 4) {
			for (int i = vertices.Count - circle.noLines*4; i < vertices.Count-circle.noLines*2; i+=2) {
				triangles.Add(i);
				triangles.Add(i+1);
				triangles.Add((i+1)+circle.noLines*2);
				triangles.Add(i);
				triangles.Add((i+1)+circle.noLines*2);
				triangles.Add(i+circle.noLines*2);
				triangles.Add((i+1)+circle.noLines*2);
				triangles.Add(i+1);
				triangles.Add(i);
				triangles.Add(i+circle.noLines*2);
				triangles.Add(i+1+circle.noLines*2);
				triangles.Add(i);
			}
			// Unlike MeshBuilder, trimming here runs whenever the count passes maxVertices.
			if (vertices.Count > maxVertices) {
				
				for (int j = 0; j < circle.noLines; j++) {
					for (int i = 0; i < 2; i++) {
						vertices.RemoveAt(0);
					}
					for (int i = 0; i < 2; i++) {
						colors.RemoveAt(0);
					}
					for (int i = 0; i < 2; i++) {
						lines.RemoveAt(lines.Count-1);
					}
					for (int i = 0; i < 12; i++) {
						triangles.RemoveAt(triangles.Count-1);
					}
				}
			}
		}

	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Space)) {
			// Pushes lerpFactor to 1 so the circle's next update shuffles at once.
			circle.lerpFactor = 1;
		}
		theMesh.vertices = vertices.ToArray();
		theMesh.triangles = triangles.ToArray();
		theMesh.colors = colors.ToArray();
		Graphics.DrawMesh(theMesh, Vector3.zero, Quaternion.identity, mat, 0);


		Destroy(theOtherMesh);
		theOtherMesh = new Mesh();
		theOtherMesh.vertices = theMesh.vertices;
		theOtherMesh.colors = theMesh.colors;
		theOtherMesh.SetIndices(lines.ToArray(), MeshTopology.Lines, 0);
		Graphics.DrawMesh(theOtherMesh, Vector3.zero, Quaternion.identity, brightMat, 0);
	}

	public Material mat;
	public Material brightMat;

	public Mesh theMesh;
	private Mesh theOtherMesh;

	private List<Vector3> vertices;
	private List<int> triangles;
	private List<int> lines;
	private List<Color> colors;

	public LineCircleOld circle;

	[Range(0, 10000)]
	public int maxVertices = 5000;
	private float lastResetTime;
	private float resetInterval = 10;

	private bool drawLines = false;
	private bool fade = false;
	private float intervalTime = 10;
	private float timer;

	private bool toLocalSpace = true;
}
