/*
 * Extension methods converting between strings, Vector3 and Color, plus component-wise division of
 * a vector.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class GenericVector3Extensions
{
	public static Vector3 ToVector3(this string vector3String)
	{
		// Keeps the text between the last '(' and the last ')': "(1, 2.5, 3)" gives "1, 2.5, 3".
		// Without exactly three parts the result is the zero vector, and a part that fails to
		// parse becomes 0.
		string _vector = vector3String.Remove(0, vector3String.LastIndexOf('(') + 1);
		int endIndex = _vector.LastIndexOf(')');
		_vector = _vector.Remove(endIndex, _vector.Length - endIndex);
     
		string[] splitVector = _vector.Split(',');
		Vector3 result = new Vector3();
     
		if (splitVector.Length == 3)
		{
			float tempResult;
			Single.TryParse(splitVector[0], out tempResult);
			result.x = tempResult;
			Single.TryParse(splitVector[1], out tempResult);
			result.y = tempResult;
			Single.TryParse(splitVector[2], out tempResult);
			result.z = tempResult;
		}

		return result;
	}

	public static Vector3 ToVector3(this Color color)
	{
		return new Vector3(color.r, color.g, color.b);
	}

	public static Color ToColor(this Vector3 vector3)
	{
		// The three-argument Color constructor sets alpha to 1.
		return new Color(vector3.x, vector3.y, vector3.z);
	}

	public static Color DeepCopy(this Color src)
	{
		return new Color(src.r, src.g, src.b, src.a);
	}

	public static Vector3 Quotient(this Vector3 vector3, float denominator)
	{
		return new Vector3(vector3.x/denominator, vector3.y/denominator, vector3.z/denominator);
	}
}
