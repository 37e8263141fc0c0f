/*
 * Runs a rewarded-ad cycle on the Tapligh SDK. Start sets test mode and the listeners, initializes
 * with the key, and starts a coroutine that polls until initialization is done and then requests
 * the first ad. After ShowAd, OnAdResult sorts the outcome into finished, not finished or error.
 * Each of those goes to a DBLoad on rewardComponent or, when none is set, to OnlineAvd.refrence,
 * and then calls LoadAd so a new ad is requested. verifiedToken holds the latest status text
 * written by every listener, and _token keeps the token from the last successful load for
 * VerifyToken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Tapligh;

public class TaplighADV : MonoBehaviour
{

    /// <summary>
    /// Overwritten by every listener. OnAdReady stores the new token only while this is non-null.
    /// </summary>
    public string verifiedToken;

    /// <summary>
    /// Optional. When set, it must carry a DBLoad component, because the reward, no-reward and
    /// error paths call it through GetComponent&lt;DBLoad&gt;(). When it is null, those paths use
    /// OnlineAvd.refrence instead.
    /// </summary>
    public GameObject rewardComponent;

    #region Variables  
 
    /// <summary>
    /// Passed to SetTestEnable before InitializeTapligh in Start.
    /// </summary>
    [SerializeField]
    private bool testMode;
    private string taplighKey = "YOUR_TAPLIGH_KEY";
    private string UNIT_CODE = "YOUR_TAPLIGH_UNIT_CODE";
    /// <summary>
    /// Written by OnAdReady and read by VerifyToken. It stays string.Empty until a load succeeds.
    /// </summary>
    private string _token = string.Empty;
    #endregion

    #region Unity Events
    void Start()
    {
        TaplighInterface.Instance.SetTestEnable(testMode);
        // The listeners are assigned with =, not +=, so any later assignment elsewhere replaces
        // these callbacks.
        TaplighInterface.Instance.OnAdListener = OnAdResult;
        TaplighInterface.Instance.OnRewardReadyListener = OnRewardReady;
        TaplighInterface.Instance.InitializeTapligh(taplighKey);
        StartCoroutine(CheckForInitialize());
        
    }
    #endregion
    #region Private Methods

    /// <summary>
    /// Checks every 0.5 seconds, so LoadAd runs within about half a second of initialization
    /// finishing. If initialization never finishes, the loop keeps polling for as long as the
    /// coroutine runs.
    /// </summary>
    private IEnumerator CheckForInitialize()
    {
        Debug.Log("Waiting For Tapligh Initialize");
        while (!TaplighInterface.Instance.IsInitializeDone())
        {
            yield return new WaitForSeconds(0.5f);
            Debug.Log("......................................  Waiting For Tapligh Initialize .....................................");
        }
        Debug.Log("Tapligh Initilized");
        LoadAd();
    }

    #endregion

    #region Publick Methods

    /// <summary>
    /// Reassigns the load listeners on every call before requesting the unit. This runs after
    /// initialization and again after every finished, unfinished or failed ad, so the next ad is
    /// always being prepared.
    /// </summary>
    public void LoadAd()
    {
        TaplighInterface.Instance.OnLoadReadyListener = OnAdReady;
        TaplighInterface.Instance.OnLoadErrorListener = OnLoadError;
        TaplighInterface.Instance.LoadAd(UNIT_CODE);
    }
    public void ShowAd()
    {
        TaplighInterface.Instance.ShowAd(UNIT_CODE);
    }

    /// <summary>
    /// Sends whatever _token holds; before any successful load, that is still string.Empty.
    /// </summary>
    public void VerifyToken()
    {
        TaplighInterface.Instance.OnTokenVerifyFinishedListener = OnVerifyListener;
        TaplighInterface.Instance.VerifyToken(_token);
    }
    #endregion

    #region Event Listeners

    /// <summary>
    /// AD_VIEWED_COMPLETELY only changes the message: it gives no reward and does not reload. A
    /// full video is rewarded through AD_VIDEO_CLOSED_AFTER_FULL_VIEW, and clicking or closing an
    /// image ad also counts as finished. A result not listed falls to default, which leaves the
    /// bare prefix and takes no action.
    /// </summary>
    void OnAdResult(AdResult result, string token)
    {
        string message = "Ad Result : ";
        switch (result)
        {
            case AdResult.BAD_TOKEN_USED:
                message += "Bad Token Used";
                AdvertisementError();
                break;
            case AdResult.INTERNAL_ERROR:
                message += "Internal Error";
                AdvertisementError();
                break;
            case AdResult.NO_AD_READY:
                message += "No Ad Ready";
                AdvertisementError();
                break;
            case AdResult.NO_INTERNET_ACSSES:
                message += "No Internet Access";
                AdvertisementError();
                break;
            case AdResult.AD_VIEWED_COMPLETELY:
                message += "Ad View Completelty";
                break;
            case AdResult.AD_CLICKED:
                message += "Ad Clicked";
                AdvertisementFinished();
                break;
            case AdResult.AD_IMAGE_CLOSED:
                message += "Ad Image Closed";
                AdvertisementFinished();
                break;
            case AdResult.AD_VIDEO_CLOSED_AFTER_FULL_VIEW:
                message += "Ad Closed After Full View";
                AdvertisementFinished();
                break;
            case AdResult.AD_VIDEO_CLOSED_ON_VIEW:
                message += "Ad Video Closed On View";
                AdvertisementNotFinished();
                break;
            default:
                break;
        }
        Debug.Log(message);
        verifiedToken = message;
    }
    /// <summary>
    /// Grants the reward through rewardComponent's DBLoad if one is assigned, otherwise through
    /// OnlineAvd.refrence, then requests the next ad.
    /// </summary>
    void AdvertisementFinished()
    {
       
        if (rewardComponent != null)
        {
            rewardComponent.GetComponent<DBLoad>().AdvertisementReward();
        }
        else
        {
            OnlineAvd.refrence.AdvertisementReward();
        }

        LoadAd();

    }


    /// <summary>
    /// Uses the same routing as AdvertisementFinished but shows the no-reward dialog. It is reached
    /// when a video is closed before it ends.
    /// </summary>
    void AdvertisementNotFinished()
    {
     
        if (rewardComponent != null)
        {
            rewardComponent.GetComponent<DBLoad>().NoRewardDialog();
        }
        else
        {
            OnlineAvd.refrence.NoRewardDialog();
        }

        LoadAd();
    }
    /// <summary>
    /// Shows the error dialog for a bad token, an internal error, no ad ready or no internet, and
    /// still asks for a new ad afterwards.
    /// </summary>
    void AdvertisementError()
    {
        if (rewardComponent != null)
        {
            rewardComponent.GetComponent<DBLoad>().ErrorDialog();
        }

        else
        {
            OnlineAvd.refrence.ErrorDialog();
        }


        LoadAd();


    }
    /// <summary>
    /// Only records the reward text for display; no reward is granted here.
    /// </summary>
    void OnRewardReady(string reward)
    {
        Debug.Log("Your Reward is : (" + reward + ")");
        verifiedToken = "Reward : " + reward;

    }

    void OnAdReady(string unit, string token)
    {
        Debug.Log("LOAD SUCCESSFULL. THE TOKEN IS : " + token);
        Debug.Log("LOAD SUCCESSFULL. THE UNIT IS : " + unit);

        // When verifiedToken is null, the new token is dropped, and VerifyToken keeps sending the
        // previous _token.
        if (verifiedToken != null)
        {
            _token = token;
            verifiedToken = "Token : " + token;
        }
    }

    /// <summary>
    /// Only logs and records the reason. It does not retry, so no new ad is requested until
    /// something calls LoadAd again.
    /// </summary>
    void OnLoadError(string unit, LoadErrorStatus error)
    {
        string message = "On Load Error : ";
        switch (error)
        {
            case LoadErrorStatus.NO_INTERNET_ACCSSES:
                message += "No Internet Access";
                break;
            case LoadErrorStatus.BAD_TOKEN_USED:
                message += "Bad Token Used";
                break;
            case LoadErrorStatus.AD_UNIT_DISABLED:
                message += "Ad Unit Disabled";
                break;
            case LoadErrorStatus.AD_UNIT_NOT_FOUND:
                message += "Ad Unit Not Found";
                break;
            case LoadErrorStatus.INTERNAL_ERROR:
                message += "Internal Error";
                break;
            case LoadErrorStatus.NO_AD_READY:
                message += "No Ad Ready";
                break;
            case LoadErrorStatus.AD_UNIT_NOT_READY:
                message += "Ad Unit Not Ready";
                break;
            default:
                break;
        }
        Debug.Log("ON LOAD ERROR : THE UNIT IS : " + unit);
        Debug.Log(message);
        verifiedToken = message;

    }

    /// <summary>
    /// Builds the status from a fixed prefix plus a label for the result; a result not listed
    /// leaves only the prefix.
    /// </summary>
    void OnVerifyListener(TokenResult tokenResult)
    {
        verifiedToken = "Token Verify : ";
        switch (tokenResult)
        {
            case TokenResult.INTERNAL_ERROR:
                verifiedToken += "ENTERNAL ERRROR";
                break;
            case TokenResult.NOT_USED:
                verifiedToken += "NOT USED";
                break;
            case TokenResult.SUCCESS:
                verifiedToken += "SUCCESS";
                break;
            case TokenResult.TOKEN_EXPIRED:
                verifiedToken += "TOKEN EXPIRED";
                break;
            case TokenResult.TOKEN_NOT_FOUND:
                verifiedToken += "TOKEN NOT FOUND";
                break;
            default:
                break;
        }
    }
    #endregion
}
