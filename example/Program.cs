using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: the game's server stand-in on loopback (unless SERVER_URL names one already running),
/// the scenes, then the console player on standard input.
/// Settings: SERVER_PORT (5050), SERVER_URL, GAME_DATA (the server's data file), DEVICE_ID,
/// PREFS_FILE (this device's PlayerPrefs).
/// </summary>
public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        string url = Environment.GetEnvironmentVariable("SERVER_URL");
        if (string.IsNullOrEmpty(url))
        {
            var server = GameServer.Server.Start(int.Parse(Environment.GetEnvironmentVariable("SERVER_PORT") ?? "5050"), Environment.GetEnvironmentVariable("GAME_DATA") ?? Scenes.DefaultData);
            server.Log = line => Player.Print(line);
            url = server.Url;
        }
        Player.Print("device " + SystemInfo.deviceUniqueIdentifier + ", server " + url);
        Scenes.Register(url);
        Player.Boot();
        Player.Run(1);
        ConsolePlayer.Run(Console.In);
    }
}
