/*
 * Converts a hex colour string to an opaque Unity Color.
 */
using UnityEngine;

public class Utils
{
	public static Color GetColorByString(string hex)
	{
		// Needs at least six hex digits and no leading '#'. "FF8000" gives r 1, g about 0.502, b
		// 0, with alpha 1.
		byte rR = byte.Parse (hex.Substring (0, 2), System.Globalization.NumberStyles.HexNumber);
		byte gG = byte.Parse (hex.Substring (2, 2), System.Globalization.NumberStyles.HexNumber);
		byte bB = byte.Parse (hex.Substring (4, 2), System.Globalization.NumberStyles.HexNumber);
		float r = (float)rR / 255;
		float g = (float)gG / 255;
		float b = (float)bB / 255;

		return new Color (r, g, b);
	}
}
