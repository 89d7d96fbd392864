/*
 * Provides component and layer helpers for GameObjects.
 */
using UnityEngine;

namespace AlvaRa
{
	public static class GameObjectExtensions 
	{
		/// <summary>
		/// Returns the existing component of type T and adds one only when none is found, so
		/// repeated calls never stack duplicates.
		/// </summary>
		public static T AddMissingComponent<T>(this GameObject gameObject) where T : Component
		{
		    T comp = gameObject.GetComponent<T>();
		    if (comp == null)
		    {
		        comp = gameObject.AddComponent(typeof(T)) as T;
		    }
		    return comp;
		}

		public static void SetLayerRecursively (this GameObject gameObject, int newLayer)
    	{
	        gameObject.layer = newLayer;
	        
	        // Iterating a Transform visits only its direct children, so the recursion covers each
	        // subtree, parent before children.
	        foreach (Transform child in gameObject.transform)
	        {
	            if (child == null)
	            {
	                continue;
	            }

	            SetLayerRecursively(child.gameObject, newLayer);
	        }
    	}
	}
}
