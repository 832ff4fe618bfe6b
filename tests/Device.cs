using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using DataStructures;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A device that runs the start as a player does: a child process with fresh device and database
/// folders, the player's commands on its standard input.
/// </summary>
public sealed class Device
{
    public readonly string Folder = NewFolder(), Database = NewFolder();
    public string Account, Ads;
    Process process;

    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "card-battle-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public Device(string account = null) { Account = account; }

    /// <summary>Starts the game, plays the commands, ends the input and returns all it printed.</summary>
    public string Run(params string[] commands)
    {
        Start();
        string output = Send(commands);
        return output + Stop();
    }

    public void Start()
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        info.Environment["GAME_DATA_DIR"] = Folder;
        info.Environment["FIREBASE_DATA_DIR"] = Database;
        info.Environment["PLAY_GAMES_ACCOUNT"] = Account ?? "";
        info.Environment["ADS_RESULT"] = Ads ?? "";
        process = Process.Start(info);
    }

    /// <summary>Plays the commands and returns what they printed.</summary>
    public string Send(params string[] commands)
    {
        foreach (string command in commands.Append("wait 0")) process.StandardInput.WriteLine(command);
        StringBuilder output = new StringBuilder();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && line != "> wait 0") output.AppendLine(line);
        return output.ToString();
    }

    public string Stop()
    {
        process.StandardInput.Close();
        string rest = process.StandardOutput.ReadToEnd();
        Xunit.Assert.True(process.WaitForExit(60000));
        return rest;
    }

    /// <summary>Writes the save file as a returning player has it.</summary>
    public void Save(PlayerStats stats)
    {
        File.WriteAllText(Path.Combine(Folder, "playerStats.dat"), JsonUtility.ToJson(stats));
    }

    /// <summary>Sets the flags of a device that has run the game, and synced it when signed in.</summary>
    public void Flags(bool synced)
    {
        File.WriteAllText(Path.Combine(Folder, "PlayerPrefs.json"), synced ? "{\"initialized\":1,\"databaseInitialized\":1}" : "{\"initialized\":1}");
    }

    public static PlayerStats Stats(int level = 1, int gold = 0, int emeralds = 0, int damageLevel = 1, int healthLevel = 1, int t = 100)
    {
        return new PlayerStats { level = level, damageLevel = damageLevel, healthLevel = healthLevel, t = t, playerEconomy = new PlayerEconomy { gold = gold, emeralds = emeralds } };
    }

    public JsonNode SaveFile { get { return JsonNode.Parse(File.ReadAllText(Path.Combine(Folder, "playerStats.dat"))); } }
    public JsonNode Prefs { get { return JsonNode.Parse(File.ReadAllText(Path.Combine(Folder, "PlayerPrefs.json"))); } }
    public JsonNode Tree { get { return JsonNode.Parse(File.ReadAllText(Path.Combine(Database, "database.json"))); } }

    public void WriteTree(string json) { File.WriteAllText(Path.Combine(Database, "database.json"), json); }

    /// <summary>Opens a battle at the level and waits for the opening deal.</summary>
    public string Battle(string level = "Level 1")
    {
        Start();
        return Send("wait 0.5", "click " + level, "wait 2", "show");
    }

    /// <summary>The taps that repeat the sequence that Simon showed, read from the elements' sounds.</summary>
    public static string[] Taps(string output)
    {
        return Regex.Matches(output, @"Sound: element_(\w+)").Select(m => "tap Element" + m.Groups[1].Value).ToArray();
    }

    /// <summary>The first card in hand that deals plain damage.</summary>
    public static string NormalCard(string show)
    {
        return Regex.Matches(show, @"CardName: (\w+)").Select(m => m.Groups[1].Value).First(name => name != "Heal" && name != "Leech");
    }

    public static string Line(string output, string pattern)
    {
        return Regex.Match(output, pattern).Groups[1].Value;
    }
}
