using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new device and a fresh server stand-in (in-process, on loopback) for each test; the game is
/// driven through the console player's commands, as a player would.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly GameServer.Server server;

    protected GameTest()
    {
        Debug.quiet = true;
        Player.Output = TextWriter.Null;
        Player.Lines.Clear();
        PlayerPrefs.File = null;
        PlayerPrefs.DeleteAll();
        SystemInfo.deviceUniqueIdentifier = "device-1";
        TaplighInterface.Instance.Reset();
        server = GameServer.Server.Start(0, Scenes.DefaultData);
        server.Log = Player.Print;
        Scenes.Register(server.Url);
    }

    public void Dispose()
    {
        Player.Reset();
        server.Stop();
    }

    /// <summary>Start the game at Main_Menu and let the start-up calls finish.</summary>
    protected void Boot(float seconds = 1)
    {
        Player.Boot();
        Player.Run(seconds);
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) ConsolePlayer.Execute(line);
    }

    protected static GameObject Find(string path) => Player.Find(path);
    protected static string Text(string path) => Find(path)?.GetComponent<Text>()?.text ?? Find(path)?.GetComponent<TextMesh>()?.text;
    protected static int Coins => PlayerPrefs.GetInt("Co", 480);
    protected static bool Printed(string part) => Player.Lines.Any(l => l.Contains(part));
    protected static JObject Json(string json) => JObject.Parse(json);
}
