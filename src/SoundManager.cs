/*
 * Keeps one AudioSource for music and effects, reachable through refrence once Start has run.
 * Music is paused at volume 0 when soundStatus is 1; otherwise it plays, optionally fading in over
 * five seconds. MuteMusic flips the status and saves it.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
    public static SoundManager refrence;

    //indicate level with cuved volume
    public bool startLevelWithCurevedVolume;

    public AudioClip correctGuess;
    public AudioClip letterSound;
    public AudioClip rewardSound;
    public AudioClip packRewardSound;


    AudioSource audioManager;
    float timer = 0;

	// Use this for initialization
	void Start ()
    {
        audioManager = GetComponent<AudioSource>();

        refrence = this;


        if (GameAttribute.refrence.soundStatus == 1)
        {
            audioManager.Pause();
            audioManager.volume = 0;
        }

        else
        {
            audioManager.Play();
            if (startLevelWithCurevedVolume)
            {
                StartCoroutine("ChangeAudioVolume", 5);
            }
        }
 	}

    public void ChangeMusic(AudioClip clipToPlay)
    {
        audioManager.clip = clipToPlay;
        audioManager.Play();
    }

    public void PlaySoundEffect(AudioClip effectToPlay,float volume)
    {
        audioManager.PlayOneShot(effectToPlay, volume);
    }

    public void PlayButtonEffect(AudioClip effectToPlay)
    {
        audioManager.PlayOneShot(effectToPlay, 0.5f);
    }

    public IEnumerator ChangeAudioVolume(float duration)
    {
        audioManager.volume = 0;
        // Volume grows linearly with elapsed time: with a duration of 5, volumeAmount is 0.2, so
        // at 2.5 seconds the volume is 0.5. The end of the fade is pinned to 1.
        float volumeAmount = 1/ duration;
        while (timer < duration)
        {
            audioManager.volume = volumeAmount * timer;
            timer += Time.deltaTime;
            // WaitForSeconds(0) resumes on a later frame, so timer advances by one frame's
            // deltaTime on each pass.
            yield return new WaitForSeconds(0.0f);
        }
       
        audioManager.volume = 1;

    }

    public void MuteMusic()
    {
        // Incrementing and then checking toggles between 0 and 1. From 0 the status becomes 1 and
        // the music pauses; from 1 it becomes 2 and falls to the else branch, which resets it to 0
        // and plays.
        GameAttribute.refrence.soundStatus++;

        if (GameAttribute.refrence.soundStatus == 0)
        {
            audioManager.Play();
            audioManager.volume = 1;
            
        }

        else if (GameAttribute.refrence.soundStatus == 1)
        {
            audioManager.Pause();
            audioManager.volume = 0;

        }

        else
        {
            GameAttribute.refrence.soundStatus = 0;
            audioManager.Play();
            audioManager.volume = 1;

        }
        // The new status is saved at once, so the icon and the next scene's Start see it.
        GameAttribute.refrence.SaveGameAttribute();
    }
}
