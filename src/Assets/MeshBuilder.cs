/*
 * Collects line segments from successive calls into growing lists and draws them each frame as two
 * meshes. One mesh holds triangles bridging each step's lines to the next; the other holds the
 * segments themselves. AddVertices takes the same number of points each call, because bands are
 * formed by offsetting indices by that count. DrawMesh uploads and draws, and Dispose destroys the
 * meshes and both materials it was given.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshBuilder {

	public MeshBuilder(int maxVerts, Material baseM, Material lineM) {
		maxVertices = maxVerts;
		baseMaterial = baseM;
		lineMaterial = lineM;
		Debug.Log("MaxVerts: " + maxVerts);
		theMesh = new Mesh();
		
		vertices = new List<Vector3>();
		triangles = new List<int>();
		lines = new List<int>();
		colors = new List<Color>();
	}
	
	public void AddVertices(Vector3[] curVerts, Color[] curCols) {
		for (int i = 0; i < curVerts.Length/2; i++) {
			vertices.Add(curVerts[i*2]);
			vertices.Add(curVerts[i*2+1]);
			// Each pair becomes one segment in the line index list, with the line's color on both
			// ends.
			lines.Add(vertices.Count - 2);
			lines.Add(vertices.Count - 1);
			colors.Add(curCols[i]);
			colors.Add(curCols[i]);
		}
		// With n points per call, bands appear from the third call onward. With n = 24, the third
		// call has 72 vertices and i runs from 24 to 46, joining vertices 24–47 with 48–71.
		if (vertices.Count > 2 * curVerts.Length) {
			for (int i = vertices.Count - 2 * curVerts.Length; i < vertices.Count -curVerts.Length; i+=2) {
				// Twelve indices per quad: two triangles in one winding and the same two reversed,
				// so the band is visible from both sides.
				triangles.Add(i);
				triangles.Add(i+1);
				triangles.Add(i+1 + curVerts.Length);
				triangles.Add(i);
				triangles.Add(i+1 + curVerts.Length);
				triangles.Add(i + curVerts.Length);
				triangles.Add(i+1 + curVerts.Length);
				triangles.Add(i+1);
				triangles.Add(i);
				triangles.Add(i + curVerts.Length);
				triangles.Add(i+1 + curVerts.Length);
				triangles.Add(i);
			}
			// Removes the oldest n vertices and colors from the front, and the last entries of the
			// index lists. Because those lists repeat with a fixed stride, the remaining entries
			// line up with the shifted vertices.
			if (vertices.Count > maxVertices && cull) {
				for (int i = 0; i < curVerts.Length/2; i++) {
					for (int j = 0; j < 2; j++) {
						vertices.RemoveAt(0);
					}
					for (int j = 0; j < 2; j++) {
						colors.RemoveAt(0);
					}
					for (int j = 0; j < 2; j++) {
						lines.RemoveAt(lines.Count - 1);
					}
					for (int j = 0; j < 12; j++) {
						triangles.RemoveAt(triangles.Count - 1);
					}
				}
			}
		}
		// True only on the call that crosses 60000, so the warning is raised once, keeping below
		// the 65535 vertices of Unity's default 16-bit index format.
		if (vertices.Count > 60000 && vertices.Count - curVerts.Length <= 60000) {
			vertexWarning = true;
			Debug.LogError("Error! Vertex count approaching max limit - forcing refresh");
		}
	}

	public void DrawMesh() {
		if (vertices.Count <= 0)
			return;

		// Vertices are assigned before triangles, so the indices are checked against the new
		// vertex count.
		theMesh.vertices = vertices.ToArray();
		theMesh.triangles = triangles.ToArray();
		theMesh.colors = colors.ToArray();
		Graphics.DrawMesh(theMesh, Vector3.zero, Quaternion.identity, baseMaterial, 0);
		
		// The line mesh is rebuilt each frame with line topology, and the previous one is
		// destroyed.
		Object.Destroy(theOtherMesh);
		theOtherMesh = new Mesh();
		theOtherMesh.vertices = theMesh.vertices;
		theOtherMesh.colors = theMesh.colors;
		theOtherMesh.SetIndices(lines.ToArray(), MeshTopology.Lines, 0);
		Graphics.DrawMesh(theOtherMesh, Vector3.zero, Quaternion.identity, lineMaterial, 0);
	}

	public void Dispose() {

		Object.Destroy(theMesh);
		Object.Destroy(theOtherMesh);
		Object.Destroy(baseMaterial);
		Object.Destroy(lineMaterial);
	}

	public int maxVertices;

	public bool vertexWarning;

	public Material baseMaterial;
	public Material lineMaterial;

	public bool cull;

	private Mesh theMesh;
	private Mesh theOtherMesh;

	private List<Vector3> vertices;
	private List<int> triangles;
	private List<int> lines;
	private List<Color> colors;
}
