/*
 * Tests the total, weekly and monthly leader boards after the player registers and solves one
 * size-2 table worth 2 points.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The total, weekly and monthly boards.</summary>
public class LeaderBoardTests : GameTest
{
    void Board()
    {
        PlayerPrefs.SetInt("NL", 101);
        Boot();
        Do("click NextNote", "click Online", "wait 1", "type UserName مریم", "click RegUser", "wait 3");
        Do("click Table2", "wait 2", "drag P1 P2", "drag P3 P2", "wait 4", "click Back", "wait 1");
    }

    /// <summary>
    /// Each row reads rank, name and score, with a star where the shadow marks the player's own
    /// row.
    /// </summary>
    static string[] Rows() => Find("LeaderBoardPanel/Rows").GetComponentsInChildren<UserInLeaderBoard>()
        .Select(r => r.userRank.text + " " + r.userName.text + " " + r.userScore.text + (r.shadow.activeSelf ? " *" : "")).ToArray();

    [Fact]
    public void TheBoardsRankThePlayersAndMarkTheOwnRow()
    {
        Board();
        Do("click LeaderBoard", "wait 2");
        Assert.Equal(new[] { "1 " + Fa.faConvert("علی") + " 60", "2 " + Fa.faConvert("سارا") + " 42", "3 " + Fa.faConvert("مریم") + " 2 *" }, Rows());
        // The scroll view is hidden while the board is open and shown again after it closes.
        Assert.Null(Find("Scroll_View"));
        Do("click Weekly", "wait 1");
        Assert.Equal(new[] { "1 " + Fa.faConvert("سارا") + " 30", "2 " + Fa.faConvert("مریم") + " 2 *" }, Rows());
        Do("click Monthly", "wait 1");
        Assert.Equal(new[] { "1 " + Fa.faConvert("سارا") + " 42", "2 " + Fa.faConvert("مریم") + " 2 *" }, Rows());
        Do("click CloseBoard", "wait 1");
        Assert.Null(Find("LeaderBoardPanel"));
        Assert.NotNull(Find("Scroll_View"));
    }

    [Fact]
    public void ADeviceTheServerDoesNotKnowSeesNoBoard()
    {
        Board();
        // An unknown device id gets no board panel at all.
        PlayerPrefs.SetString("DevID", "stranger");
        Do("click LeaderBoard", "wait 2");
        Assert.Null(Find("LeaderBoardPanel"));
    }
}
