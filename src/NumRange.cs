/*
 * Base for serialized numeric ranges; subclasses define random picks and mapping to and from
 * normalized values.
 */
using UnityEngine;

public abstract class NumRange
{
	public float													min;
	public float													max;
	public float													defaultValue;

	public abstract float GetRandom();
	public abstract float GetNormalizedValue();
	public abstract float GetNormalizedValue(float val);
	public abstract float GetZeroBasedNormalizedValue(float val);
	public abstract float GetValue(float normalizedvalue);
	public abstract float GetZeroBasedValue(float normalizedValue);
}
