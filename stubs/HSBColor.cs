// Replaces the community HSBColor script that Unity projects copy in (no registry serves it): a colour by hue,
// saturation and brightness, each 0 to 1, with the hue going once around the colour wheel, and its conversion to RGB.
using UnityEngine;

public struct HSBColor {

	public HSBColor(float h, float s, float b, float a) {
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public HSBColor(float h, float s, float b) : this(h, s, b, 1) {
	}

	public static Color ToColor(HSBColor hsb) {
		return new Color(Channel(hsb, 5), Channel(hsb, 3), Channel(hsb, 1), hsb.a);
	}

	// red, green and blue peak a third of the wheel apart: n is where the channel's sixth of the wheel starts
	static float Channel(HSBColor hsb, float n) {
		float k = Mathf.Repeat(n + hsb.h * 6, 6);
		return hsb.b * (1 - hsb.s * Mathf.Clamp01(Mathf.Min(k, 4 - k)));
	}

	public float h;
	public float s;
	public float b;
	public float a;
}
