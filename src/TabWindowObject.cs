/*
 * Tints every listed UI graphic with one color; TabWindowGroup uses it for active and inactive tab
 * buttons.
 */
using UnityEngine;

public class TabWindowObject : MonoBehaviour {
	[SerializeField]private UnityEngine.UI.Graphic[]			_colorAffectedObjects;
	
	public void ChangeColor(Color color)
	{
		for(int i = 0, count = _colorAffectedObjects.Length; i < count; i++)
			_colorAffectedObjects[i].color	= color;
	}
}
