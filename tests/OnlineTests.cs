/*
 * Tests the six daily tables of the online mode: scores by table size sent to the server, the
 * once-a-day gift for solving all six, the per-table ad reward and the error screen that retries
 * or leaves.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The six daily tables and the network error screen.</summary>
public class OnlineTests : GameTest
{
    /// <summary>
    /// Drag paths that solve each table, indexed by size minus 2 for sizes 2 to 7.
    /// </summary>
    static readonly (int size, string[] drags)[] solutions =
    {
        (2, new[] { "P1 P2", "P3 P2" }), (3, new[] { "P1 P2 P3", "P1 P3 P4" }), (4, new[] { "P1 P2 P3 P4", "P4 P3 P5" }),
        (5, new[] { "P1 P2 P3 P4", "P2 P3 P4" }), (6, new[] { "P1 P2 P3", "P4 P5 P2 P3" }), (7, new[] { "P1 P2 P3", "P1 P4 P5" }),
    };

    void Online()
    {
        PlayerPrefs.SetInt("NL", 101);
        Boot();
        Do("click NextNote", "click Online", "wait 1", "type UserName مریم", "click RegUser", "wait 3");
    }

    void Solve(int size)
    {
        Do("click Table" + size, "wait 2");
        Do(solutions[size - 2].drags.Select(d => "drag " + d).ToArray());
        Do("wait 4", "click Back", "wait 1");
    }

    /// <summary>
    /// Total points the server holds for device-1, summed over its score entries.
    /// </summary>
    static int ServerScore(GameServer.Server server) => server.Users["device-1"]["Scores"].Sum(s => (int)s["Points"]);

    [Fact]
    public void SolvedTablesAddTheirScoreBySizeAndSendIt()
    {
        // Copies the second table as a grid-2 table and puts it first in the server's list.
        var other = (JObject)server.Data["tables"][1].DeepClone();
        other["Grid"] = 2;
        ((JArray)server.Data["tables"]).Insert(0, other);
        Online();
        Assert.Equal(Fa.faConvert("مریم"), Text("Profile/Name"));
        Assert.Equal("0", Text("Rank/Score"));
        Solve(2);
        // Size 2 gives 2 and size 3 gives 4, so rank, saved score and server all show 6.
        Assert.Equal("+2", Text("OlineScoreAndGift/Points"));
        Solve(3);
        Assert.Equal("+4", Text("OlineScoreAndGift/Points"));
        Assert.Equal("6", Text("Rank/Score"));
        Assert.Equal("6", PlayerPrefs.GetString("Score"));
        Assert.Equal(6, ServerScore(server));
        Assert.Equal(server.Day.Split(',')[0], (string)server.Users["device-1"]["Scores"][0]["Day"]);
        Assert.Equal("", PlayerPrefs.GetString("TSOL"));
        Do("click ServicesManager GetGrid", "wait 1");
        // SOL lists solved sizes as digits; solved Table2 is disabled while unsolved Table4 stays
        // enabled.
        Assert.Equal("23", PlayerPrefs.GetString("SOL"));
        Assert.False(Find("Table2").GetComponent<Button>().enabled);
        Assert.True(Find("Table4").GetComponent<Button>().enabled);
    }

    [Fact]
    public void AllSixTablesGiveTheGiftOnceADayAndANewDayOpensThemAgain()
    {
        Online();
        foreach (var (size, _) in solutions) Solve(size);
        Do("wait 4");
        // All six tables add the 300 gift once: 830, with COG set to No and SOL to 234567.
        Assert.Equal(530 + 300, Coins);
        Assert.NotNull(Find("AllSolved"));
        Do("click CloseAllSolved", "click LeaderBoard", "wait 1");
        Assert.NotNull(Find("LeaderBoardPanel"));
        Assert.Equal("No", PlayerPrefs.GetString("COG"));
        Assert.Equal("234567", PlayerPrefs.GetString("SOL"));

        Do("scene Online_Scene", "wait 3");
        Assert.False(Find("Table7").GetComponent<Button>().enabled);
        // A reload on the same day keeps Table7 closed. On the next day, after one load without
        // tables and one with them, SOL is cleared, COG is Yes and Table7 opens, with no extra
        // coins.
        server.Day = (System.DateTime.Now.DayOfYear + 1) + ",1";
        var tables = server.Data["tables"];
        server.Data.Remove("tables");
        Do("scene Online_Scene", "wait 3");
        server.Data["tables"] = tables;
        Do("scene Online_Scene", "wait 3");
        Assert.NotEmpty(PlayerPrefs.GetString("OnlL"));
        Assert.Equal("", PlayerPrefs.GetString("SOL"));
        Assert.Equal("Yes", PlayerPrefs.GetString("COG"));
        Assert.True(Find("Table7").GetComponent<Button>().enabled);
        Assert.Equal(830, Coins);
    }

    [Fact]
    public void TheOnlineAdGivesSixtyCoinsOncePerTable()
    {
        Online();
        Do("click Table3", "wait 1", "click AdButton", "wait 1");
        // The ad pays 60 once per table: 590, and OFCOS records size 3 followed by a comma.
        Assert.Equal(590, Coins);
        Assert.Equal("3,", PlayerPrefs.GetString("OFCOS"));
        Do("click AdDialog/Next", "click Back", "click Table4", "wait 1");
        Assert.NotNull(Find("AdButton"));
        Do("click Back", "click Table3", "wait 1");
        Assert.Null(Find("AdButton"));
    }

    [Fact]
    public void TheErrorScreenRepeatsTheFailedCallOrGoesBackToTheMenu()
    {
        PlayerPrefs.SetInt("NL", 101);
        PlayerPrefs.SetString("UserName", "مریم");
        Boot();
        int port = new System.Uri(server.Url).Port;
        // Stopping the server makes the Online call fail, so the error screen appears over the
        // main menu.
        server.Stop();
        Do("click NextNote", "click Online", "wait 1");
        Assert.NotNull(Find("ErrorScreen"));
        Assert.Equal("Main_Menu", SceneManager.GetActiveScene().name);

        // A new server on the same port serves the same URL, so TryAgain repeats the call and
        // registers device-1 there.
        var again = GameServer.Server.Start(port, Scenes.DefaultData);
        try
        {
            Do("click TryAgain", "wait 2");
            Assert.Equal("Online_Scene", SceneManager.GetActiveScene().name);
            Assert.True(again.Users.ContainsKey("device-1"));
        }
        finally { again.Stop(); }
        // With that server stopped too, LeaderBoard fails and DontTry returns to the main menu.
        Do("click LeaderBoard", "wait 1");
        Assert.NotNull(Find("ErrorScreen"));
        Do("click DontTry", "wait 1");
        Assert.Equal("Main_Menu", SceneManager.GetActiveScene().name);
    }
}
