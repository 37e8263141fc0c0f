/*
 * Tests the multiplayer scene against the in-process server: profiles registered per device, open
 * tables kept in PlayerPrefs, ranked matchmaking with a second SignalR client, friend requests and
 * the account calls of ServiceManagerMulti. Players are switched by changing the device id and
 * reloading the scene, since the lists are read when the scene loads.
 */
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>The multiplayer profile, open tables, the ranked match, friends and the account calls.</summary>
public class MultiplayerTests : GameTest
{
    /// <summary>
    /// Registers a profile on a cleared device: it boots, opens Multiplayer and calls
    /// RegisterProfile with name and icon through the console.
    /// </summary>
    void Register(string device, string name, int icon)
    {
        SystemInfo.deviceUniqueIdentifier = device;
        PlayerPrefs.DeleteAll();
        Boot();
        Do("click NextNote", "click Multiplayer", "wait 3", "click ServiceManagerMulti RegisterProfile " + name + " " + icon, "wait 1");
    }

    void Enter(string device)
    {
        SystemInfo.deviceUniqueIdentifier = device;
        Do("scene MultiPlayer_Scene", "wait 4");
    }

    /// <summary>
    /// Texts under Rows in order, skipping the first one found.
    /// </summary>
    static string[] Names(string list) => Find(list + "/Rows").GetComponentsInChildren<UnityEngine.UI.Text>().Skip(1).Select(t => t.text).ToArray();

    [Fact]
    public void TheProfileConnectsAndTheSavedOpenTablesArePlayed()
    {
        Register("device-2", "علی", 2);
        Register("device-1", "سارا", 1);
        string match = server.NewGameFor("device-1", "device-2");
        // OpenTables holds entries that each end in $; here it holds one match from NewGameFor.
        PlayerPrefs.SetString("OpenTables", match + "$");
        // Logs are turned on so the Connected line can be found.
        Debug.quiet = false;
        Enter("device-1");
        Assert.True(Printed("[log] Connected"));
        Do("click ShowOpenTables");
        Assert.Equal(new[] { "علی" }, Names("OpenTables"));
        Do("click TableRow(Clone)", "wait 1", "drag P1 P2", "drag P3 P2");
        // A saved open table is a multiplayer level, not an online one, and the two drags solve
        // it.
        Assert.True(WordController.refrence.isMultiLevel);
        Assert.False(WordController.refrence.isOnlineLevel);
        Assert.True(WordController.refrence.solved);
    }

    [Fact]
    public void ARankedMatchWaitsForASecondPlayerThenBothAreReady()
    {
        Register("device-2", "علی", 2);
        Register("device-1", "سارا", 1);
        Enter("device-1");
        Do("click RankedMatch", "wait 1");
        Assert.NotNull(Find("Waiting"));
        Assert.Null(Find("MatchReady"));

        string other = null;
        // A second client connects with device-2's token and asks for a game, which pairs it with
        // the waiting player.
        var second = new HubConnectionBuilder().WithUrl(server.Url + "/signalr", o => o.Headers["Token"] = (string)server.Profiles["device-2"]["Token"]).Build();
        second.On<string, string>("GameResp", (_, game) => other = game);
        second.StartAsync().Wait();
        second.InvokeAsync("Send", "req,game,-").Wait();
        // Polls up to 50 times, sleeping 20 ms and advancing game time by 0.1 s each time, until
        // both sides have their match.
        for (int i = 0; i < 50 && (other == null || Find("MatchReady") == null); i++) { Thread.Sleep(20); Do("wait 0.1"); }
        second.DisposeAsync().AsTask().Wait();

        Assert.Null(Find("Waiting"));
        Assert.Equal(Fa.faConvert("سارا"), Text("MatchReady/Player/Name"));
        Assert.Equal(Fa.faConvert("علی"), Text("MatchReady/Opponent/Name"));
        Assert.Equal("علی", (string)JObject.Parse(other)["Game"]["Gamer2"]["UserName"]);
        // The match JSON the second client received is saved as the open table, ending in $.
        Assert.Equal(other + "$", PlayerPrefs.GetString("OpenTables"));
        Do("click CloseReady", "click ShowOpenTables");
        Assert.Equal(new[] { "علی" }, Names("OpenTables"));
    }

    [Fact]
    public void AFriendRequestIsListedForBothAndAcceptedIntoTheFriendLists()
    {
        Register("device-1", "سارا", 1);
        Register("device-2", "علی", 2);
        Enter("device-2");
        Do("click AddFriend", "type FriendName سارا", "click SendRequest", "wait 1");
        Enter("device-2");
        Do("click ShowSentRequestsList");
        Assert.Equal(new[] { "سارا" }, Names("SentRequestsList"));
        Do("click ShowFriendRequestsList");
        Assert.Empty(Names("FriendRequestsList"));

        Enter("device-1");
        Do("click ShowFriendRequestsList");
        Assert.Equal(new[] { "علی" }, Names("FriendRequestsList"));
        // The accepted friend shows only after the scene is reloaded.
        Do("click Accept", "wait 1", "click ShowFriendsList");
        Assert.Empty(Names("FriendsList"));
        Enter("device-1");
        Do("click ShowFriendsList");
        Assert.Equal(new[] { "علی" }, Names("FriendsList"));
        Enter("device-2");
        Do("click ShowFriendsList");
        Assert.Equal(new[] { "سارا" }, Names("FriendsList"));
        Do("click ShowSentRequestsList");
        Assert.Empty(Names("SentRequestsList"));
    }

    [Fact]
    public void TheAccountCallsBackUpRecoverAndReadTheProfile()
    {
        Register("device-1", "سارا", 1);
        Enter("device-1");
        Debug.quiet = false;
        Do("click ServiceManagerMulti _CreateBackUP sara@home.example", "wait 1");
        // The code comes from the main menu recovery flow; a wrong code logs -3 and the right one
        // returns the saved data with the name.
        Assert.True(Printed("Create Backup : {\"Email\":\"sara@home.example\",\"Saved\":true}"));
        Do("scene Main_Menu", "wait 1", "click Account", "click Recover", "type Email sara@home.example", "click SendEmail", "wait 1");
        string code = server.Codes["sara@home.example"];
        Enter("device-1");
        Do("click ServiceManagerMulti _RecoverGameData 000000", "wait 1");
        Assert.True(Printed("[log] Recover Game Data : -3"));
        Do("click ServiceManagerMulti _RecoverGameData " + code, "wait 1");
        Assert.Contains(Player.Lines, l => l.StartsWith("[log] Recover Game Data : {\"Data\":") && l.Contains("\"UserName\":\"سارا\""));
        Do("click ServiceManagerMulti GetProfile unknown-device", "wait 1");
        // An unknown device's profile logs error code 0.
        Assert.True(Printed("Error Code : 0"));
    }
}
