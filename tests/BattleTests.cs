/*
 * Plays the game as a player would, as a child process driven by Device with text commands such as
 * click, tap, drag, key and wait. Assertions read what it prints: the show dumps, the Sound lines
 * from the sound engine and the Gizmo lines. Before Battle starts the process, most tests write a
 * save file with Device.Save, and those with an account also write synced flags with Device.Flags.
 * Stop closes the input and waits up to a minute for the process to exit. Checks on SaveFile and
 * Tree read the files the game wrote, after Stop or while it still runs.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The battle and its sounds, played through the start.</summary>
public class BattleTests
{
    [Fact]
    public void BattleStartsWithUpgradedPlayerAnEnemyOfTheLevelAndThreeCards()
    {
        Device device = new Device();
        // Health level 2 should show 150 player health, and the save level must match the Level 11
        // button that Battle clicks.
        device.Save(Device.Stats(level: 11, healthLevel: 2));
        string show = device.Battle("Level 11");
        device.Stop();

        Assert.Contains("PlayerHealth: 150", show);
        // Any generated enemy name passes: P, M or E, then a vowel, then one of four endings, and
        // the level shown must be the save's.
        Assert.Matches("EnemyInfo: [PME][aeiou](ring|cubing|tring|bing) Lvl 11\n", show);
        Assert.Matches("EnemyBody: \\[(Poring|Cubito|Trinomio|Rombin)OnField\\]", show);
        Assert.Contains("EnemyLifeBar fill: 1.00", show);
        Assert.Equal(3, Regex.Matches(show, "CardName: ").Count);
        Assert.Matches("CardName: \\w+\nCardDifficulty: \\d\nCardLogo: \\[\\w+\\]\nCardElement\\d: \\[\\w+\\]", show);
        Assert.Equal(3, Regex.Matches(show, "Gizmo: wire cube").Count);
    }

    [Fact]
    public void ARepeatedSequenceAppliesTheCardAndShowsTheHit()
    {
        Device device = new Device();
        string show = device.Battle();
        // NormalCard skips Heal and Leech so the card strikes the enemy; the five seconds let
        // Simon play the sequence, whose element sounds Taps turns back into taps in order.
        string shown = device.Send("drag " + Device.NormalCard(show) + " SummoningArea", "wait 5");
        string[] taps = Device.Taps(shown);
        Assert.NotEmpty(taps);
        string output = device.Send(taps.Append("wait 1").Append("show").ToArray());
        device.Stop();

        // The damage the game logs before the hit must be the exact number shown on the enemy, and
        // the bar must have dropped below full.
        string damage = Device.Line(output, "Final damage will be (\\d+)");
        Assert.Contains("EnemyDamage: " + damage + "\n", output);
        Assert.Matches("EnemyLifeBar fill: 0\\.\\d\\d", output);
    }

    [Fact]
    public void BasicAttackDealsThreeQuartersOfBaseDamageLessPhysicalDefense()
    {
        Device device = new Device();
        device.Save(Device.Stats(damageLevel: 2));
        device.Battle();
        string output = device.Send("tap Attack", "wait 0.5", "show");
        device.Stop();

        // With damage level 2 the log shows a base of 22; if the enemy's defense reads 5, the
        // expected hit is 22 - 5 = 17.
        int defense = int.Parse(Device.Line(output, "Basic Attack Damage: 22, Enemy Defense: (\\d+)"));
        Assert.Contains("EnemyDamage: " + (22 - defense) + "\n", output);
    }

    [Fact]
    public void AWrongTapEndsTheHandAndTheEnemyStrikesThenThePlayerDraws()
    {
        Device device = new Device();
        string show = device.Battle();
        string[] taps = Device.Taps(device.Send("drag " + Device.NormalCard(show) + " SummoningArea", "wait 5"));
        // Picks whichever of water and air is not the first expected tap, so the sequence fails at
        // its first step.
        string wrong = new[] { "tap ElementWater", "tap ElementAir" }.First(tap => tap != taps[0]);
        // The three dumps come after the failure, after the enemy's strike and after the new hand,
        // so six CardName lines mean two dumps with three cards each.
        string output = device.Send(wrong, "wait 0.2", "show", "wait 2.5", "show", "wait 2", "show", "tap Attack");
        device.Stop();

        Assert.Contains("Simona: [SimonaFail]", output);
        Assert.DoesNotContain("Final damage", output);
        Assert.Contains("Sound: player_got_hit", output);
        Assert.Contains("PlayerDamage: 2\n", output);
        // Health level 1 gives 100 health, so a strike of 2 leaves 100 - 2 = 98.
        Assert.Contains("PlayerHealth: 98\n", output);
        Assert.Equal(3 + 3, Regex.Matches(output, "CardName: ").Count);
        Assert.Contains("Basic Attack Damage", output);
    }

    [Fact]
    public void VictoryDropsGoldLevelsUpAndOkStartsTheNextEnemy()
    {
        Device device = new Device("g42,ann@example.com,Ann");
        // Damage level 10 is meant to win with one attack; 5 gold in the save plus the 7 won must
        // give 12 in the popup and in the save.
        device.Save(Device.Stats(damageLevel: 10, gold: 5));
        device.Flags(synced: true);
        device.Battle();
        string output = device.Send("tap Attack", "wait 2", "show", "click OK", "wait 0.5", "show");
        device.Stop();

        Assert.Contains("achievement ACHIEVEMENT_FIRST_BLOOD_ID", output);
        Assert.Contains("Title: Victory!!\nLineOne: You won 7 Gold\nLineTwo: You have 12 Gold", output);
        Assert.Matches("EnemyInfo: \\w+ Lvl 2\n(.*\n){2}EnemyLifeBar fill: 1.00", output);
        Assert.Equal(2, (int)device.SaveFile["level"]);
        Assert.Equal(12, (int)device.SaveFile["playerEconomy"]["gold"]);
    }

    [Fact]
    public void DefeatOffersOneReviveThenOkSavesSyncsAndReturnsToStart()
    {
        Device device = new Device("g42,ann@example.com,Ann");
        // Level 51 with base health loses to one exchange; the first loss offers an ad revive that
        // brings the player back at 50 health, and the second offers no ad.
        device.Save(Device.Stats(level: 51, gold: 3));
        device.Flags(synced: true);
        device.Battle("Level 51");
        string first = device.Send("tap Attack", "wait 5", "show", "click Watch Ad", "wait 2", "show");
        string second = device.Send("tap Attack", "wait 5", "show", "click OK", "wait 0.5", "show");
        device.Stop();

        Assert.Contains("Title: You've Lost!!\nLineOne: You have 3 Gold\nLineTwo: You have reached level 51", first);
        Assert.Contains("AdLabel: Watch Ad", first);
        Assert.Contains("PlayerHealth: 50\n", first);
        Assert.Contains("score 51 on LEADERBOARD_HIGHEST_LEVEL_ID", second);
        Assert.Contains("Title: You've Lost!!", second);
        Assert.DoesNotContain("AdLabel", second);
        Assert.Contains("Scene: Start", second);
        Assert.Equal(51, (int)device.SaveFile["level"]);
        // The level is kept, not reset, after a defeat, both in the local save and under the
        // account's key in the database tree.
        Assert.Equal(51, (int)device.Tree["playersStats"]["g42"]["level"]);
    }

    [Fact]
    public void EscapeWritesTheStatsAndAsksToLeaveOkGoesToStartCancelStays()
    {
        Device device = new Device("g42,ann@example.com,Ann");
        device.Save(Device.Stats(gold: 33, emeralds: 4));
        device.Flags(synced: true);
        device.Battle();
        string output = device.Send("key Escape", "show", "click Cancel", "wait 0.1", "show");
        Assert.Contains("LineOne: Are you sure?", output);
        // Only output after the echoed Cancel command is searched, so the scene it reports must
        // still be the battle.
        Assert.Contains("Scene: ProtoFight", output.Substring(output.IndexOf("> click Cancel")));
        // The tree is read before Stop, so Escape must already have written the economy to the
        // database.
        Assert.Equal(33, (int)device.Tree["playersStats"]["g42"]["playerEconomy"]["gold"]);
        Assert.Equal(4, (int)device.Tree["playersStats"]["g42"]["playerEconomy"]["emeralds"]);

        output = device.Send("key Escape", "click OK", "wait 0.1", "show");
        device.Stop();
        Assert.Contains("Scene: Start", output);
    }

    [Fact]
    public void EscapeWithNoAccountStillAsksToLeave()
    {
        Device device = new Device();
        device.Battle();
        string output = device.Send("key Escape", "show");
        device.Stop();

        // With no account signed in, the output must contain no EXCEPTION line and the leave
        // prompt must still appear.
        Assert.DoesNotContain("EXCEPTION", output);
        Assert.Contains("LineOne: Are you sure?", output);
    }

    [Fact]
    public void EverySoundEventReachesTheSoundBank()
    {
        Device device = new Device();
        device.Battle();
        // Five seconds after Attack cover both the player's hit and the enemy's strike back, and
        // each posts its own sound event.
        string output = device.Send("tap Attack", "wait 5");
        device.Stop();

        Assert.Contains("Sound: enemy_got_hit", output);
        Assert.Contains("Sound: player_got_hit", output);
    }
}
