/*
 * Base for screen views. It listens to one model's activation event and shows or hides its own
 * GameObject together with the registered supplemental objects, keeping them all in the same
 * active state.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ScreenBaseView : MonoBehaviour
{
	[SerializeField]
	protected ScreenBaseModel	_observedModel;
	[SerializeField]
	protected List<GameObject>	_supplementalViewObjects	= new List<GameObject>();
	
	protected virtual void Awake()
	{
		if(_observedModel != null)
		{
			_observedModel.onActivateScreenEvent += OnActivateScreen;
		}
	}
	
	protected virtual void OnActivateScreen(bool activate)
	{
		// Disabling the view's GameObject also stops its Update calls and its coroutines.
		gameObject.SetActive(activate);
	
		if(_supplementalViewObjects != null)
		{
			for(int a = 0, b = _supplementalViewObjects.Count; a < b; a++)
			{
				_supplementalViewObjects[a].SetActive(activate);
			}
		}
	}
	
	protected virtual void UpdateActiveScreen()
	{
		if(_supplementalViewObjects != null)
		{
			for(int a = 0, b = _supplementalViewObjects.Count; a < b; a++)
			{
				// Copies the view's own activeSelf to every supplemental object.
				_supplementalViewObjects[a].SetActive(gameObject.activeSelf);
			}
		}
	}
	
	protected virtual void OnDestroy()
	{
		if(_observedModel != null)
		{
			_observedModel.onActivateScreenEvent -= OnActivateScreen;
		}
		
		_supplementalViewObjects.Clear();
		_supplementalViewObjects = null;
	}
	
	public void RegisterSupplementalViewObject(GameObject viewObject)
	{
		_supplementalViewObjects.Add(viewObject);
		// A newly registered object immediately takes the view's current active state.
		viewObject.SetActive(gameObject.activeSelf);
	}
}
