using UnityEngine;

/// <summary>
/// A colour as hue (0 to 360), saturation, value and alpha (0 to 1 each).
/// </summary>
public class ColorHSV {
	public float h;
	public float s;
	public float v;
	public float a;

	public ColorHSV (Color color) {
		float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
		float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
		float delta = max - min;

		h = 0f;
		if (delta > 0f) {
			if (max == color.r) {
				h = 60f * ((color.g - color.b) / delta);
			}
			else if (max == color.g) {
				h = 60f * ((color.b - color.r) / delta + 2f);
			}
			else {
				h = 60f * ((color.r - color.g) / delta + 4f);
			}
			if (h < 0f) {
				h += 360f;
			}
		}
		s = max > 0f ? delta / max : 0f;
		v = max;
		a = color.a;
	}

	public Color ToColor () {
		// Six 60 degree sectors; for example h 90, s 1, v 1 lies in sector 1 and gives (0.5, 1, 0).
		float sector = (h % 360f) / 60f;
		int i = (int)sector;
		float f = sector - i;
		float p = v * (1f - s);
		float q = v * (1f - s * f);
		float t = v * (1f - s * (1f - f));

		switch (i) {
		case 0:
			return new Color(v, t, p, a);
		case 1:
			return new Color(q, v, p, a);
		case 2:
			return new Color(p, v, t, a);
		case 3:
			return new Color(p, q, v, a);
		case 4:
			return new Color(t, p, v, a);
		default:
			return new Color(v, p, q, a);
		}
	}
}
