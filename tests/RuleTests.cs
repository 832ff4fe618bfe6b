/*
 * Runs the game inside the test process through Scene.Open and Engine and calls the managers
 * directly to pin down the numbers behind the scripted tests: upgrade prices, enemy defenses, card
 * and enemy damage, health limits, enemy creation, dealing, the Simon sequence and save
 * synchronization. The tests share static state such as upgrade levels, gold,
 * BattleManager.Singleton and its events. Scene.Open resets the upgrades on each opening, and a
 * test that changes other shared state sets it back or unsubscribes in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using DataStructures;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on, in this process on the scenes that the start builds.</summary>
public class RuleTests
{
    /// <summary>
    /// Builds a bare Card on its own GameObject with a single element, so each test sets only the
    /// type, attack type, damage and difficulty it needs.
    /// </summary>
    static Card MakeCard(CardType type, AttackType attackType, float damage, int difficulty = 1, string element = "Fire")
    {
        Card card = new GameObject("TestCard").AddComponent<Card>();
        card.Info = new CardInfo { Type = type, AttackType = attackType, Damage = damage, Difficulty = difficulty, Elements = new List<string> { element } };
        return card;
    }

    /// <summary>
    /// Opens a battle and pins the enemy to level 1, physical attacks and 51 health, so the damage
    /// and health numbers in the tests are fixed.
    /// </summary>
    static BattleManager OpenBattle()
    {
        Scene.Open("ProtoFight");
        BattleManager battle = BattleManager.Singleton;
        battle.enemy.level = 1;
        battle.enemy.attackType = Character.ATTACK_TYPE_PHYSICAL;
        battle.enemy.healthManager.initialize(51);
        return battle;
    }

    [Fact]
    public void UpgradePriceDoublesEachLevelAndTooLittleGoldChangesNothing()
    {
        Scene.Open("Start");
        // The price is 125 doubled once per current level: 125, 250, 500 and 1000 for levels 0 to
        // 3.
        Assert.Equal(new[] { 125, 250, 500, 1000 }, new[] { 0, 1, 2, 3 }.Select(UpgradesStoreManager.getUpgradeCost));
        UpgradesStoreManager.setHealthLevel(2);
        // Level 2 health costs 500. With 499 gold, level and gold stay as they are; exactly 500
        // buys level 3 and leaves 0.
        ProvisionManager.setGold(499);
        UpgradesStoreManager.UpgradeHealth();
        Assert.Equal(2, UpgradesStoreManager.getHealthLevel());
        Assert.Equal(499, ProvisionManager.getGold());
        ProvisionManager.setGold(500);
        UpgradesStoreManager.UpgradeHealth();
        Assert.Equal(3, UpgradesStoreManager.getHealthLevel());
        Assert.Equal(0, ProvisionManager.getGold());
    }

    [Fact]
    public void EnemyDefenseIsPrimaryForItsTypeSecondaryAlongTheCycleAndNoneOtherwise()
    {
        Enemy enemy = OpenBattle().enemy;
        // At level 12 the expected defense is 16 against the enemy's own attack type and 8 against
        // the next type along the cycle physical, magical, elemental and back to physical. Against
        // the remaining type it is 0.
        enemy.level = 12;
        var expected = new Dictionary<string, (string, string, string)>
        {
            // enemy type: (primary 16, secondary 8, none)
            ["physical"] = ("physical", "magical", "elemental"),
            ["magical"] = ("magical", "elemental", "physical"),
            ["elemental"] = ("elemental", "physical", "magical"),
        };
        foreach (var pair in expected)
        {
            enemy.attackType = pair.Key;
            Assert.Equal(16, enemy.getDefense(pair.Value.Item1));
            Assert.Equal(8, enemy.getDefense(pair.Value.Item2));
            Assert.Equal(0, enemy.getDefense(pair.Value.Item3));
        }
    }

    [Fact]
    public void CardsDealDamageLessDefenseHealUpToFullHealthAndLeech()
    {
        BattleManager battle = OpenBattle();
        // Waits 70 frames so the battle has started before any card is played.
        Scene.Frames(70);
        HealthManager player = battle.player.healthManager, enemy = battle.enemy.healthManager;

        Engine.Run(() => BattleManager.EnemyHitLoad(MakeCard(CardType.Normal, AttackType.physical, 1.5f)));
        // A 1.5 damage physical card against the level 1 physical enemy lands 30 less 2 defense,
        // taking 28 of its 51 health.
        Assert.Equal(51 - (30 - 2), enemy.currentHealth);

        player.currentHealth = 90;
        // A heal card played at 90 health stops at the player's full 100.
        Engine.Run(() => BattleManager.EnemyHitLoad(MakeCard(CardType.Heal, AttackType.magical, 1f)));
        Assert.Equal(100, player.currentHealth);

        player.currentHealth = 50;
        enemy.currentHealth = 51;
        // A leech card moves 19 health, taking it from the enemy and adding it to the player.
        Engine.Run(() => BattleManager.EnemyHitLoad(MakeCard(CardType.Leech, AttackType.magical, 1f)));
        Assert.Equal(50 + 19, player.currentHealth);
        Assert.Equal(51 - 19, enemy.currentHealth);

        // A defense above the damage leaves both sides' health as it is and the hit shows 0.
        battle.enemy.level = 40;
        Engine.Run(() => BattleManager.EnemyHitLoad(MakeCard(CardType.Normal, AttackType.physical, 1f)));
        Engine.Run(() => BattleManager.EnemyHitLoad(MakeCard(CardType.Leech, AttackType.physical, 1f)));
        Engine.Run(battle.enableCardGame);
        // Input is unlocked by hand so the tap reaches BasicAttack. After 15 frames the hit text
        // reads 0 and both healths still match the leech step.
        battle.player.deck.GetComponent<PlayerHand>().InputDisabled = false;
        Scene.Tap(GameObject.Find("BasicAttack").transform.position);
        Scene.Frames(15);
        Assert.Equal((50f + 19, 51f - 19), (player.currentHealth, enemy.currentHealth));
        Assert.Equal("0", battle.enemy.hitGameObject.GetComponent<EnemyHitEvents>().hud.GetComponent<Text>().text);
    }

    [Fact]
    public void TheEnemyHitsForItsLevelLessDefenseNeverBelowZero()
    {
        BattleManager battle = OpenBattle();
        Scene.Frames(1);
        battle.enemy.level = 8;
        UpgradesStoreManager.setPhysicalDefenseLevel(1);
        battle.OnEnemyHitPlayer();
        // A level 8 enemy against physical defense level 1 costs the player 7 of 100 health, as 3
        // + 4 + 4 − 4.
        Assert.Equal(100 - (3 + 4 + 4 - 4), battle.player.healthManager.currentHealth);

        UpgradesStoreManager.setPhysicalDefenseLevel(6);
        // At physical defense level 6 the defense outweighs the hit, which counts as 0, so health
        // stays at 93.
        battle.OnEnemyHitPlayer();
        Assert.Equal(93, battle.player.healthManager.currentHealth);
        // Sets the shared static defense level back to 0 for whatever runs next.
        UpgradesStoreManager.setPhysicalDefenseLevel(0);
    }

    [Fact]
    public void HealthStaysBetweenZeroAndItsStart()
    {
        Scene.Open("Start");
        HealthManager health = new GameObject("Health").AddComponent<HealthManager>();
        health.initialize(50);
        // Healing past the starting 50 stops at 50, and an 80 hit on 50 stops at 0, which counts
        // as dead.
        health.increaseHealth(10);
        Assert.Equal(50, health.currentHealth);
        health.decreaseHealth(80);
        Assert.Equal(0, health.currentHealth);
        Assert.True(health.isDead());
    }

    [Fact]
    public void EnemiesAreNamedByAttackTypeAndGetHealthForTheirLevel()
    {
        Scene.Open("Start");
        EnemyDescription cubito = EnemyFactory.CreateEnemy(ENEMY_TYPE.Cubito, 10);
        // A level 10 Cubito gets 103 health, and so does a random enemy of level 10.
        Assert.Equal(103, cubito.Health);
        Assert.Equal(ENEMY_TYPE.Cubito, cubito.EnemyType);
        // The name is P, M or E, then one vowel, then cubing, and its first letter is the enemy's
        // attack type's first letter upper-cased.
        Assert.Matches("^[PME][aeiou]cubing$", cubito.Name);
        Assert.Equal(char.ToUpper(cubito.attackType[0]), cubito.Name[0]);
        Assert.Equal(103, EnemyFactory.CreateEnemyRandom(10).Health);
    }

    [Fact]
    public void ADeckShorterThanTheOpeningHandDealsWhatItHasAndUnlocksInput()
    {
        BattleManager battle = OpenBattle();
        Scene.Frames(70);
        PlayerHand hand = battle.player.deck.GetComponent<PlayerHand>();
        // Empties the hand and cuts the deck to its first two cards, fewer than an opening hand.
        hand.DiscardCardsOnHand();
        hand.deck = new Deck { Cards = hand.deck.Cards.Take(2).ToList() };
        Engine.Run(hand.Deal);
        Scene.Frames(90);
        Assert.Equal(2, hand.CardsOnHand.Count);
        GameObject button = Engine.ActiveObjects().First(go => go.tag == "BasicAttackButton");
        // Taps the centre of the button's collider. If dealing two cards had not unlocked input,
        // the tap would not activate enemyHit.
        Scene.Tap(button.transform.position + (Vector3)button.GetComponent<BoxCollider2D>().offset);
        Assert.True(battle.enemyHit.activeSelf);
    }

    [Fact]
    public void SimonEndsTheHandOnAWrongTapAndAppliesTheCardOnARightSequence()
    {
        // Counts hits through EnemyHitLoad and ended hands through PlayerTurnLoad. These are
        // static events, so the handlers are removed in finally even when an assertion fails.
        int hits = 0, handsEnded = 0;
        BattleManager.BattleActionDelegate onHit = card => hits++;
        EmptyDelegate onHandEnd = () => handsEnded++;
        BattleManager.EnemyHitLoad += onHit;
        BattleManager.PlayerTurnLoad += onHandEnd;
        try
        {
            // Each Play opens a fresh battle, but the counters carry over. A wrong first tap ends
            // the hand with no hit; the right Fire, Fire then hits once without ending another
            // hand.
            Play("Water");
            Assert.Equal((0, 1), (hits, handsEnded));
            Play("Fire", "Fire");
            Assert.Equal((1, 1), (hits, handsEnded));
        }
        finally
        {
            BattleManager.EnemyHitLoad -= onHit;
            BattleManager.PlayerTurnLoad -= onHandEnd;
        }
    }

    static Vector3 Element(string name)
    {
        // Passing true includes inactive children, and the element is picked by its tag, which is
        // Element followed by the name.
        return Array.Find(BattleManager.Singleton.simonGame.GetComponentsInChildren<ElementController>(true), e => e.tag == "Element" + name).transform.position;
    }

    // Shows a card whose sequence is Fire, Fire, taps while it shows, then taps the points.
    static void Play(params string[] taps)
    {
        BattleManager battle = OpenBattle();
        Scene.Frames(70);
        Engine.Run(battle.enableSimonGame);
        Engine.Run(() => battle.simonGame.GetComponent<Simon>().initializeSequence(MakeCard(CardType.Normal, AttackType.physical, 1f, difficulty: 2)));
        Scene.Tap(Element("Fire"));
        // Waits 120 frames so the showing has ended before the answering taps.
        Scene.Frames(120);
        foreach (string tap in taps)
        {
            Scene.Tap(Element(tap));
            Scene.Frames(40);
        }
    }

    [Fact]
    public void SyncKeepsTheNewerCopyAndTheSaveFileOnEqualTimestamps()
    {
        Scene.Open("Start");
        // The newer timestamp wins, and both copies end at its level. On equal timestamps the save
        // file's 7 is handed back and kept, while the database keeps 9.
        Assert.Equal((9, 9, 9), Sync(saveLevel: 7, saveTime: 100, databaseLevel: 9, databaseTime: 200));
        Assert.Equal((7, 7, 7), Sync(saveLevel: 7, saveTime: 300, databaseLevel: 9, databaseTime: 200));
        Assert.Equal((7, 7, 9), Sync(saveLevel: 7, saveTime: 200, databaseLevel: 9, databaseTime: 200));
    }

    // The level that synchronizeData hands back, then the levels of the save file and the database.
    static (int, int, int) Sync(int saveLevel, int saveTime, int databaseLevel, int databaseTime)
    {
        // Writes the save file into persistentDataPath, and writes the database tree under
        // playersStats and tester, the account id that Scene.Open signs in with.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "playerStats.dat"), JsonUtility.ToJson(Device.Stats(level: saveLevel, t: saveTime)));
        string database = Path.Combine(Environment.GetEnvironmentVariable("FIREBASE_DATA_DIR"), "database.json");
        File.WriteAllText(database, "{\"playersStats\":{\"tester\":" + JsonUtility.ToJson(Device.Stats(level: databaseLevel, t: databaseTime)) + "}}");
        int chosen = 0;
        Engine.Run(() => DataManager.synchronizeData(stats => chosen = stats.level));
        // Two frames let the synchronization finish before both copies are read back.
        Scene.Frames(2);
        return (chosen, DataManager.readPlayerStatsFromSavefile().level, (int)JsonNode.Parse(File.ReadAllText(database))["playersStats"]["tester"]["level"]);
    }
}
