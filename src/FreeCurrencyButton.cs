/*
 * Shows a currency amount as "x " followed by the number, so 5 reads "x 5", along with a caption;
 * it skips any label that is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeCurrencyButton : MonoBehaviour 
{
	[SerializeField]
	private Text _lbl_CurrencyLabel;

	[SerializeField]
	private Text _lbl_Caption;

	public void SetCurrencyAmount( int amount ) {
		if( _lbl_CurrencyLabel != null ) {
			_lbl_CurrencyLabel.text = "x " + amount;
		}
	}

	public void SetCaptionText( string text ) {
		if( _lbl_Caption != null ) {
			_lbl_Caption.text = text;
		}
	}
}
