// Stand-in for the Tapligh ad service: no ads are shown. Initialising completes at once; LoadAd
// answers ready with a fresh token on a later frame; ShowAd of a loaded ad reports a full view.
using System;
using System.Collections.Generic;
using Tapligh;

namespace Tapligh
{
    public enum AdResult { BAD_TOKEN_USED, INTERNAL_ERROR, NO_AD_READY, NO_INTERNET_ACSSES, AD_VIEWED_COMPLETELY, AD_CLICKED, AD_IMAGE_CLOSED, AD_VIDEO_CLOSED_AFTER_FULL_VIEW, AD_VIDEO_CLOSED_ON_VIEW }
    public enum LoadErrorStatus { NO_INTERNET_ACCSSES, BAD_TOKEN_USED, AD_UNIT_DISABLED, AD_UNIT_NOT_FOUND, INTERNAL_ERROR, NO_AD_READY, AD_UNIT_NOT_READY }
    public enum TokenResult { INTERNAL_ERROR, NOT_USED, SUCCESS, TOKEN_EXPIRED, TOKEN_NOT_FOUND }
}

public class TaplighInterface
{
    public static TaplighInterface Instance { get; } = new TaplighInterface();

    public Action<AdResult, string> OnAdListener;
    public Action<string> OnRewardReadyListener;
    public Action<string, string> OnLoadReadyListener;
    public Action<string, LoadErrorStatus> OnLoadErrorListener;
    public Action<TokenResult> OnTokenVerifyFinishedListener;

    bool initialized;
    string loadedToken;
    readonly HashSet<string> issued = new HashSet<string>();

    public void SetTestEnable(bool enable) { }
    public void InitializeTapligh(string key) => initialized = true;
    public bool IsInitializeDone() => initialized;

    public void LoadAd(string unit)
    {
        var token = Guid.NewGuid().ToString("N");
        UnityEngine.Player.Post(() =>
        {
            loadedToken = token;
            issued.Add(token);
            OnLoadReadyListener?.Invoke(unit, token);
        });
    }

    public void ShowAd(string unit)
    {
        if (loadedToken == null) { OnAdListener?.Invoke(AdResult.NO_AD_READY, ""); return; }
        var token = loadedToken;
        loadedToken = null;
        UnityEngine.Player.Print("[ads] a video ad was shown to the end");
        OnAdListener?.Invoke(AdResult.AD_VIDEO_CLOSED_AFTER_FULL_VIEW, token);
    }

    public void VerifyToken(string token) => OnTokenVerifyFinishedListener?.Invoke(issued.Contains(token) ? TokenResult.SUCCESS : TokenResult.TOKEN_NOT_FOUND);

    /// <summary>A new game on this process: no ad loaded, nothing initialised.</summary>
    public void Reset() { initialized = false; loadedToken = null; }
}
