/*
 * Covers a tile with the shared block sprite at start, and ends any drag in progress when the
 * pointer passes over it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonBlocker : MonoBehaviour, IPointerEnterHandler {

	Image blockImage;

	void Start () {
		PlaceBlockItem();
	}

	void PlaceBlockItem()
	{
		blockImage = GetComponent<Image>();

		blockImage.sprite = GUI_Manager.refrence.blockImage;
		blockImage.enabled = true;
	}
		
	public void OnPointerEnter(PointerEventData eventData) 
	{
		PressedOrNo.refrence.pressed = false;
	}
}
