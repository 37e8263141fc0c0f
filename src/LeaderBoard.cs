/*
 * Sends the player's solved online levels to the server, then fetches the leaderboard and shows it
 * as rows in a panel. ShowLeaderBoard starts SendScoreAndGetLeaderBoard, which after the score
 * upload starts GetAndSetLeaderBoard, which parses the reply into leaders and draws the total
 * board. Both coroutines wait frame by frame on ServicesManager.refrence.responseIsDone. The
 * weekly and monthly views redraw from the same stored leaders object without a new request, and
 * each redraw first destroys the existing rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LeaderBoard : MonoBehaviour
{
    public GameObject leaderBoardPanel;
    public GameObject placeTemplate;
    public Transform leaderBoardParent;
    /// <summary>
    /// Set only after a reply other than "0" arrives; the weekly and monthly boards read it and
    /// need a prior successful fetch.
    /// </summary>
    public JSONObject leaders;
    public OnlineGUI onlineGUI;



    public void ShowLeaderBoard()
    {
        GetLeaderBoard();
    }

    /// <summary>
    /// Hides the panel, restores the level sprites hidden by ShowTotalBoard and removes the rows.
    /// </summary>
    public void DoNotShowLeaderBoard()
    {
        onlineGUI.ShowLevelSprites();
        leaderBoardPanel.SetActive(false);
        CleareLeaderBoard();
    }

    /// <summary>
    /// Rows are found by their UserInLeaderBoard component under leaderBoardParent, so children
    /// without it stay.
    /// </summary>
    private void CleareLeaderBoard()
    {
        UserInLeaderBoard[] userBoards = leaderBoardParent.transform.GetComponentsInChildren<UserInLeaderBoard>();
        if (userBoards.Length > 0)
        {
            foreach (var userBoard in userBoards)
            {
                Destroy(userBoard.gameObject);
            }
        }
    }

    public void GetLeaderBoard()
    {
        StartCoroutine("SendScoreAndGetLeaderBoard");
    }

    private IEnumerator SendScoreAndGetLeaderBoard()
    {
        //send solved levels to server and get back updated data
        string solvedTables = PlayerPrefs.GetString("TSOL", string.Empty);
        // Each character becomes one entry, e.g. "257" gives {"2", "5", "7"}.
        char[] solvedNumbers = solvedTables.ToCharArray();
        string[] solvedLevel = new string[solvedNumbers.Length];
        for (int i = 0; i < solvedNumbers.Length; i++)
        {
            solvedLevel[i] = solvedNumbers[i].ToString();
        }
        ServicesManager.refrence.SendScoreToServer(solvedLevel);

        // Checks once per frame until ServicesManager reports the response done.
        while(!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }
        StartCoroutine("GetAndSetLeaderBoard");
    }

    private IEnumerator GetAndSetLeaderBoard()
    {
        // Started on ServicesManager, so that coroutine runs on its object.
        ServicesManager.refrence.StartCoroutine("GetLeaderBoard");
        while (!ServicesManager.refrence.responseIsDone)
        {
            yield return null;
        }
        string response = ServicesManager.refrence.responseText;
        // Single quotes become double quotes before JSONObject parses it; a reply of "0" leaves
        // the panel hidden.
        response = response.Replace("'", "\"");
        if (response != "0")
        {
            leaders = new JSONObject(response);
            ShowTotalBoard();
            leaderBoardPanel.SetActive(true);
        }
    }

    public void ShowTotalBoard()
    {
        onlineGUI.DoNotShowLevelSprites();
        CleareLeaderBoard();
        // Both this value and each row's Rank go through ToString, so the highlight compares their
        // JSON text.
        string myRankT = leaders.GetField("MyRankT").ToString();
        // The callback receives the Total field, and each player in its list becomes one row
        // cloned from placeTemplate.
        leaders.GetField("Total", delegate (JSONObject players)
        {
            foreach (JSONObject player in players.list)
            {
                GameObject row = Instantiate(placeTemplate);
                row.transform.SetParent(leaderBoardParent);
                row.transform.localScale = Vector3.one;
                UserInLeaderBoard user = row.GetComponent<UserInLeaderBoard>();
                user.SetUserName(player.GetField("Name").ToString());
                string myRank = player.GetField("Rank").ToString();
                user.SetUserRank(myRank);
                if (myRank == myRankT)
                {
                    user.ShowShadowUnderUser();
                }
                user.SetUserScore(player.GetField("Score").ToString());
            }
        });
    }
    
    /// <summary>
    /// Same row building as ShowTotalBoard, using the Week list and MyRankW, without hiding the
    /// level sprites again.
    /// </summary>
    public void ShowWeeklyBoard()
    {
        CleareLeaderBoard();
        string myRankW = leaders.GetField("MyRankW").ToString();
        leaders.GetField("Week", delegate (JSONObject players)
        {
            foreach (JSONObject player in players.list)
            {
                GameObject row = Instantiate(placeTemplate);
                row.transform.SetParent(leaderBoardParent);
                row.transform.localScale = Vector3.one;
                UserInLeaderBoard user = row.GetComponent<UserInLeaderBoard>();
                user.SetUserName(player.GetField("Name").ToString());
                string myRank = player.GetField("Rank").ToString();
                user.SetUserRank(myRank);
                if (myRank == myRankW)
                {
                    user.ShowShadowUnderUser();
                }
                user.SetUserScore(player.GetField("Score").ToString());
            }
        });
    }

    /// <summary>
    /// Same row building, using the Month list and MyRankM.
    /// </summary>
    public void ShowMonthlyBoard()
    {
        CleareLeaderBoard();
        string myRankM = leaders.GetField("MyRankM").ToString();
        leaders.GetField("Month", delegate (JSONObject players)
        {
            foreach (JSONObject player in players.list)
            {
                GameObject row = Instantiate(placeTemplate);
                row.transform.SetParent(leaderBoardParent);
                row.transform.localScale = Vector3.one;
                UserInLeaderBoard user = row.GetComponent<UserInLeaderBoard>();
                user.SetUserName(player.GetField("Name").ToString());
                string myRank = player.GetField("Rank").ToString();
                user.SetUserRank(myRank);
                if (myRank == myRankM)
                {
                    user.ShowShadowUnderUser();
                }
                user.SetUserScore(player.GetField("Score").ToString());
            }
        });
    }

}
