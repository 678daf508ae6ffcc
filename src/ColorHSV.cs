/*
 * Converts between RGB colours and hue, saturation and value, with hue in degrees from 0 to 360
 * and the other parts from 0 to 1. GetRandomColor only builds a colour from the HSV values it is
 * given, so any randomness comes from the caller.
 */
using UnityEngine;

class ColorHSV {

	private float h = 0;
	private float s = 0;
	private float v = 0;
	private float a = 0;

	public ColorHSV(float h, float s, float v) {
		this.h = h;
		this.s = s;
		this.v = v;
		this.a = 1;
	}

	public ColorHSV(float h, float s, float v, float a)
	{
		this.h = h;
		this.s = s;
		this.v = v;
		this.a = a;
	}

	public ColorHSV(Color color) {

		float minVal = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
		float maxVal = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		float delta = maxVal - minVal;

		v = maxVal;
		// Black and greys get s 0 and hue -1 as a no-hue marker; ToColor then ignores hue because
		// s is 0.
		if (!Mathf.Approximately(maxVal, 0)) {
			s = delta / maxVal;
		} else {
			s = 0;
			h = -1;
			return;
		}

		if (Mathf.Approximately(minVal, maxVal)) {
			v = maxVal;
			s = 0;
			h = -1;
			return;
		}

		// The hue sector follows the largest channel: pure green (0,1,0) gives 2 + 0 = 2, times 60
		// = 120 degrees.
		if (color.r == maxVal) {
			h = (color.g - color.b) / delta;
		} else if (color.g == maxVal) {
			h = 2 + (color.b - color.r) / delta;
		} else {
			h = 4 + (color.r - color.g) / delta;
		}
		h *= 60;

		// Red-max colours with blue above green give negative hues, e.g. -30 becomes 330.
		if (h < 0) {
			h += 360;
		}
	}

	public Color ToColor() {

		if (s == 0) {
			return new Color(v, v, v, a);
		}
		float hh = h % 360 / 60f;
		// Sector 0 to 5 picks channel order; h of exactly 360 wraps to 0 (red).
		int sector = (int)Mathf.Floor(hh);
		float fractionalSector = hh - sector;
		float p = v * (1 - s);
		float q = v * (1 - s * fractionalSector);
		float t = v * (1 - s * (1 - fractionalSector));
		Color res = new Color(0, 0, 0, a);

		switch(sector)
		{
		case 0:
			res.r = v;
			res.g = t;
			res.b = p;
			break;
		case 1:
			res.r = q;
			res.g = v;
			res.b = p;
			break;
		case 2:
			res.r = p;
			res.g = v;
			res.b = t;
			break;
		case 3:
			res.r = p;
			res.g = q;
			res.b = v;
			break;
		case 4:
			res.r = t;
			res.g = p;
			res.b = v;
			break;
		default:
			res.r = v;
			res.g = p;
			res.b = q;
			break;
		}
		return res;
	}

	public static Color GetRandomColor(float h, float s, float v)
	{
		ColorHSV hsv = new ColorHSV (h, s, v);

		return hsv.ToColor ();
	}
}
