/*
 * Converts a hue in degrees and luminance and saturation between 0 and 1 into an RGB color,
 * offsetting the hue by 120 degrees for red and blue. Hue 0, luminance 0.5 and saturation 1 gives
 * (255, 0, 0).
 */
using System.Drawing;

namespace Evolution.Synthesis
{
	public class HLSRGB
	{
		public static Color FromHLS(float hue,float luminance,float saturation)
		{
			byte red,green,blue;
			if (saturation == 0.0)
			{
				red = (byte)(luminance * 255);
				green = red;
				blue = red;
			}
			else
			{
				float magic1, magic2;
				if (luminance <= 0.5)
				{
					// magic2 is the upper and magic1 the lower bound each channel is interpolated
					// between.
					magic2 = luminance + luminance * saturation;
				}
				else
				{
					magic2 = luminance + saturation - luminance * saturation;
				}
				magic1 = 2 * luminance - magic2;
				red = ToComponent(magic1, magic2, hue + 120);
				green = ToComponent(magic1, magic2, hue);
				blue = ToComponent(magic1, magic2, hue - 120);
			}
			return Color.FromArgb(red,green,blue);
		}

		// ********************************************************
		// Uses helper to convert hue to rgb
		// ********************************************************
		private static byte ToComponent(float rm1, float rm2, float rh)
		{
			// Wraps the hue once into 0 to 360.
			if (rh > 360)
				rh -= 360;
			else if (rh < 0)
				rh += 360;
			// A channel ramps up over 0-60 degrees, stays high to 180, ramps down to 240 and stays
			// at the lower bound beyond.
			if (rh < 60)
				rm1 = rm1 + (rm2 - rm1) * rh / 60;
			else if (rh < 180)
				rm1 = rm2;
			else if (rh < 240)
				rm1 = rm1 + (rm2 - rm1) * (240 - rh) / 60;

			return (byte)(rm1  * 255);
		}
	}
}
