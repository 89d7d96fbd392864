/*
 * Base for every screen model. ScreenManager calls ActivateScreen and DeactivateScreen, which run
 * tweens on the registered MoveableUIItem lists and raise onActivateScreenEvent, the signal that
 * views and other listeners use to show, hide or sync themselves. Activation raises the event at
 * once, before its tweens play, while deactivation raises it only after the transition wait. A
 * duration override of -1 uses each item's own duration, a positive value is shared by all items,
 * and 0 snaps them instantly. ShowScreen can also borrow transforms, parenting them under the
 * screen until its next deactivation returns them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public abstract class ScreenBaseModel : MonoBehaviour
{
	/// <summary>
	/// Set true before the activation event and false before the deactivation coroutine starts.
	/// </summary>
	public  bool						_isActive {get; protected set;}
	
	public System.Action<bool>			onActivateScreenEvent;
	
	public bool							isOverlay			= false;
	public bool							overrideBackButton	= false;
	public bool							keepInStack			= true;
	/// <summary>
	/// The screen that the parameterless ScreenManager.NextScreen moves to when this screen is on
	/// top of the stack.
	/// </summary>
	public ScreenBaseModel				nextScreen			= null;
	
	[SerializeField]
	protected bool						_isStartScreen		= false;
	
	[SerializeField]
	protected List<MoveableUIItem>		_onActivateMoveableItems	= new List<MoveableUIItem>();
	[SerializeField]
	protected List<MoveableUIItem>		_onDeactivateMoveableItems	= new List<MoveableUIItem>();
	
	protected bool						_skipStart				= false;
	/// <summary>
	/// Maps each borrowed transform to its original parent until deactivation restores it.
	/// </summary>
	protected Dictionary<Transform, Transform>	_passedOverGameObjects	= new Dictionary<Transform, Transform>();
	
	/// <summary>
	/// Non-null while a transition runs, and a second call of the same kind is ignored until the
	/// transition ends.
	/// </summary>
	private IEnumerator					_deactivateScreenCoroutine	= null;
	private IEnumerator					_activateScreenCoroutine	= null;

	protected abstract void Awake();
	
	public virtual void OnOverrideBackButton()
	{
		//Do Nothing by default
	}
	
	protected virtual IEnumerator Start ()
	{	
		// Lets a subclass bypass the initial show or hide.
		if(_skipStart)
		{
			yield break;
		}
	
		if(_isStartScreen)
		{
			// The literal 0 resolves to the float overload, so the start screen appears without
			// tweening. Other screens are hidden instantly as if popped.
			ShowScreen(0);
		}
		else
		{
			DeactivateScreen(true, 0);
		}
	
		//Wait one frame to let initialization code on objects run
		yield return null;
	}
	
	protected virtual void OnDestroy()
	{
		onActivateScreenEvent = null;
		if(_passedOverGameObjects != null)
		{
			_passedOverGameObjects.Clear();
			_passedOverGameObjects = null;
		}
		
		_onActivateMoveableItems.Clear();
		_onActivateMoveableItems = null;
		
		_onDeactivateMoveableItems.Clear();
		_onDeactivateMoveableItems = null;
	}

	public MoveableUIItem AddActivateItem(GameObject tweenedObject, UITweenable tweenTarget, float tweenDuration, bool useUnscaledTime)
	{
		MoveableUIItem item = new MoveableUIItem(tweenedObject, tweenTarget, tweenDuration, useUnscaledTime);
		_onActivateMoveableItems.Add(item);
		return item;
	}
	
	public void RemoveActivateItem(MoveableUIItem item)
	{
		if(_onActivateMoveableItems.Contains(item))
		{
			_onActivateMoveableItems.Remove(item);
		}
	}
	
	public MoveableUIItem AddDeactivateItem(GameObject tweenedObject, UITweenable tweenTarget, float tweenDuration, bool useUnscaledTime)
	{
		MoveableUIItem item = new MoveableUIItem(tweenedObject, tweenTarget, tweenDuration, useUnscaledTime);
		_onDeactivateMoveableItems.Add(item);
		return item;
	}
	
	public void RemoveDeactivateItem(MoveableUIItem item)
	{
		if(_onDeactivateMoveableItems.Contains(item))
		{
			_onDeactivateMoveableItems.Remove(item);
		}
	}
	
	public void ActivateScreen(float overrideTransitionDuration = -1)
	{
		//Need to wait till previous transition stops
		if(_activateScreenCoroutine != null)
		{
			return;
		}
	
		// The coroutine is stored before the event fires, so an ActivateScreen call made from a
		// listener is ignored.
		_activateScreenCoroutine = ActivateScreenHelper(overrideTransitionDuration);
	
		_isActive = true;
		
		if(onActivateScreenEvent != null)
		{
			onActivateScreenEvent.Invoke(_isActive);
		}
		
		if(_isActive)
		{
			StartCoroutine(_activateScreenCoroutine);
		}
	}
	
	private IEnumerator ActivateScreenHelper(float overrideTransitionDuration = -1)
	{
		// Example: with no override (-1) and items of 0.3 and 0.5 seconds, the wait is 0.5. With
		// no items the wait stays -1, which finishes at once.
		float longestTransition = overrideTransitionDuration;
		//Use each item's own tween duration when no override is set
		if(overrideTransitionDuration < 0)
		{
			for(int i = 0, count = _onActivateMoveableItems.Count; i < count; i++)
			{
				float tweenDuration = _onActivateMoveableItems[i].tweenDuration;
				_onActivateMoveableItems[i].tweenTarget.Tween(_onActivateMoveableItems[i], tweenDuration);
				longestTransition = Mathf.Max(longestTransition, tweenDuration);
			}
		}
		//If positive, use the provided tween duration for all objects
		else if(overrideTransitionDuration > 0)
		{
			longestTransition = overrideTransitionDuration;
			for(int i = 0, count= _onActivateMoveableItems.Count; i < count; i++)
			{
				_onActivateMoveableItems[i].tweenTarget.Tween(_onActivateMoveableItems[i], overrideTransitionDuration);
			}
		}
		//Zero transition time = set instantly
		else
		{
			for(int i = 0, count= _onActivateMoveableItems.Count; i < count; i++)
			{
				// In instant mode, each item's GameObject is enabled before it is snapped to its
				// target.
				_onActivateMoveableItems[i].gameObject.SetActive(true);
				_onActivateMoveableItems[i].tweenTarget.TweenInstant(_onActivateMoveableItems[i]);
			}
		}

		yield return new WaitForSeconds(longestTransition);
		
		_activateScreenCoroutine = null;
	}
	
	public void DeactivateScreen(bool isPopped, float overrideTransitionDuration = -1)
	{
		//Need to wait till previous transition stops
		if(_deactivateScreenCoroutine != null)
		{
			return;
		}

		_deactivateScreenCoroutine = DeactivateScreenHelper(isPopped, overrideTransitionDuration);
		
		_isActive = false;
		
		// A coroutine cannot start on an inactive object, so here the guard is cleared and no
		// tweens, parent restore or event happen.
		if(!gameObject.activeInHierarchy)
		{
			_deactivateScreenCoroutine = null;
		}
		else
		{
			StartCoroutine(_deactivateScreenCoroutine);
		}
	}
	
	private IEnumerator DeactivateScreenHelper(bool isPopped, float overrideTransitionDuration)
	{
		float longestTransition = overrideTransitionDuration;
		//Clear screen transitions don't occur when screen is pushed
		if(isPopped)
		{
			//Use each item's own tween duration when no override is set
			if(overrideTransitionDuration < 0)
			{
				for(int i = 0, count = _onDeactivateMoveableItems.Count; i < count; i++)
				{
					float tweenDuration = _onDeactivateMoveableItems[i].tweenDuration;
					_onDeactivateMoveableItems[i].tweenTarget.Tween(_onDeactivateMoveableItems[i], _onDeactivateMoveableItems[i].tweenDuration);
					longestTransition = Mathf.Max(longestTransition, tweenDuration);
				}
			}
			//If positive, use the provided tween duration for all objects
			else if (overrideTransitionDuration > 0)
			{
				for(int i = 0, count = _onDeactivateMoveableItems.Count; i < count; i++)
				{
					_onDeactivateMoveableItems[i].tweenTarget.Tween(_onDeactivateMoveableItems[i], overrideTransitionDuration);
				}
			}
			//Zero transition time = set instantly
			else
			{
				for(int i = 0, count= _onDeactivateMoveableItems.Count; i < count; i++)
				{
					_onDeactivateMoveableItems[i].tweenTarget.TweenInstant(_onDeactivateMoveableItems[i]);
				}
			}
		}
		else
		{
			// Pushed screens skip the deactivate tweens and wait zero seconds, but the event is
			// still raised after the yield.
			longestTransition = 0;
		}
		
		//Set newly parented children back to original parents
		if(_passedOverGameObjects != null)
		{
			foreach(KeyValuePair<Transform, Transform> pair in _passedOverGameObjects)
			{
				// SetParent with false keeps the local values, so objects return with the local
				// position they had under this screen.
				pair.Key.SetParent(pair.Value, false);
			}
			_passedOverGameObjects.Clear();
		}
		
		yield return new WaitForSeconds(longestTransition);
		
		_deactivateScreenCoroutine = null;
		
		if(onActivateScreenEvent != null)
		{
			// The current _isActive is passed, so if the screen was reactivated during the wait,
			// listeners receive true.
			onActivateScreenEvent.Invoke(_isActive);
		}
	}
	
	public void ShowScreen()
	{
		ShowScreen(false, -1, new Transform[0]);
	}
	public void ShowScreen(float overrideTransitionDuration)
	{
		ShowScreen(false, overrideTransitionDuration, new Transform[0]);
	}
	public void ShowScreen(bool forceScreenPop)
	{
		ShowScreen(forceScreenPop, -1, new Transform[0]);
	}
	public void ShowScreen(bool forceScreenPop, params Transform[] passedOverObjects)
	{
		ShowScreen(forceScreenPop, -1, passedOverObjects);
	}
	public virtual void ShowScreen(bool forceScreenPop, float overrideTransitionDuration, params Transform[] passedOverObjects)
	{
		//Save objects to reparent, and actually parent them
		if(passedOverObjects != null)
		{
			for(int a = 0, b = passedOverObjects.Length; a < b; a++)
			{
				//Add originauly parent relationship
				_passedOverGameObjects.Add(passedOverObjects[a].transform, passedOverObjects[a].transform.parent);
				
				//Parent to new object
				passedOverObjects[a].SetParent(transform);
			}
		}
		
		ScreenManager.instance.NextScreen(this, forceScreenPop, overrideTransitionDuration);
	}
	
	public void NextScreen()
	{
		ScreenManager.instance.NextScreen();
	}
	
	public void PreviousScreen()
	{
		ScreenManager.instance.PreviousScreen();
	}
	
	public void RefreshScreen()
	{
		if(_isActive)
		{
			// Re-runs the current state with default durations. The inactive path passes false, so
			// no deactivate tweens play.
			ActivateScreen(-1);
		}
		else
		{
			DeactivateScreen(false, -1);
		}
	}
}
