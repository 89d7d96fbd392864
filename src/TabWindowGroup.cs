/*
 * Switches between tabs whose buttons and windows are paired by index: activating a tab shows its
 * window and tints its button with the active color, and deactivating reverses this. Init closes
 * every tab before opening the default one.
 */
using UnityEngine;

public class TabWindowGroup : MonoBehaviour {
	[SerializeField]private Color							_activeColor;
	[SerializeField]private Color							_inactiveColor;
	[SerializeField]private TabWindowObject[]	_tabButtons;
	[SerializeField]private GameObject[]			_tabWindows;
	
	
	public int currentTab									{ get; set; }
	
	
	public void Init(int defaultTabIndex)
	{
		for(int i = 0, count = _tabButtons.Length; i < count; i++)
			DeactivateTabIndex(i);
		currentTab														= defaultTabIndex;
		ActivateTabIndex(currentTab);
	}
	
	public void OnClickTab(int tabIndex)
	{
		// Clicking the tab that is already open does nothing.
		if(currentTab != tabIndex)
		{
			DeactivateTabIndex(currentTab);
			currentTab													= tabIndex;
			ActivateTabIndex(currentTab);
		}
	}
	
	public void ActivateTabIndex(bool activate, int index)
	{
		if(activate)
			ActivateTabIndex(index);
		else
			DeactivateTabIndex(index);
	}
	
	public void ActivateTabIndex(int index)
	{
		// Each array is checked separately, and out-of-range or negative indexes are ignored.
		// Direct calls leave currentTab unchanged.
		if(index >= 0 && index < _tabWindows.Length)
			_tabWindows[index].SetActive(true);
		if(index >= 0 && index < _tabButtons.Length)
			_tabButtons[index].ChangeColor(_activeColor);
	}
	
	public void DeactivateTabIndex(int index)
	{
		if(index >= 0 && index < _tabWindows.Length)
			_tabWindows[index].SetActive(false);
		if(index >= 0 && index < _tabButtons.Length)
			_tabButtons[index].ChangeColor(_inactiveColor);
	}
}
