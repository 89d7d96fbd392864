/*
 * Controls the cabinet display in the menu. It listens to both the cabinet and the mode selection
 * screens: while either is shown, it hides the two trigger objects and fades the cabinet graphic
 * in. When either hides, it restores the triggers and fades the graphic out. Its button methods
 * forward to the main menu and open those two screens.
 */
using UnityEngine;

public class CabinetUIModel : MonoBehaviour
{
	#region Variables Region

	[SerializeField]
	private RectTransform	_cabinetGraphicObject	= null;
	[SerializeField]
	private GameObject		_cabinetSelectTrigger	= null;
	[SerializeField]
	private GameObject		_modeSelectTrigger		= null;
	[SerializeField]
	private Transform		_modeSelectObjectContainer	= null;

	#endregion

	#region Functions Region
	
	/// <summary>
	/// Needs both screen singletons to be assigned before this Awake runs. It also gives the mode
	/// screen its container for mode models.
	/// </summary>
	private void Awake()
	{
		//Register CabinetUI as a listener
		CabinetSelectModel.instance.onActivateScreenEvent += OnSelectCabinet;
		ModeSelectModel.instance.modeGeoParent = _modeSelectObjectContainer;
		ModeSelectModel.instance.onActivateScreenEvent += OnSelectCabinet;
	}
	
	private void OnDestroy()
	{
		CabinetSelectModel.instance.onActivateScreenEvent -= OnSelectCabinet;
		ModeSelectModel.instance.onActivateScreenEvent -= OnSelectCabinet;
	}

	public void Play()
	{
		MainMenuModel.instance.Play();
	}
	
	public void SelectCabinet()
	{
		CabinetSelectModel.instance.ShowScreen();
	}
	
	public void SelectMode()
	{
		ModeSelectModel.instance.ShowScreen();
	}

	public void OnSelectCabinet(bool isActive)
	{
		if(isActive)
		{
			if(_cabinetSelectTrigger != null)
			{
				_cabinetSelectTrigger.SetActive(false);
			}
			
			if(_modeSelectTrigger != null)
			{
				_modeSelectTrigger.SetActive(false);
			}
			
			if(_cabinetGraphicObject != null)
			{
				_cabinetGraphicObject.gameObject.SetActive(true);
				LeanTween.alpha(_cabinetGraphicObject, 1, 0.2f);
			}
		}
		else
		{
			if(_cabinetSelectTrigger != null)
			{
				_cabinetSelectTrigger.SetActive(true);
			}
			
			if(_modeSelectTrigger != null)
			{
				_modeSelectTrigger.SetActive(true);
			}
			
			if(_cabinetGraphicObject != null)
			{
				// The graphic is disabled only when the 0.2-second fade-out completes, so the fade
				// stays visible.
				LeanTween.alpha(_cabinetGraphicObject, 0, 0.2f).onComplete += () =>
				{
					_cabinetGraphicObject.gameObject.SetActive(false);
				};
			}
		}
	}
	#endregion
}
