/*
 * Shot outcome flags that combine by bits, e.g. Hit|Swish = 5, and None = 0.
 */
using UnityEngine;

[System.Flags]
public enum ShotType
{
    None        = 0,
    Hit         = 1 << 0,
    Miss        = 1 << 1,
    Swish       = 1 << 2,
    Rimshot     = 1 << 3,
    Bankshot    = 1 << 4,
    NormalBasket = 1 << 5,
    Airball     = 1 << 6,
    Brick       = 1 << 7,
    BounceMiss  = 1 << 8,
    Side        = 1 << 9
}
