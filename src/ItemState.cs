/*
 * Item availability: State_Available is 0 and State_Locked is 1.
 */
using UnityEngine;

public enum ItemState
{
    State_Available = 0,
    State_Locked
}
