/*
 * Keeps the stack of shown screens and moves between them. Showing a screen deactivates or pops
 * the top one as needed, then pushes and activates the new one. Going back pops the top and
 * reactivates the screen below, and the Escape key triggers going back. The manager is created on
 * first access as a persistent object, clears its stack on each scene load, and raises
 * onLastScreenEvent when back is pressed with only one screen left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenManager : MonoBehaviour
{
	private static ScreenManager	_instance		= null;
	public static System.Action		onLastScreenEvent	= null;
	
	public static ScreenManager instance
	{
		get
		{
			// Lazily creates a persistent GameObject, so the first access makes the manager if
			// none exists.
			if(_instance == null)
			{
				GameObject screenManagerObject = new GameObject("ScreenManager");
				DontDestroyOnLoad(screenManagerObject);
				_instance = screenManagerObject.AddComponent<ScreenManager>();
			}
			return _instance;
		}
	}
	
	//Stack of Screens
	private Stack<ScreenBaseModel> _screenStack = new Stack<ScreenBaseModel>();
	
	private void OnDestroy()
	{
		ClearScreenStack();
		
		_screenStack			= null;
		onLastScreenEvent		= null;
		_instance				= null;
	}
	
	private void OnLevelWasLoaded(int level)
	{
		// Screens from the previous scene are dropped from the stack without being deactivated.
		ClearScreenStack();
	}
	
	private void OnApplicationQuit()
	{
		// Destroying the object on quit runs OnDestroy, which clears the static event and the
		// instance.
		Destroy(gameObject);
	}
	
	private void ClearScreenStack()
	{
		if(_screenStack != null)
		{
			_screenStack.Clear();
		}
	}
	
	public void NextScreen()
	{
	
		//if we have a screen and it has a next screen 
		if(_screenStack.Count > 0)
		{
			//Peek the stack screen 
			ScreenBaseModel lastScreen = _screenStack.Peek();
			
			//if the next variables holds a screen 
			if (lastScreen.nextScreen != null)
			{
				//now push that screen on the stack screen 
				NextScreen(lastScreen.nextScreen);
			}
		}
		
	}
	
	//Functions for more advanced transitions
	public void NextScreen(ScreenBaseModel newScreen)
	{
		NextScreen(newScreen, false, -1);
	}
	public void NextScreen(ScreenBaseModel newScreen, bool forceScreenPop, float overrideTransitinoDuration)
	{
		if(_screenStack.Count > 0)
		{
			// A forced pop deactivates the top screen with its pop tweens and removes it, whatever
			// the new screen's flags.
			if(forceScreenPop)
			{
				_screenStack.Pop().DeactivateScreen(true, overrideTransitinoDuration);
			}
			else
			{
				ScreenBaseModel current = _screenStack.Peek();
			
				// An overlay leaves the current screen active underneath. Example: with stack
				// [Menu], showing a normal Credits screen deactivates Menu without tweens and
				// gives [Menu, Credits].
				if(!newScreen.isOverlay)
				{	
					//Flush screens
					if(!current.keepInStack)
					{
						// Screens not kept in the stack are popped with their exit tweens.
						current.DeactivateScreen(true, overrideTransitinoDuration);
						_screenStack.Pop();
					}
					else
					{
						current.DeactivateScreen(false, overrideTransitinoDuration);
					}
				}
			}
		}
		
		// A screen with keepInStack false is activated but never pushed, so going back skips it.
		if(newScreen.keepInStack)
		{
			_screenStack.Push(newScreen);
		}
		newScreen.ActivateScreen(overrideTransitinoDuration);
	}
	
	public void PreviousScreen()
	{
		PreviousScreen(-1);
	}
	public void PreviousScreen(float overrideTransitionDuration)
	{
		if(_screenStack.Count > 0)
		{
			ScreenBaseModel current = _screenStack.Peek();
		
			//Cascade back button if previous screen is there
			if(current.overrideBackButton)
			{
				current.OnOverrideBackButton();
				return;
			}
		
			// With one screen left, only an overlay is removed, and the listener decides what the
			// last back press means.
			if(_screenStack.Count > 1)
			{
				current.DeactivateScreen(true, overrideTransitionDuration);
				_screenStack.Pop();
				_screenStack.Peek().ActivateScreen(overrideTransitionDuration);
			}
			else
			{
				if(current.isOverlay)
				{
					current = _screenStack.Pop();
					current.DeactivateScreen(true, overrideTransitionDuration);
				}
			
				if(onLastScreenEvent != null)
				{
					onLastScreenEvent.Invoke();
				}
			}
		}
	}
	
	public void FlushScreens()
	{
		// Clears the stack without deactivating any screen.
		_screenStack.Clear();
	}
	
	private void Update()
	{	
		//Backkey on windows phone, escape on Windows
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// When the top screen overrides the back button, this check returns before
			// PreviousScreen runs.
			if(_screenStack.Count > 0)
			{
				ScreenBaseModel current = _screenStack.Peek();
				
				//Cascade back button if previous screen is there
				if(current != null && current.overrideBackButton)
				{
					current.OnOverrideBackButton();
					return;
				}
			}
			
			PreviousScreen();
		}
	}
}
