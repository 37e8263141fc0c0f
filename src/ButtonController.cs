/*
 * Handles one UI letter tile in a drag-to-spell word input. Pressing a tile sets the shared
 * pressed flag and starts the word. Entering further tiles while pressed appends each tile's
 * letter and transform to WordController once per drag, checking the answer after every addition.
 * Releasing clears the flag, and every tile's Update then resets its sprite, isPressed and
 * tempWord.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonController : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler 
{
	public Sprite defaultSprite;
	public Sprite selectedSprite;

	public Image letterImage;
	Image tileImage;

	public string letter;

	bool isPressed = false;

	void Start () 
	{
		tileImage = GetComponent<Image>();
	}

	void Update () 
	{
		// This runs every frame while no drag is active, so each tile keeps restoring its default
		// look, including tiles other than the one released.
		if (!PressedOrNo.refrence.pressed)
		{
			tileImage.sprite = defaultSprite;
			letterImage.sprite = tileImage.sprite;
			WordController.refrence.tempWord = string.Empty;
			isPressed = false;
		}
	}

	public void OnPointerEnter(PointerEventData eventData) 
	{
		if (PressedOrNo.refrence.pressed)
		{
			if (!isPressed)
			{
				tileImage.sprite = selectedSprite;
				letterImage.sprite = tileImage.sprite;
				WordController.refrence.tempWord += letter;
				WordController.refrence.answerLetters.Add(transform);
				WordController.refrence.CheckForCorrectAnswer();
				SoundManager.refrence.PlaySoundEffect(SoundManager.refrence.letterSound,0.25f);
			}
			// This stays true for the rest of the drag, so passing back over the tile adds
			// nothing.
			isPressed = true;
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		PressedOrNo.refrence.pressed = true;

		tileImage.sprite = selectedSprite;
		letterImage.sprite = tileImage.sprite;
		WordController.refrence.tempWord += letter;
		WordController.refrence.answerLetters.Add(transform);
		WordController.refrence.CheckForCorrectAnswer();

		isPressed = true;

		SoundManager.refrence.PlaySoundEffect(SoundManager.refrence.letterSound,0.25f);

		GUI_Manager.refrence.HideSettingMenu();
	}

	public void OnPointerUp (PointerEventData eventData) 
	{
		tileImage.sprite = defaultSprite;
		letterImage.sprite = tileImage.sprite;
		PressedOrNo.refrence.pressed = false;
		isPressed = false;

		WordController.refrence.progressTextLable.text = string.Empty;
		WordController.refrence.answerLetters.Clear();
	}
}
