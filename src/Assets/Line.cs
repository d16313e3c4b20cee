using UnityEngine;

public class Line {

	// a line of that length centred on position, turned by angle (radians) in the XY plane
	public Line(Vector3 position, float length, Color colour, float angle) {
		// Example: angle 0, length 2 at the origin gives p1 (-1, 0, 0) and p2 (1, 0, 0).
		Vector3 half = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * (length * 0.5f);
		p1 = position - half;
		p2 = position + half;
		c = colour;
	}

	public Vector3 p1;
	public Vector3 p2;
	public Color c;
}
