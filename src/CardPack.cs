/*
 * Tints the pack's background image and swaps its item sprite, skipping whichever Image is
 * unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardPack : MonoBehaviour {

	[SerializeField]
	private Image _packImage;

	[SerializeField]
	private Image _itemImage;

	public void SetPackColor(Color color){
		if(_packImage != null){
			_packImage.color = color;
		}
	}

	public void SetItemImage(Sprite image){
		if(_itemImage != null){
			_itemImage.sprite = image;
		}
	}
}
