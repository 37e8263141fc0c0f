/*
 * Works like the UI tile but for a world-space sprite driven by mouse events, so it needs a
 * collider. It records its parent transform as the answer letter and plays no sound.
 */
using UnityEngine;

public class ButtonStatus : MonoBehaviour {

	private SpriteRenderer _spRenderer;

	public Sprite defaultSprite;
	public Sprite selectedSprite;

	public string letter;

	bool isPressed = false;

	void Start () 
	{
	}

	void Update () 
	{
		if (!PressedOrNo.refrence.pressed)
		{
			_spRenderer = GetComponent<SpriteRenderer>();
			_spRenderer.sprite = defaultSprite;
			WordController.refrence.tempWord = string.Empty;
			isPressed = false;
		}
	}

	void OnMouseEnter()
	{
		if (PressedOrNo.refrence.pressed)
		{
			if (!isPressed)
			{
				_spRenderer = GetComponent<SpriteRenderer>();
				_spRenderer.sprite = selectedSprite;
				WordController.refrence.tempWord += letter;
				// The parent transform is recorded, so the answer list holds the tile's container
				// rather than the sprite object itself.
				WordController.refrence.answerLetters.Add(transform.parent);
				WordController.refrence.CheckForCorrectAnswer();
			}
			isPressed = true;
		}

	}

	void OnMouseDown()
	{
		PressedOrNo.refrence.pressed = true;

		_spRenderer = GetComponent<SpriteRenderer>();
		
		_spRenderer.sprite = selectedSprite;
		
		WordController.refrence.tempWord += letter;
		
		WordController.refrence.answerLetters.Add(transform.parent);
		
		WordController.refrence.CheckForCorrectAnswer();

		isPressed = true;

	}

	void OnMouseUp()
	{
		// Unlike the UI tile, the sprite is not reset here. Update restores it on the next frame
		// once pressed is false.
		PressedOrNo.refrence.pressed = false;
		isPressed = false;

		WordController.refrence.progressTextLable.text = string.Empty;

		WordController.refrence.answerLetters.Clear();
	}

}
