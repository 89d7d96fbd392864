/*
 * Shows a single modal confirmation dialog and routes its button clicks to caller-supplied
 * callbacks. The dialog is a lazily created singleton: the first read of instance instantiates the
 * "UI/CustomDialog" resource and keeps the ConfirmDialogModel found in its children. The static
 * ShowDialog overloads fill in default colours and all end in the twelve-argument version. That
 * version pushes the title, labels and colours out through the three public events, which the view
 * subscribes to, then stores the callbacks and shows the screen. A click runs the stored callback
 * once, clears both callbacks and deactivates the screen.
 */
using System;
using UnityEngine;

public class ConfirmDialogModel : ScreenBaseModel {
	/// <summary>
	/// Stays null until instance is first read; after that every ShowDialog call reuses the same
	/// dialog object.
	/// </summary>
	public static ConfirmDialogModel _instance;

	public Action<string, Color, Color> onSetOKButtonEvent;
	public Action<string, Color, Color> onSetCancelButtonEvent;
	public Action<string, string, Color, Color> onSetWindowDetails;

	private Action onClickOKEvent;
	private Action onClickCancelEvent;

	public static ConfirmDialogModel instance {
		get {
			if( _instance == null ) {
				GameObject dialog = GameObject.Instantiate( Resources.Load( "UI/CustomDialog" ) ) as GameObject;

				_instance = dialog.GetComponentInChildren<ConfirmDialogModel>();

				// Set on the new component straight after it is found, before anything else
				// touches it.
				_instance._skipStart = true;
			}

			return _instance;
		}
	}

	//--------------------------------------

	public static void ShowQuitGameDialog() {
		// The call builds the dialog even before ShowDialog runs, because instance.PreviousScreen
		// is read here as the cancel callback.
		ShowDialog( "Quitting Game", "Are you sure you want to quit?", MainModel.instance.ConfirmQuitGame, "Yes", instance.PreviousScreen, "No" );
	}

	public static void ShowDialog( string title, string description, Action okCallback, string okLabel, Action cancelCallback, string cancelLabel ) {
		// Defaults to white foreground on a black background for the window and both buttons.
		ShowDialog( title, description, okCallback, okLabel, cancelCallback, cancelLabel, Color.white, Color.black );
	}

	public static void ShowDialog( string title, string description, Action okCallback, string okLabel, Action cancelCallback, string cancelLabel, Color foreground, Color background ) {
		// One colour pair is used for the window, the OK button and the Cancel button alike.
		ShowDialog( title, description, foreground, background, okCallback, okLabel, foreground, background, cancelCallback, cancelLabel, foreground, background );
	}

	public static void ShowDialog( string title, string description, Color windowForeground, Color windowBackground, Action okCallback, string okLabel, Action cancelCallback, string cancelLabel, Color buttonForeground, Color buttonBackground ) {
		ShowDialog( title, description, windowForeground, windowBackground, okCallback, okLabel, buttonForeground, buttonBackground, cancelCallback, cancelLabel, buttonForeground, buttonBackground );
	}

	public static void ShowDialog( string title, string description, Color windowForeground, Color windowBackground, Action okCallback, string okLabel, Color okForeground, Color okBackground, Action cancelCallback, string cancelLabel, Color cancelForeground, Color cancelBackground ) {
		// The window, OK and Cancel are set in that order and only then shown, so the view is
		// filled before the screen appears; each event only reaches the view if a handler is
		// attached.
		var confirm = instance;
		confirm.SetWindowDetails( title, description, windowForeground, windowBackground );
		confirm.SetOKButton( okCallback, okLabel, okForeground, okBackground );
		confirm.SetCancelButton( cancelCallback, cancelLabel, cancelForeground, cancelBackground );

		confirm.ShowScreen();
	}

	//--------------------------------------

	protected override void Awake() {
	}
	

	protected override void OnDestroy() {
		// Clearing the delegates drops the view's handlers and any caller callbacks so they are
		// not kept alive past the dialog.
		onSetOKButtonEvent = null;
		onSetCancelButtonEvent = null;
		onSetWindowDetails = null;
		onClickOKEvent = null;
		onClickCancelEvent = null;
		
		base.OnDestroy();
	}

	public void SetOKButton( Action callback, string label, Color foreground, Color background ) {
		// The callback is stored even if no view is listening, so clicks still work without a
		// visual update.
		onClickOKEvent = callback;

		if( onSetOKButtonEvent != null ) {
			onSetOKButtonEvent( label, foreground, background );
		}
	}

	public void SetCancelButton( Action callback, string label, Color foreground, Color background ) {
		onClickCancelEvent = callback;

		if( onSetCancelButtonEvent != null ) {
			onSetCancelButtonEvent( label, foreground, background );
		}
	}

	public void SetWindowDetails( string title, string description, Color foreground, Color background ) {
		if( onSetWindowDetails != null ) {
			onSetWindowDetails( title, description, foreground, background );
		}
	}
	// called from UI
	public void OnClickOK() {
		if( onClickOKEvent != null ) {
			onClickOKEvent();
		}

		// Both callbacks are cleared after OK, so a second click cannot run either one again.
		onClickOKEvent = null;
		onClickCancelEvent = null;

		// Only the OK path calls PreviousScreen here; on the Cancel path that step happens only
		// when the caller passes it as the cancel callback, as the quit dialog does.
		PreviousScreen();


		DeactivateScreen( true, -1f );
	}
	// called from UI
	public void OnClickCancel() {
		if( onClickCancelEvent != null ) {
			onClickCancelEvent();
		}

		// Cancel clears both callbacks as OK does, so the OK callback can no longer fire once the
		// dialog is dismissed.
		onClickOKEvent = null;
		onClickCancelEvent = null;

		DeactivateScreen( true, -1f );
	}

}
