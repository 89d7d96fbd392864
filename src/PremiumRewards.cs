/*
 * Premium reward actions as single-bit flags, so several can be stored together.
 */
using UnityEngine;

[System.Flags]
public enum PremiumRewards
{
    TwitterPost   = 1 << 0,
    FacebookLike  = 1 << 1,
    FacebookPost  = 1 << 2,
    RateGame      = 1 << 3,
    PlusOne       = 1 << 4
}
