/*
 * Base of the game's data assets: a ScriptableObject that its owner releases through Destroy.
 */
using UnityEngine;

public abstract class ELVOVOScriptableObject : ScriptableObject
{
	public virtual void Destroy()
	{
	}
}
