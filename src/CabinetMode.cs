/*
 * Cabinet modes with explicit values 0, 1 and 2.
 */
using UnityEngine;

public enum CabinetMode
{
	Static = 0,
	Moving = 1,
	Special = 2
}
