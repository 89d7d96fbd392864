// Stands in for the game's native Android helper (billing and clock). Billing answers unpaid; its
// answers reach the "MainModel" object by SendMessage, as the native side's messages do.
using System;
using UnityEngine;

public static class AndroidNativeHelper
{
    public static void AndroidCall(string method) { AndroidCall(method, new string[0]); }

    public static void AndroidCall(string method, string[] args)
    {
        Debug.Log("AndroidNativeHelper: " + method + "(" + string.Join(", ", args) + ")");
        GameObject mainModel = GameObject.Find("MainModel");
        if (mainModel == null) return;
        if (method == "_InitBilling") mainModel.SendMessage("OnBillingServiceInitialized");
        else if (method == "_SendSkus") mainModel.SendMessage("OnProductSkusInitialized", string.Empty); // no product details
    }

    // "_GetCurrentTime": the clock in DateTime ticks, the unit of Utilities.GetCurrentTime off Android.
    public static long AndroidCallReturnLong(string method)
    {
        if (method != "_GetCurrentTime") throw new NotSupportedException(method);
        return DateTime.Now.Ticks;
    }
}
