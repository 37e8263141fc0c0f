/*
 * Runs the rewarded video for an online level. OnlineFreeCoinOffer fills fcos and levelNumber
 * through the static refrence, and ViewAdvertisement then shows the ad. AdvertisementReward,
 * NoRewardDialog and ErrorDialog each close the preload and set advPlayed, which ShowPreLoadLevel
 * consumes to replay the preload animation once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlineAvd : MonoBehaviour
{
    public static OnlineAvd refrence;
    public string fcos;
    public int levelNumber;
    public GameObject preLoadLevel;
    public GameObject advButton;
    public GameObject blackBox;
    public GameObject dialogBox;
    public GameObject nextButton;
    public TextMesh Dialog;
    bool advPlayed;

    void Start()
    {
        refrence = this;
    }

    public void ViewAdvertisement()
    {
        // If TaplighInterface reports that initialization is not done, the error dialog is shown
        // instead of the loading screen.
        if (TaplighInterface.Instance.IsInitializeDone())
        {
            ServicesManager.refrence.loadingScreen.SetActive(true);

            GameAttribute.refrence.GetComponent<TaplighADV>().ShowAd();
        }
        else
        {
            ErrorDialog();
        }
    }

    public void AdvertisementReward()
    {
        advPlayed = true;
        advButton.SetActive(false);
        preLoadLevel.SetActive(false);
        // Appends this level to the comma-terminated list that OnlineFreeCoinOffer checks, so the
        // reward is offered once per level. With fcos "3," and level 5, OFCOS becomes "3,5,".
        PlayerPrefs.SetString("OFCOS", fcos + levelNumber + ",");
        PlayerPrefs.Save();

        StartCoroutine(FreeCoinAnimation("60"));
    }

    public void NoRewardDialog()
    {
        advPlayed = true;
        preLoadLevel.SetActive(false);
        ServicesManager.refrence.loadingScreen.SetActive(false);
        blackBox.SetActive(true);
        dialogBox.SetActive(true);
        nextButton.SetActive(true);
        Dialog.text = Fa.faConvert("جهت دریافت سکه رایگان \nویدیو را تا پایان مشاهده بفرمایید");
    }

    public void ErrorDialog()
    {
        advPlayed = true;
        preLoadLevel.SetActive(false);
        ServicesManager.refrence.loadingScreen.SetActive(false);
        blackBox.SetActive(true);
        dialogBox.SetActive(true);
        nextButton.SetActive(true);
        Dialog.text = Fa.faConvert("مشکلی در ارتباط با سرور\n پیش آمده لطفاً چند دقیقه دیگر\n امتحان بفرمایید");
    }

    public IEnumerator FreeCoinAnimation(string freeCoin)
    {
        ServicesManager.refrence.loadingScreen.SetActive(false);
        yield return null;
        blackBox.SetActive(true);
        dialogBox.SetActive(true);
        nextButton.SetActive(true);
        // string.Format runs after Fa.faConvert, so the {0} placeholder must come through that
        // call intact.
        Dialog.text = string.Format(Fa.faConvert("سپاس \nاکنون {0} سکه به سکه های شما \nاضافه شد. \n\n\n"), freeCoin);
        GameAttribute.refrence.IncreaseCoins(freeCoin);
    }
    public void HideAdvButton()
    {
        advButton.SetActive(false);
    }
    public void ShowPreLoadLevel()
    {
        if (advPlayed == true)
        {
            preLoadLevel.SetActive(true);
            preLoadLevel.GetComponent<Animator>().SetBool("Clicked", true);
            advPlayed = false;
        }
    }
}
