/*
 * Flag bits for hoop type and time or ball limits; ANY sets every bit.
 */
using UnityEngine;

[System.Flags]
public enum GameType
{
    STATIC_HOOP = 1 << 0,
    MOVING_HOOP = 1 << 1,
    SPECIAL     = 1 << 2,

    TIME_BASED = 1 << 3,
    BALL_BASED = 1 << 4,

    ANY = int.MaxValue
}
