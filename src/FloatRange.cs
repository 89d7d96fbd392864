/*
 * Float-valued NumRange mapping values to and from 0..1 between min and max, with -1 as the "below
 * range" sentinel.
 */
using UnityEngine;
using System;

[Serializable]
public class FloatRange: NumRange
{
	public float Lerp(float t)
	{
		return Mathf.Lerp(min, max, t);
	}

	public override float GetRandom()
	{
		return UnityEngine.Random.Range(min, max);
	}

	public override float GetNormalizedValue()//random
	{
		return GetNormalizedValue(GetRandom());
	}

	public override float GetNormalizedValue(float val)
	{
		// Values below min give -1; values above max are clamped to 1 by InverseLerp.
		return (val >= min) ? Mathf.InverseLerp(min, max, val) : -1.0f;
	}

	public override float GetZeroBasedNormalizedValue(float val)
	{
		return (val >= 0) ? Mathf.InverseLerp(0.0f, max, val) : 0.0f;
	}
	
	public override float GetValue(float normalizedValue)
	{
		// Any negative input, such as the -1 sentinel, maps back to defaultValue.
		return (normalizedValue >= 0) ? Mathf.Lerp(min, max, normalizedValue) : defaultValue;
	}

	public override float GetZeroBasedValue(float normalizedValue)
	{
		return (normalizedValue >= 0) ? Mathf.Lerp(0.0f, max, normalizedValue) : defaultValue;
	}
}
