/*
 * Starts the online screen by running three ServicesManager requests in order: grid by date, score
 * upload from TSOL, then profile. It polls responseIsDone each frame between them. Afterward it
 * fills the profile and rank labels from PlayerPrefs and sets guiInitated, while the Show and
 * DoNotShow methods just toggle the four panels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class OnlineGUI : MonoBehaviour 
{
    public GameObject profile;
    public GameObject rank;
    public GameObject leaderBoard;
    public GameObject levelSprites;
    public bool guiInitated = false;

	void Start () 
    {
        StartCoroutine("InitiateOnline");
	}

    IEnumerator InitiateOnline()
    {
        ServicesManager.refrence.GetGridByDate(string.Empty);
        // This wait holds only if each call leaves responseIsDone false until its reply arrives;
        // otherwise the next request starts at once.
        while (!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }
        string solvedTables = PlayerPrefs.GetString("TSOL", "");
        char[] solvedNumbers = solvedTables.ToCharArray();
        string[] solvedLevel = new string[solvedNumbers.Length];
        for (int i = 0; i < solvedNumbers.Length; i++)
        {
            solvedLevel[i] = solvedNumbers[i].ToString();
        }

        ServicesManager.refrence.SendScoreToServer(solvedLevel);
        while (!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }
        ServicesManager.refrence.GetUserProfile();
        while (!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }
        // Double quotes are stripped from the stored name before display, and Score falls back to
        // "0" when absent.
        profile.GetComponentInChildren<Text>().text = Fa.faConvert(PlayerPrefs.GetString("UserName").Replace("\"",""));
        rank.GetComponentInChildren<Text>().text = Fa.faConvert(PlayerPrefs.GetString("Score", "0"));
        guiInitated = true;
    }

    public void ShowProfile()
    {
        profile.SetActive(true);
    }
    public void DoNotShowProfile()
    {
        profile.SetActive(false);
    }
    public void ShowRank()
    {
        rank.SetActive(true);
    }
    public void DoNotShowRank()
    {
        rank.SetActive(false);
    }
    public void ShowLeaderBoard()
    {
        leaderBoard.SetActive(true);
    }
    public void DoNotShowLeaderBoard()
    {
        leaderBoard.SetActive(false);
    }
    public void ShowLevelSprites()
    {
        levelSprites.SetActive(true);
    }
    public void DoNotShowLevelSprites()
    {
        levelSprites.SetActive(false);
    }
}
