/*
 * Static hub of gameplay events: game code calls a method such as RegisterShot with a sender and a
 * value, and each method invokes the matching static Action so every subscribed listener receives
 * it. Because the fields are static, listeners stay attached across scenes until they remove
 * themselves.
 */
using System;
using UnityEngine;

public static class TaskEventDispatcher
{
    /// <summary>
    /// Each field is a multicast delegate; listeners attach with += and are called in the order
    /// they attached.
    /// </summary>
    public static Action<UnityEngine.Object, int> onIncrementScoreEvent;
    public static Action<UnityEngine.Object, ShotType> onRegisterShotEvent;
    public static Action<UnityEngine.Object, int> onIncrementCurrencyPlayEvent;
    public static Action<UnityEngine.Object, int> onIncrementCurrencySellEvent;
    public static Action<UnityEngine.Object, int> onIncrementGamesPlayedEvent;
    public static Action<UnityEngine.Object, string> onUseItemEvent;
    public static Action<UnityEngine.Object, int> onSetScoreStreakEvent;
    public static Action<UnityEngine.Object, int> onUpdateInventoryCountEvent;
    public static Action<UnityEngine.Object, int> onUpdateBallInventoryCountEvent;

    public static void RegisterShot(UnityEngine.Object sender, ShotType shotType, int score)
    {
        // Null means no listeners, so raising an event with nobody subscribed does nothing.
        if (onRegisterShotEvent != null)
        {
            // The shot type goes out before the score, so a listener on both sees the shot first;
            // e.g. RegisterShot(sender, ShotType.Swish, 3) fires onRegisterShotEvent with Swish,
            // then onIncrementScoreEvent with 3.
            onRegisterShotEvent(sender, shotType);
        }
        if (onIncrementScoreEvent != null)
        {
            onIncrementScoreEvent(sender, score);
        }
    }

    public static void IncrementCurrencyPlay(UnityEngine.Object sender, int increment)
    {
        if (onIncrementCurrencyPlayEvent != null)
        {
            onIncrementCurrencyPlayEvent(sender, increment);
        }
    }

    public static void IncrementCurrencySell(UnityEngine.Object sender, int increment)
    {
        if (onIncrementCurrencySellEvent != null)
        {
            onIncrementCurrencySellEvent(sender, increment);
        }
    }

    public static void IncrementGamesPlayed(UnityEngine.Object sender, int increment)
    {
        if (onIncrementGamesPlayedEvent != null)
        {
            onIncrementGamesPlayedEvent(sender, increment);
        }
    }

    public static void UseItem(UnityEngine.Object sender, string itemID)
    {
        if (onUseItemEvent != null)
        {
            onUseItemEvent(sender, itemID);
        }
    }

    public static void SetScoreStreak(UnityEngine.Object sender, int streak)
    {
        if (onSetScoreStreakEvent != null)
        {
            onSetScoreStreakEvent(sender, streak);
        }
    }

    public static void UpdateInventoryCount(UnityEngine.Object sender, int count)
    {
        if (onUpdateInventoryCountEvent != null)
        {
            onUpdateInventoryCountEvent(sender, count);
        }
    }

    public static void UpdateBallInventoryCount(UnityEngine.Object sender, int count)
    {
        if (onUpdateBallInventoryCountEvent != null)
        {
            onUpdateBallInventoryCountEvent(sender, count);
        }
    }
}
