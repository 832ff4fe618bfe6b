/*
 * Drives the game as a scripted session through Device: each test saves player stats, feeds
 * command strings such as wait, click, key and show, and checks the printed screen text, the save
 * file or the prefs. Run plays one batch of commands at once. Start, several Send calls and Stop
 * keep one session open, so later commands see the state that earlier ones left.
 */
using Xunit;

/// <summary>The "Start" scene's level select, upgrades, currency shop and scene button.</summary>
public class MenuTests
{
    [Fact]
    public void LevelSelectOffersEveryTenthLevelUpToThePlayersAndOpensTheBattle()
    {
        Device device = new Device();
        device.Save(Device.Stats(level: 12));
        // With the player at level 12, level buttons come every tenth level, so Level 1 and Level
        // 11 appear and Level 21 does not. Clicking Level 11 opens ProtoFight against a level 11
        // enemy of any name.
        string output = device.Run("wait 1", "show", "click Level 11", "wait 1", "show");

        Assert.Contains("LevelButtonLabel: Level 1\n", output);
        Assert.Contains("LevelButtonLabel: Level 11\n", output);
        Assert.DoesNotContain("Level 21", output);
        Assert.Contains("Scene: ProtoFight", output);
        Assert.Matches("EnemyInfo: \\w+ Lvl 11\n", output);
    }

    [Fact]
    public void UpgradesBuyWithEnoughGoldRefuseWithTooLittleAndReset()
    {
        Device device = new Device();
        device.Save(Device.Stats(gold: 300));
        device.Start();
        // Attack starts at level 1 costing 250, so 300 gold buys it: 50 gold is left, the level
        // becomes 2 and the next price is 500, both on screen and in the save file.
        string output = device.Send("wait 1", "click UpgradeAttack", "show");
        Assert.Contains("UpgradeAttackCost: 500", output);
        Assert.Contains("UpgradeAttackLevel: 2", output);
        Assert.Contains("GoldValue: G x 50", output);
        Assert.Equal(2, (int)device.SaveFile["damageLevel"]);
        Assert.Equal(50, (int)device.SaveFile["playerEconomy"]["gold"]);

        // Magical defense starts at level 0 with a price of 125, more than the 50 gold left, so
        // the click changes neither level nor gold.
        output = device.Send("click UpgradeMagicDef", "show");
        Assert.Contains("UpgradeMagicDefLevel: 0", output);
        Assert.Contains("GoldValue: G x 50", output);

        // After Reset, attack is back at level 1 for 250 and the gold balance reads 0.
        output = device.Send("click Reset", "show");
        device.Stop();
        Assert.Contains("UpgradeAttackCost: 250", output);
        Assert.Contains("UpgradeAttackLevel: 1", output);
        Assert.Contains("GoldValue: G x 0", output);

        // Once "Start" has opened again, every button still shows its new cost and level.
        device = new Device();
        device.Save(Device.Stats(gold: 5000));
        // Goes to the battle and back through Escape and OK, then buys each upgrade once from 5000
        // gold. Attack and health move from level 1 to 2 and cost 500; the three defenses move
        // from 0 to 1 and cost 250.
        output = device.Run("wait 1", "click Play", "wait 1", "key Escape", "click OK", "wait 1", "click UpgradeAttack", "click UpgradeHealth", "click UpgradeMagicDef", "click UpgradeElemDef", "click UpgradePhysicDef", "show");
        Assert.Contains("UpgradeAttackCost: 500\nUpgradeAttackLevel: 2", output);
        Assert.Contains("UpgradeHealthCost: 500\nUpgradeHealthLevel: 2", output);
        Assert.Contains("UpgradeMagicDefCost: 250\nUpgradeMagicDefLevel: 1", output);
        Assert.Contains("UpgradeElemDefCost: 250\nUpgradeElemDefLevel: 1", output);
        Assert.Contains("UpgradePhysicDefCost: 250\nUpgradePhysicDefLevel: 1", output);
    }

    [Fact]
    public void BalancesShowGoldAndEmeraldsAndTheButtonSwapsThePanels()
    {
        Device device = new Device();
        device.Save(Device.Stats(gold: 40, emeralds: 7));
        device.Start();
        // The + button swaps the upgrade panel for the currency panel and turns its own label into
        // <; clicking < swaps them back.
        string output = device.Send("wait 1", "click +", "show");
        Assert.Contains("GoldValue: G x 40", output);
        Assert.Contains("EmeraldValue: E x 7", output);
        Assert.Contains("CurrenciesButtonLabel: <", output);
        Assert.Contains("EmeraldsTabLabel: Emeralds", output);
        Assert.DoesNotContain("UpgradeAttackLabel", output);

        output = device.Send("click <", "show");
        device.Stop();
        Assert.Contains("CurrenciesButtonLabel: +", output);
        Assert.Contains("UpgradeAttackLabel", output);
        Assert.DoesNotContain("EmeraldsTabLabel", output);
    }

    [Fact]
    public void EmeraldPacksListTheirPricesAndAPurchaseEndsUnpaid()
    {
        Device device = new Device();
        device.Save(Device.Stats(emeralds: 5));
        // Buying the 150 emerald pack ends with PaymentDeclined, so the balance never shows 155
        // and the emeralds pref stays 5.
        string output = device.Run("wait 1", "click +", "show", "click E x 150", "wait 0.1", "show");

        Assert.Contains("EmeraldButtonAmount: E x 50\nEmeraldButtonPrice: $0.99", output);
        Assert.Contains("EmeraldButtonAmount: E x 400", output);
        Assert.Contains("Purchase of emerald.pack.150 failed: PaymentDeclined", output);
        Assert.DoesNotContain("E x 155", output);
        Assert.Equal(5, (int)device.Prefs["emeralds"]);
    }

    [Fact]
    public void GoldPacksBuyGoldWithEnoughEmeralds()
    {
        Device device = new Device();
        device.Save(Device.Stats(gold: 1, emeralds: 15));
        // From 15 emeralds, the 500 gold pack takes 10, leaving 5 emeralds and 501 gold. The 2500
        // pack costs 40 emeralds and is refused.
        string output = device.Run("wait 1", "click +", "click Gold", "wait 0.1", "show", "click G x 500", "click G x 2500", "show");

        Assert.Contains("GoldButtonAmount: G x 2500\nGoldButtonPrice: E40", output);
        Assert.Contains("GoldValue: G x 501", output);
        Assert.Contains("EmeraldValue: E x 5", output);
        Assert.Contains("Not enough emeralds to buy 2500 gold", output);
        Assert.Equal(501, (int)device.SaveFile["playerEconomy"]["gold"]);
        Assert.Equal(5, (int)device.SaveFile["playerEconomy"]["emeralds"]);
    }

    [Fact]
    public void TheSceneButtonOpensItsScene()
    {
        // A fresh device with no save file still reaches the menu, and Play opens ProtoFight.
        string output = new Device().Run("wait 1", "click Play", "wait 0.1", "show");
        Assert.Contains("Scene: ProtoFight", output);
    }
}
