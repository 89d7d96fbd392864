/*
 * Wraps a back Slider and a front Slider that share one range, so that one value bar and one mask
 * bar act as a single control. Every property checks that its slider is not null and falls back to
 * 0 or false when it is. Range setters write to both sliders, and value reads the larger of the
 * two and writes both. SetSections draws evenly spaced divider lines over the front slider, using
 * instances of the divider prefab that are kept in a pool and reused across calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Convenience component to wrap around two sliders.  Occurs when both a mask slider and a slider with values
/// are required.  This should just fix the mess of having two sliders be technically independent but super dependent
/// </summary>
public class DoubleSlider : MonoBehaviour
{
	[SerializeField]
	private Slider _backSlider;
	[SerializeField]
	private Slider _frontSlider;
	[SerializeField]
	private RectTransform _dividerContainer;
	[SerializeField]
	private Object _dividerPrefab;

	/// <summary>
	/// Created on the first SetSections call; it only grows, and dividers not needed by the current
	/// section count are kept but hidden.
	/// </summary>
	List<RectTransform> _dividers;

	/// <summary>
	/// Getters/Setters set the value of the _backSlider
	/// </summary>
	public float backValue
	{
		get
		{
			return _backSlider != null ? _backSlider.value : 0f;
		}
		set
		{
			if( _backSlider != null )
			{
				_backSlider.value = value;
			}
		}
	}

	public float frontValue
	{
		get
		{
			return _frontSlider != null ? _frontSlider.value : 0f;
		}
		set
		{
			if( _frontSlider != null )
			{
				_frontSlider.value = value;
			}
		}
	}

	/// <summary>
	/// getter gets the min value of the _frontSlider, if available, then the _backSlider, setter sets both
	/// </summary>
	public float minValue
	{
		get
		{
			// Prefers the front slider's minimum, then the back slider's, and gives 0 if neither
			// slider is assigned.
			return _frontSlider != null ? _frontSlider.minValue : _backSlider != null ? _backSlider.minValue : 0f;
		}
		set
		{
			if( _backSlider != null )
			{
				_backSlider.minValue = value;
			}

			if( _frontSlider != null )
			{
				_frontSlider.minValue = value;
			}
		}
	}

	public float maxValue
	{
		get
		{
			return _frontSlider != null ? _frontSlider.maxValue : _backSlider != null ? _backSlider.maxValue : 0f;
		}
		set
		{
			if( _backSlider != null )
			{
				_backSlider.maxValue = value;
			}

			if( _frontSlider != null )
			{
				_frontSlider.maxValue = value;
			}
		}
	}

	public float value
	{
		get
		{
			// With front at 0.3 and back at 0.7 this returns 0.7; a missing slider counts as 0.
			return Mathf.Max( frontValue, backValue );
		}
		set
		{
			// Each slider clamps the value to its own range, so the two can differ afterwards if
			// their ranges were set apart.
			frontValue = value;
			backValue = value;
		}
	}

	public bool showFrontSlider
	{
		get
		{
			// Reads activeSelf, so this can return true while a parent object is inactive.
			return _frontSlider != null ? _frontSlider.gameObject.activeSelf : false;
		}
		set
		{
			if( _frontSlider != null )
			{
				_frontSlider.gameObject.SetActive( value );
			}
		}
	}

	public bool showBackSlider
	{
		get
		{
			return _backSlider != null ? _backSlider.gameObject.activeSelf : false;
		}
		set
		{
			if( _backSlider != null )
			{
				_backSlider.gameObject.SetActive( value );
			}
		}
	}

	public void InitSliders( float min, float max, float val, bool wholeNumbers = false )
	{
		// The back slider is set first, then the front slider, with the same arguments.
		InitBackSlider( min, max, val, wholeNumbers );
		InitFrontSlider( min, max, val, wholeNumbers );
	}

	public void InitBackSlider( float min, float max, float val, bool wholeNumbers = false )
	{
		if( _backSlider != null )
		{
			_backSlider.wholeNumbers = wholeNumbers;
			_backSlider.minValue = min;
			_backSlider.maxValue = max;
			_backSlider.value = val;
		}
	}

	public void InitFrontSlider( float min, float max, float val, bool wholeNumbers = false, bool useSections = false )
	{
		if( _frontSlider != null )
		{
			_frontSlider.wholeNumbers = wholeNumbers;
			_frontSlider.minValue = min;
			_frontSlider.maxValue = max;
			_frontSlider.value = val;
		}
	}

	/// <summary>
	/// Sets the number of 'sectors' the frontSlider is broken into. EX: a health bar (numSections = 3 means 3 segments ['x' lines])
	/// |  XXXXXX X     X   |
	/// </summary>
	/// <param name="numSections"></param>
	public void SetSections( int numSections )
	{
		// Without a container or prefab no dividers can be placed, so the call does nothing.
		if( _dividerContainer == null || _dividerPrefab == null )
		{
			return;
		}

		if( _dividers == null )
		{
			_dividers = new List<RectTransform>();
		}

		// Every existing divider is hidden first, so lowering the section count leaves the extra
		// ones hidden.
		for( int i = 0, max = _dividers.Count; i < max; i++ )
		{
			_dividers[i].gameObject.SetActive( false );
		}

		// Only LeftToRight counts as horizontal; every other direction uses the vertical layout.
		bool isHorizontal = _frontSlider.direction == Slider.Direction.LeftToRight;

		// One divider separates two sections, so 3 sections need 2 dividers; a count of 1 or less
		// gives none.
		int numDividers = numSections - 1;

		while( _dividers.Count < numDividers )
		{
			GameObject divider = GameObject.Instantiate( _dividerPrefab ) as GameObject;
			// After reparenting with world position kept, the scale is reset to 1 so the divider
			// isn't stretched by the container's scale.
			divider.transform.SetParent( _dividerContainer, true );

			RectTransform rct = divider.GetComponent<RectTransform>();
			rct.localScale = new Vector3( 1f, 1f, 1f );

			_dividers.Add( rct );

			if( isHorizontal )
			{
				// These starting anchors only apply until the placement loop below overwrites them
				// for every active divider.
				rct.anchorMin = new Vector2( .5f, 0f );
				rct.anchorMax = new Vector2( .5f, 1f );
				rct.sizeDelta = new Vector2( 2f, 0f );
			}
			else
			{
				rct.anchorMin = new Vector2( 0f, .5f );
				rct.anchorMax = new Vector2( 1f, .5f );
				rct.sizeDelta = new Vector2( 0f, 2f );
			}
		}

		if( numDividers > 0 )
		{
			// For 4 sections sectSize is 0.25, so dividers sit at 0.25, 0.5 and 0.75 of the width
			// or height.
			float sectSize = 1f / numSections;
			float offset = sectSize;

			if( isHorizontal )
			{
				for( int i = 0; i < numDividers; i++ )
				{
					_dividers[i].gameObject.SetActive( true );

					// Equal x anchors pin a 2-unit-wide line at that fraction of the width, and y
					// anchors 0 to 1 with zero height make it span the full height.
					_dividers[i].anchorMin = new Vector2( offset, 0f );
					_dividers[i].anchorMax = new Vector2( offset, 1f );
					_dividers[i].sizeDelta = new Vector2( 2f, 0f );
					_dividers[i].anchoredPosition = new Vector2( 0f, 0f );

					offset += sectSize;
				}
			}
			else
			{
				for( int i = 0; i < numDividers; i++ )
				{
					_dividers[i].gameObject.SetActive( true );

					// In the vertical layout the offset is measured up from the bottom edge, and
					// each line is 2 units tall and spans the full width.
					_dividers[i].anchorMin = new Vector2( 0f, offset );
					_dividers[i].anchorMax = new Vector2( 1f, offset );
					_dividers[i].sizeDelta = new Vector2( 0f, 2f );
					_dividers[i].anchoredPosition = new Vector2( 0f, 0f );

					offset += sectSize;
				}
			}
		}
	}
}
