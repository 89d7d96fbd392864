/*
 * Writes the currency string into a Text label: on wake it subscribes SetCurrency to the observed
 * CurrencyTabModel's event before the base wake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyTabView : ScreenBaseView
{
    [SerializeField]
    private Text                _lbl_currency;

    protected override void Awake()
    {
        if (_observedModel != null)
            (_observedModel as CurrencyTabModel).onSetCurrencyEvent += SetCurrency;
        base.Awake();
    }

    private void SetCurrency(string text)
    {
        // When no label is assigned, each update is ignored.
        if (_lbl_currency != null)
            _lbl_currency.text = text;
    }
} // End of class CurrencyTabView
