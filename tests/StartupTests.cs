/*
 * Boots the game on a Device prepared with or without an account, a save file, a database tree and
 * sync flags. Each test then checks which copy of the player stats wins, the printed messages, the
 * opened scene, and what lands in the save file, the prefs and the tree. The last tests check that
 * leaving the game writes the save file and that ads start only once.
 */
using System.IO;
using Xunit;

/// <summary>Start-up with and without an account, saving, ads.</summary>
public class StartupTests
{
    /// <summary>
    /// Account id, email and display name, which the sign-in message prints as Ann (g42).
    /// </summary>
    const string Account = "g42,ann@example.com,Ann";

    [Fact]
    public void StartUpWithNoAccountReadsTheSaveFileAndOpensStart()
    {
        Device device = new Device();
        device.Save(Device.Stats(level: 12, gold: 300, emeralds: 4));
        // Without an account, sign-in fails but Start still opens from the save file. The prefs
        // get defaults of 1 and player level 12, and no database file is written.
        string output = device.Run("wait 1", "show");

        Assert.Contains("Sign-in failed", output);
        Assert.Contains("Scene: Start", output);
        Assert.Contains("GoldValue: G x 300", output);
        var prefs = device.Prefs;
        Assert.Equal(1, (int)prefs["music"]);
        Assert.Equal(1, (int)prefs["sfx"]);
        Assert.Equal(1, (int)prefs["vibrate"]);
        Assert.Equal(12, (int)prefs["playerLevel"]);
        Assert.Equal(1, (int)prefs["initialized"]);
        Assert.False(File.Exists(Path.Combine(device.Database, "database.json")));
    }

    [Fact]
    public void FirstSignedInStartMakesTheDatabaseCopyTheSaveFile()
    {
        Device device = new Device(Account);
        device.WriteTree("{\"playersStats\":{\"g42\":" + UnityEngine.JsonUtility.ToJson(Device.Stats(level: 21, gold: 70, emeralds: 3, t: 500)) + "}}");
        // On the first signed-in start, the database copy (level 21, 70 gold) replaces the save
        // file, and databaseInitialized is set.
        string output = device.Run("wait 1", "show");

        Assert.Contains("User signed in successfully: Ann (g42)", output);
        Assert.Contains("Scene: Start", output);
        Assert.Contains("LevelButtonLabel: Level 21", output);
        Assert.Equal(70, (int)device.SaveFile["playerEconomy"]["gold"]);
        Assert.Equal(1, (int)device.Prefs["databaseInitialized"]);
    }

    [Fact]
    public void StoreButNoDatabaseSyncMergesBothCopies()
    {
        Device device = new Device(Account);
        device.Save(Device.Stats(level: 12, gold: 30, emeralds: 2, damageLevel: 3));
        device.WriteTree("{\"playersStats\":{\"g42\":" + UnityEngine.JsonUtility.ToJson(Device.Stats(level: 5, gold: 50, emeralds: 1, healthLevel: 4)) + "}}");
        device.Flags(synced: false);
        // With sync never done, the merge keeps the higher level 12 and each side's raised upgrade
        // level. It adds the balances: 30 + 50 gold is 80, and 2 + 1 emeralds is 3.
        string output = device.Run("wait 1", "show");

        Assert.Contains("database syncrhonization never happened", output);
        var stats = device.SaveFile;
        Assert.Equal(12, (int)stats["level"]);
        Assert.Equal(3, (int)stats["damageLevel"]);
        Assert.Equal(4, (int)stats["healthLevel"]);
        Assert.Equal(80, (int)stats["playerEconomy"]["gold"]);
        Assert.Equal(3, (int)stats["playerEconomy"]["emeralds"]);
        Assert.Contains("LevelButtonLabel: Level 11", output);
    }

    [Fact]
    public void SyncKeepsTheNewerCopyAndOverwritesTheOlderSide()
    {
        Device device = new Device(Account);
        device.Flags(synced: true);
        device.Save(Device.Stats(gold: 10, t: 100));
        device.WriteTree("{\"playersStats\":{\"g42\":" + UnityEngine.JsonUtility.ToJson(Device.Stats(gold: 90, t: 200)) + "}}");
        // The database's timestamp of 200 beats the save file's 100, so its 90 gold replaces the
        // save file's 10.
        string output = device.Run("wait 1", "show");
        Assert.Contains("Savegame data is older", output);
        Assert.Contains("GoldValue: G x 90", output);
        Assert.Equal(90, (int)device.SaveFile["playerEconomy"]["gold"]);

        // A far larger timestamp makes the save file newer, so the tree is overwritten with its 15
        // gold and the account's email.
        device.Save(Device.Stats(gold: 15, t: 2000000000));
        output = device.Run("wait 1", "show");
        Assert.Contains("Firebase data is older", output);
        Assert.Contains("GoldValue: G x 15", output);
        Assert.Equal(15, (int)device.Tree["playersStats"]["g42"]["playerEconomy"]["gold"]);
        Assert.Equal("ann@example.com", (string)device.Tree["playersStats"]["g42"]["playerInfo"]["email"]);

        // A failed read keeps the save file's copy and still opens "Start".
        device.WriteTree("not json");
        output = device.Run("wait 1", "show");
        Assert.Contains("Something failed while synchronizing data", output);
        Assert.Contains("GoldValue: G x 15", output);
    }

    [Fact]
    public void PauseQuitAndEscapeInTheMenuWriteTheSaveFile()
    {
        // Pausing, quitting, a run that simply ends, and Escape in Start each leave a save file
        // behind. Escape also quits the application without opening another scene.
        string saveFile = "playerStats.dat";
        Device device = new Device();
        device.Run("wait 1", "pause");
        Assert.True(File.Exists(Path.Combine(device.Folder, saveFile)));

        device = new Device();
        device.Run("wait 1", "quit");
        Assert.True(File.Exists(Path.Combine(device.Folder, saveFile)));

        device = new Device();
        device.Run("wait 1");
        Assert.True(File.Exists(Path.Combine(device.Folder, saveFile)));

        device = new Device();
        device.Start();
        string output = device.Send("wait 1", "key Escape", "show");
        Assert.Contains("Application has quit", output);
        Assert.DoesNotContain("Scene:", output);
        Assert.True(File.Exists(Path.Combine(device.Folder, saveFile)));
    }

    [Fact]
    public void AdsInitializeOnceAtStartUp()
    {
        // A whole start-up prints the ads initialization exactly once.
        string output = new Device().Run("wait 1");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, "Initialize Ads Engine"));
    }
}
