/*
 * Provides two hex formatters and an RGB inverse for Unity colors.
 */
using UnityEngine;

namespace AlvaRa
{
	public static class ColorExtensions 
	{
		// Returns the hex representation of the color.
		public static string ToHex( this Color32 color )
		{
			// Produces uppercase RRGGBBAA with two digits per byte, e.g. (255,128,0,255) gives
			// FF8000FF.
			return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2") + color.a.ToString("X2");
		}

		// Return the hex representation of the color.
		public static string ToHex( this Color color )
		{
			Color32 color32 = color;
			return color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2") + color32.a.ToString("X2");
		}

		public static Color Inverse(this Color color)
		{
			// Alpha is forced to 1, e.g. (0.2,0.5,1,0.3) becomes (0.8,0.5,0,1).
			return new Color(1 - color.r, 1 - color.g, 1 - color.b, 1);
		}
	}
}
