/*
 * Drives the currency tab. SetCurrency turns a long into its decimal string and raises
 * onSetCurrencyEvent, and a subscribed view writes that string into a label. Both animated entry
 * points first show the old value, call ShowScreen, and then start a coroutine. The coroutine
 * counts the shown number from the old value to the new one over tickDuration seconds and then
 * sets the exact new value. UpdateCurrencyOverTime then waits holdDuration and deactivates the
 * tab, while UpdateShownCurrencyOverTime leaves it shown. Other screens reach the model through
 * the static instance that Awake sets.
 */
using UnityEngine;
using System;
using System.Collections;

public class CurrencyTabModel : ScreenBaseModel
{
    /// <summary>
    /// Receives the value already formatted with long.ToString. It is nulled in OnDestroy so that
    /// no subscriber is still referenced after the model is gone.
    /// </summary>
    public Action<string> onSetCurrencyEvent;
    private static CurrencyTabModel _instance = null;
    public static CurrencyTabModel instance { get { return _instance; } }

    protected override void Awake()
    {
        // Whichever CurrencyTabModel wakes last becomes the shared instance that InventoryModel
        // and LockedModel call.
        _instance = this;
    }

    protected override void OnDestroy()
    {
        onSetCurrencyEvent = null;
        base.OnDestroy();
    }

    public void SetCurrency(long currency)
    {
        // With no subscriber the value is dropped and nothing is shown.
        if (onSetCurrencyEvent != null)
            onSetCurrencyEvent(currency.ToString());
    }

    public void UpdateCurrencyOverTime(long oldCurrency, long newCurrency, float tickDuration = 1, float holdDuration = 1)
    {
        // The old value is set before ShowScreen, so the tab never appears with a stale number
        // before counting starts.
        SetCurrency(oldCurrency);

        ShowScreen();

        StartCoroutine(UpdateCurrencyOverTimeHelper(oldCurrency, newCurrency, tickDuration, holdDuration));
    } // End of function UpdateCurrencyOverTime

    private IEnumerator UpdateCurrencyOverTimeHelper(long oldCurrency, long newCurrency, float tickDuration, float holdDuration)
    {
        // Counting always starts 0.2 seconds after the call, whatever the tab's active state was.
        yield return new WaitForSeconds(0.2f);

        // Equal values skip the count entirely and fall through to the final exact set.
        if (oldCurrency != newCurrency)
        {
            float start = Time.time;
            float end = start + tickDuration;
            float t = 0;

            // The end > start test stops the loop when tickDuration is zero or negative, and the
            // value jumps straight to newCurrency. Example: old 100, new 300 and tickDuration 1
            // give t = 0.5 about half a second in, so 200 is shown. The cast truncates, so a lerp
            // result of 150.7 shows 150. Mathf.Lerp works in float, so very large amounts can lose
            // precision while ticking.
            while (t < 1 && end > start)
            {
                SetCurrency((long)(Mathf.Lerp(oldCurrency, newCurrency, t)));
                yield return null;

                // InverseLerp clamps to 0..1, so once Time.time passes end, t becomes 1 and the
                // loop exits without showing that frame's value.
                t = Mathf.InverseLerp(start, end, Time.time);
            }
        }
        // Sets the exact long, because the loop exits before it would show t = 1 and the float
        // lerp may be inexact.
        SetCurrency(newCurrency);
        yield return new WaitForSeconds(holdDuration);
        // The tab hides itself after the hold, so callers such as SellConfirm need not close it.
        DeactivateScreen(true, -1);
    } // End of function UpdateCurrencyOverTimeHelper

    public void UpdateShownCurrencyOverTime(long oldCurrency, long newCurrency, float tickDuration = 1)
    {
        float delay = gameObject.activeInHierarchy ? 0 : 0.2f; // Because this sometimes will be re-activating already active thing

        SetCurrency(oldCurrency);

        ShowScreen();

        StartCoroutine(UpdateShownCurrencyOverTimeHelper(oldCurrency, newCurrency, tickDuration, delay));
    } // End of function UpdateShownCurrencyOverTime

    /// <summary>
    /// Same counting as UpdateCurrencyOverTimeHelper except for the caller-chosen delay and the
    /// missing hold and deactivate, so the tab stays visible afterwards.
    /// </summary>
    private IEnumerator UpdateShownCurrencyOverTimeHelper(long oldCurrency, long newCurrency, float tickDuration, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (oldCurrency != newCurrency)
        {
            float start = Time.time;
            float end = start + tickDuration;
            float t = 0;

            while (t < 1 && end > start)
            {
                SetCurrency((long)(Mathf.Lerp(oldCurrency, newCurrency, t)));
                yield return null;

                t = Mathf.InverseLerp(start, end, Time.time);
            }
        }
        // Always runs last, even when oldCurrency equals newCurrency, so the tab ends showing
        // newCurrency.
        SetCurrency(newCurrency);
    } // End of function UpdateShownCurrencyOverTimeHelper
} // End of class CurrencyTabModel
