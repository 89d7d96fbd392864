/*
 * Receives Unity's OnMouseUpAsButton callback when a click on this object's collider is released
 * over that same collider.
 */
using UnityEngine;

public class UI3DObjectTrigger : MonoBehaviour
{
	void OnMouseUpAsButton ()
	{
	}
}
