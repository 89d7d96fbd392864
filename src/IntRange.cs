/*
 * Integer-valued NumRange: min and max are truncated to ints, and mapped values are truncated too.
 */
using UnityEngine;
using System;

[Serializable]
public class IntRange: NumRange
{
	public override float GetRandom()
	{
		// The int overload of Random.Range excludes its upper bound, so the +1 makes max
		// reachable: min 1 and max 3 give 1, 2 or 3.
		return UnityEngine.Random.Range((int)min, (int)max + 1);
	}

	public override float GetNormalizedValue()//random
	{
		return GetNormalizedValue((int)GetRandom());
	}

	public override float GetNormalizedValue(float val)
	{
		return (val >= min) ? Mathf.InverseLerp((int)min, (int)max, (int)val) : -1.0f;
	}

	public override float GetZeroBasedNormalizedValue(float val)
	{
		return (val >= 0) ? Mathf.InverseLerp(0.0f, (int)max, val) : 0.0f;
	}
	
	public override float GetValue(float normalizedValue)
	{
		// Truncation rounds toward zero: min 0, max 10 and 0.59 give 5.9, which becomes 5.
		return (normalizedValue >= 0) ? (int)Mathf.Lerp((int)min, (int)max, normalizedValue) : defaultValue;
	}

	public override float GetZeroBasedValue(float normalizedValue)
	{
		return (normalizedValue >= 0) ? (int)Mathf.Lerp(0.0f, (int)max, normalizedValue) : defaultValue;
	}
}	
