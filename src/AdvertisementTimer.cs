/*
 * Holds back a PlayerPrefs counter stored under "ADV" once it falls to zero or below. A four-hour
 * deadline is saved under "ADVTimer", and the coin icon gives way to a countdown. When the time
 * runs out, the counter returns to 3 and the deadline is deleted. Each enable rereads the saved
 * deadline into timer, which Update then counts down every frame.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class AdvertisementTimer : MonoBehaviour
{
    public GameObject coinIcon;
    public Text advTimerText;
    DateTime advTimer;
    /// <summary>
    /// Seconds left until the deadline; Update only acts while this is positive.
    /// </summary>
    double timer;
    bool itsOkToWatch;
    // Use this for initialization
    void OnEnable ()
    {
        CheckAdvertismentStatus();
    }
    public void CheckAdvertismentStatus()
    {
        if (PlayerPrefs.HasKey("ADV"))
        {
            if (PlayerPrefs.GetInt("ADV", 3) <= 0)
            {
                if (PlayerPrefs.HasKey("ADVTimer"))
                {
                    // The deadline is stored as the string form of DateTime.ToBinary, so it
                    // survives restarts.
                    advTimer = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("ADVTimer")));
                    timer = (advTimer.Subtract(DateTime.Now)).TotalSeconds;
                    if (timer > 0)
                    {
                        coinIcon.SetActive(false);
                        advTimerText.gameObject.SetActive(true);
                    }
                    else
                    {
                        coinIcon.SetActive(true);
                        advTimerText.gameObject.SetActive(false);
                        PlayerPrefs.SetInt("ADV", 3);
                        PlayerPrefs.DeleteKey("ADVTimer");
                        PlayerPrefs.Save();
                    }
                }
                else
                {
                    // The counter is used up but no deadline has been saved yet, so a new one is
                    // started here.
                    SetAndShowTimer();
                }
            }
        }
    }
    void SetAndShowTimer()
    {
        coinIcon.SetActive(false);
        advTimerText.gameObject.SetActive(true);

        advTimer = DateTime.Now.AddHours(4);
        PlayerPrefs.SetString("ADVTimer", advTimer.ToBinary().ToString());
        PlayerPrefs.Save();
        timer = (advTimer.Subtract(DateTime.Now)).TotalSeconds;
    }

    void Update()
    {
        if (timer > 0)
        {
            TimeSpan time = TimeSpan.FromSeconds(timer);
            // For example, 3725 seconds shows as 01:02:05.
            advTimerText.text = string.Format("{0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);

            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                coinIcon.SetActive(true);
                advTimerText.gameObject.SetActive(false);
                PlayerPrefs.SetInt("ADV", 3);
                PlayerPrefs.DeleteKey("ADVTimer");
                PlayerPrefs.Save();
                itsOkToWatch = true;
            }
        }
    }
}
