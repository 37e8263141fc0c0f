/*
 * Shows playIcon when GameAttribute's soundStatus is 0 and muteIcon for any other value;
 * ChangeSoundIcon can be called again after the status changes.
 */
using UnityEngine;

public class SoundIconChanger : MonoBehaviour {

    public Sprite muteIcon;
    public Sprite playIcon;

    SpriteRenderer spRenderer;
	
 	// Use this for initialization
	void Start ()
 {
        spRenderer = GetComponent<SpriteRenderer>();
        ChangeSoundIcon();
	}

    public void ChangeSoundIcon()
    {
        if (GameAttribute.refrence.soundStatus == 0)
        {
            spRenderer.sprite = playIcon;
        }

        else
        {
            spRenderer.sprite = muteIcon;
        }
    }
}
