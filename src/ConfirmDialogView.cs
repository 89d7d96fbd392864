/*
 * Draws the confirmation dialog. In Awake it subscribes to the model's three events, taking the
 * model from _observedModel after base.Awake. It writes the text and colours it receives to the
 * title, description, window border, window background and two ColoredButton components. It
 * unsubscribes in OnDestroy when the model is still set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmDialogView : ScreenBaseView {
	[SerializeField]
	private Text _titleLabel;
	[SerializeField]
	private Text _descriptionLabel;

	[SerializeField]
	private Graphic _windowBorder;
	[SerializeField]
	private Graphic _windowBackround;

	[SerializeField]
	private ColoredButton _confirmButton;
	[SerializeField]
	private ColoredButton _cancelButton;

	protected override void Awake() {
		base.Awake();

		(_observedModel as ConfirmDialogModel).onSetWindowDetails += SetWindowDetails;

		(_observedModel as ConfirmDialogModel).onSetOKButtonEvent += SetOKButtonDetails;
		(_observedModel as ConfirmDialogModel).onSetCancelButtonEvent += SetCancelButtonDetails;
	}

	protected override void OnDestroy() {
		// The null check lets the view be destroyed after its model without throwing.
		if( _observedModel != null ) {
			(_observedModel as ConfirmDialogModel).onSetWindowDetails -= SetWindowDetails;


			(_observedModel as ConfirmDialogModel).onSetOKButtonEvent -= SetOKButtonDetails;
			(_observedModel as ConfirmDialogModel).onSetCancelButtonEvent -= SetCancelButtonDetails;
		}

		base.OnDestroy();
	}

	private void SetWindowDetails( string title, string description, Color foreground, Color background ) {
		_titleLabel.text = title;
		_titleLabel.color = foreground;

		_descriptionLabel.text = description;
		_descriptionLabel.color = foreground;

		// The border shares the foreground colour with the text; only the window fill uses the
		// background colour.
		_windowBorder.color = foreground;
		_windowBackround.color = background;
	}

	private void SetOKButtonDetails( string text, Color foregroundColor, Color backgroundColor ) {
		_confirmButton.SetForegroundColor( foregroundColor );
		_confirmButton.SetBackgroundColor( backgroundColor );
		_confirmButton.SetText( text );

		// An empty label hides the button, so passing "" as cancelLabel gives a dialog with only
		// an OK button.
		_confirmButton.gameObject.SetActive( text.Length > 0 );
	}

	private void SetCancelButtonDetails( string text, Color foregroundColor, Color backgroundColor ) {
		_cancelButton.SetForegroundColor( foregroundColor );
		_cancelButton.SetBackgroundColor( backgroundColor );
		_cancelButton.SetText( text );

		// Same rule for Cancel: its button is shown only when its label has at least one
		// character.
		_cancelButton.gameObject.SetActive( text.Length > 0 );
	}
}
