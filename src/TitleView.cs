/*
 * On awake, subscribes its OnActivateScreen handler to the observed model's activation event.
 */
using UnityEngine;

public class TitleView : ScreenBaseView
{
	protected override void Awake ()
	{
		_observedModel.onActivateScreenEvent	+= OnActivateScreen;
	}
}
