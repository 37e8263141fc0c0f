/*
 * Shows a discount countdown on a Text and makes it take turns with the discount title.
 * SetDiscountDate loads the seconds left from GameAttribute's start and end dates; the first
 * ChangeDiscountTimer call then starts a blink loop, which starts a one-second tick that rewrites
 * the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiscountAnnouncer : MonoBehaviour
{
    public static DiscountAnnouncer refrence;
    public Text discountTitle;
    public Text discountTime;
    private bool timerStarted = false;
    private bool blinked = false;
    private float timeAlpha = 0;
    private float titleAlpha = 1;

    private void Awake()
    {
        refrence = this;
        // The title starts invisible, so the countdown shows first.
        discountTitle.CrossFadeAlpha(0, 0, true);
    }

    private float timer = 0;
    public void SetDiscountDate()
    {
        System.TimeSpan diffDates = GameAttribute.refrence.endDate - GameAttribute.refrence.startDate;
        timer = (float)diffDates.TotalSeconds;
    }

    /// <summary>
    /// Example: timer 3725 gives minute 62, hour 1 and second 5, so the text reads "1:02:5";
    /// seconds are not zero-padded.
    /// </summary>
    public void ChangeDiscountTimer(Text banner)
    {
        int setMinute = Mathf.FloorToInt(timer / 60);
        int setHour = Mathf.FloorToInt(setMinute / 60f);
        int setSecond = Mathf.FloorToInt(timer - setMinute * 60);

        string hoursAndMinutes = "  " + string.Format("{0:0}:{1:00}", setHour, setMinute % 60);
        if (banner != null)
        {
            banner.text = Fa.faConvert(hoursAndMinutes + ":" + setSecond + "مهلت تا پایان تخفیف");
        }

        // timerStarted keeps repeated calls from starting a second blink loop.
        if (!timerStarted)
        {
            StartCoroutine(BlinkTimer(banner));
        }
    }

    IEnumerator BlinkTimer(Text banner)
    {
        timerStarted = true;
        StartCoroutine("DiscountTimer");

        while (true)
        {
            yield return new WaitForSeconds(5);
            banner.CrossFadeAlpha(timeAlpha, 0.75f, true);
            discountTitle.CrossFadeAlpha(titleAlpha, 0.75f, true);

            // Every 5 s the two alphas swap: the first fade makes time 0 and title 1, the next
            // does the reverse.
            if (titleAlpha == 0)
            {
                timeAlpha = 0;
                titleAlpha = 1;
            }
            else if (titleAlpha == 1)
            {
                timeAlpha = 1;
                titleAlpha = 0;
            }
        }
    }

    IEnumerator DiscountTimer()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // Counts down only while above 1, so the timer stops at 1 or less and never goes below
            // that.
            if (timer > 1)
            {
                timer -= 1f;
                ChangeDiscountTimer(discountTime);
            }
        }
    }
}
