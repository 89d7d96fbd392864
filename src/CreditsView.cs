/*
 * Scrolls the credits while the credits screen is shown. Activation measures the content height
 * and positions the content, then Update starts a coroutine that moves the content upward in real
 * time until its top edge reaches that height. Hiding the screen stops the coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CreditsView : ScreenBaseView
{
	#region Variables

	[SerializeField]
	private RectTransform _contents			= null;
	[SerializeField]
	private float		  _scrollSpeed		= 0;
	private bool		  _needScroll		= false;
	private float		  _height			= 0.0f;

	private IEnumerator   _scollCoroutine	= null;
	#endregion

	#region IEnumerators

	protected override void Awake()
	{
		// Added before base.Awake, so this handler runs ahead of the base handler that toggles the
		// view's GameObject.
		_observedModel.onActivateScreenEvent += ActivateScreen;
		base.Awake();
	}

	private void ActivateScreen(bool activated)
	{
		if(activated)
		{
			//Init our view.
			InitializeCredits();
		}
		else if(_scollCoroutine != null)
		{
			StopCoroutine(_scollCoroutine);
			_scollCoroutine = null;
		}

		_needScroll = activated;
	}
	
	private void Update()
	{
		if(_needScroll && _scollCoroutine == null)
		{
			_scollCoroutine = ScrollCoroutine();
			StartCoroutine(_scollCoroutine);
		}
	}

	private void InitializeCredits()
	{
		// Includes inactive children. Each child adds its LayoutElement min height, or a Text's
		// preferred height, and other graphics add nothing.
		Graphic[] contents = _contents.GetComponentsInChildren<Graphic>(true);

		_height = 0.0f;
		for(int i = 0, count = contents.Length; i < count; ++i)
		{
			if(contents[i].rectTransform == _contents)
			{
				continue;
			}

			LayoutElement layout = contents[i].GetComponent<LayoutElement>();
			if(layout != null)
			{
				_height += layout.minHeight;
			}
			else if(contents[i] is Text)
			{
				//Grab preferred height
				_height += (contents[i] as Text).preferredHeight;
			}
		}
		
		//Set height of our content residers.
		Vector2 size = _contents.sizeDelta;
		size.y = _height;
		_contents.sizeDelta = size;

		Vector3 newPos = _contents.anchoredPosition;
		// Example: a total height of 800 puts the content at y = -400.
		newPos.y = -(_height * 0.5f);
		_contents.anchoredPosition = newPos;
	}

	private IEnumerator ScrollCoroutine()
	{
		// Real time is used, so the scroll keeps moving when Time.timeScale is zero. For example,
		// a speed of 50 over a 0.02-second frame moves the content 1 unit.
		float previousTime	= Time.realtimeSinceStartup;
		bool  scroll		= true;
		while(scroll)
		{
			float currentTime = Time.realtimeSinceStartup;
			if(_contents.offsetMax.y < _height)
			{
				Vector3 pos = _contents.anchoredPosition;
				pos.y += (_scrollSpeed * (currentTime - previousTime));

				_contents.anchoredPosition = pos;
			}

			//Set previous times for delta Time.
			previousTime = currentTime;
			yield return null;
		}

		_scollCoroutine = null;
	}
	#endregion
}
