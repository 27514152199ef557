/*
 * Awake applies a fixed intensity and colour to the attached Light. When enabled,
 * RandomizeAmbientColor converts the light colour to HSV, swaps in a random hue while keeping
 * saturation and value, and converts back. The static converters use components from 0 to 1, with
 * hue as a fraction of a full turn.
 */
using UnityEngine;

public class LightAdjust : MonoBehaviour {
	
	public float m_intensityAndroid;
	public Color m_colorAndroid;
	public bool m_randomizeColor;
	
	void Awake () {
		gameObject.GetComponent<Light>().intensity = m_intensityAndroid;
		gameObject.GetComponent<Light>().color = m_colorAndroid;
	}

	public void RandomizeAmbientColor()
	{
		Debug.Log("RandomizeAmbientColor 1");
		if (m_randomizeColor)
		{
			Debug.Log("RandomizeAmbientColor 2");
			Color c = gameObject.GetComponent<Light>().color;
			float h = 0f, s = 0f, v = 0f;
			RGBToHSV(c, out h, out s, out v);
			// Integer Random.Range excludes its upper bound, so hue falls between 0 and 254/255.
			h = Random.Range(0, 255)/255f;
			Color newColor = HSVToRGB(h,s,v);
			gameObject.GetComponent<Light>().color = newColor;
		}
	}

	public static Color HSVToRGB(float H, float S, float V)
	{
		if (S == 0) //HSV values = 0 to 1
		{
			return new Color(V, V, V);
		} 
		else if (V == 0)
		{
			return Color.black;
		}
		else
		{
			Color outputColor = Color.black;
			// Scaling to 0..6 makes the integer part the colour-wheel sector and f the position
			// inside it.
			float h = H * 6f;
			int i = Mathf.FloorToInt(h);
			
			float f = (h) - i;
			float p = V * (1 - S);
			float q = V * (1 - S * f);
			float t = V * (1 - S * (1 - f));
			
			// Sector i maps to case i+1. With H=0.5 and S=V=1, i=3, f=0, p=0 and q=1, so case 4
			// yields (0,1,1). H=1 reaches case 7, which repeats case 1.
			switch (i + 1)
			{ 
			case 0:
				outputColor.r = V;
				outputColor.g = p;
				outputColor.b = q;
				break;
			case 1:
				outputColor.r = V;
				outputColor.g = t;
				outputColor.b = p;
				break;
			case 2:
				outputColor.r = q;
				outputColor.g = V;
				outputColor.b = p;
				break;
			case 3:
				outputColor.r = p;
				outputColor.g = V;
				outputColor.b = t;
				break;
			case 4:
				outputColor.r = p;
				outputColor.g = q;
				outputColor.b = V;
				break;
			case 5:
				outputColor.r = t;
				outputColor.g = p;
				outputColor.b = V;
				break;
			case 6:
				outputColor.r = V;
				outputColor.g = p;
				outputColor.b = q;
				break;
			case 7:
				outputColor.r = V;
				outputColor.g = t;
				outputColor.b = p;
				break;
			}

			outputColor.r = Mathf.Clamp(outputColor.r, 0f, 1f);
			outputColor.g = Mathf.Clamp(outputColor.g, 0f, 1f);
			outputColor.b = Mathf.Clamp(outputColor.b, 0f, 1f);

			return outputColor;
		}
	}
	
	public static void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
	{
		// Blue is chosen only when it is strictly greater than both other channels; a green-red
		// tie goes to red.
		if (rgbColor.b > rgbColor.g && rgbColor.b > rgbColor.r)
		{
			RGBToHSVHelper(4f, rgbColor.b, rgbColor.r, rgbColor.g, out H, out S, out V);
		}
		else
		{
			if (rgbColor.g > rgbColor.r)
			{
				RGBToHSVHelper(2f, rgbColor.g, rgbColor.b, rgbColor.r, out H, out S, out V);
			}
			else
			{
				RGBToHSVHelper(0f, rgbColor.r, rgbColor.g, rgbColor.b, out H, out S, out V);
			}
		}
	}
	
	private static void RGBToHSVHelper(float offset, float dominantcolor, float colorone, float colortwo, out float H, out float S, out float V)
	{
		V = dominantcolor;
		if (V != 0)
		{
			float small = 0;
			if (colorone > colortwo)
			{
				small = colortwo;
			}
			else
			{
				small = colorone;
			}
			
			float diff = V - small;
			
			if (diff != 0)
			{
				S = diff / V;
				// Example: (1,0,0.5) is red-dominant, with small=0 and diff=1, so
				// H=(0-0.5)/1=-0.5; divided by 6 it wraps to about 0.917, with S=1 and V=1.
				H = offset + ((colorone - colortwo) / diff);
			}
			else
			{
				S = 0;
				H = offset + (colorone - colortwo);
			}
			H = H / 6;
			
			if (H < 0)
			{
				H = H + 1;
			}
		}
		else
		{
			S = 0;
			H = 0;
		}
	}
}
