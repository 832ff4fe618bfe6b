/*
 * Drives the game's scripts inside the test process instead of through Device. Scene.Open builds a
 * scene, Engine.Run calls into it, and Scene.Frames or Engine.Frame advance time. Each test begins
 * with Scene.Open and then works through the game's static managers and the objects it finds by
 * name. The pointer for the dragged card is set with Engine.SetInput before each frame it should
 * affect.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>A paid purchase, TinyGameManager, CheckStorage and what moves on screen, which no typed command reaches whole.</summary>
public class InProcessJobTests
{
    [Fact]
    public void APaidPurchaseProvisionsThePacksEmeralds()
    {
        Scene.Open("Start");
        ProvisionManager.setEmeralds(5);
        // The pack's product adds 150 to the 5 emeralds set above, so 155 must appear in the
        // manager, the save file and the EmeraldValue label.
        Engine.Run(() => StoreManager.instance.ProcessPurchase(new PurchaseEventArgs(new Product("emerald.pack.150"))));
        Assert.Equal(155, ProvisionManager.getEmeralds());
        Assert.Equal(155, DataManager.readPlayerStatsFromSavefile().playerEconomy.emeralds);
        Assert.Equal("E x 155", GameObject.Find("EmeraldValue").GetComponent<Text>().text);
    }

    [Fact]
    public void TinyGameManagerSwapsTheSimonAndCardGames()
    {
        Scene.Open("ProtoFight");
        // SimonaUsesCard shows the Simon game and hides the card game; EnemyAttacks reverses both.
        TinyGameManager.SimonaUsesCard(null);
        Assert.True(TinyGameManager.FightManager.SimonGame.activeSelf);
        Assert.False(TinyGameManager.FightManager.CardGame.activeSelf);
        TinyGameManager.EnemyAttacks();
        Assert.False(TinyGameManager.FightManager.SimonGame.activeSelf);
        Assert.True(TinyGameManager.FightManager.CardGame.activeSelf);
    }

    [Fact]
    public void CheckStorageResetsTheUpgradesOnAFirstRunOnly()
    {
        Scene.Open("Start");
        // A zero initialized flag acts as a first run: the check must reset damage level to 1 and
        // gold to 0 and mark the store initialized, and a second check must leave a later damage
        // level of 4 alone.
        PlayerPrefs.SetInt("initialized", 0);
        UpgradesStoreManager.setDamageLevel(4);
        ProvisionManager.setGold(99);
        CheckStorage.checkAppInitialization();
        Assert.Equal((1, 0, true), (UpgradesStoreManager.getDamageLevel(), ProvisionManager.getGold(), UpgradesStoreManager.storeHasBeenInitialized()));
        UpgradesStoreManager.setDamageLevel(4);
        CheckStorage.checkAppInitialization();
        Assert.Equal(4, UpgradesStoreManager.getDamageLevel());
    }

    [Fact]
    public void WhatMovesOnScreenFollowsTheGame()
    {
        Scene.Open("ProtoFight");
        Scene.Frames(70);
        BattleManager battle = BattleManager.Singleton;

        // Life bar and health stick follow health.
        battle.enemy.healthManager.currentHealth = battle.enemy.healthManager.initialHealth / 2;
        battle.player.receiveDamage(40);
        Scene.Frames(30);
        Assert.Equal(0.5f, GameObject.Find("EnemyLifeBar").transform.localScale.x, 2);
        Assert.Equal("60", GameObject.Find("PlayerHealth").GetComponent<Text>().text);
        Assert.Equal(-40f, GameObject.Find("HealthFluid").transform.localPosition.y, 0);

        // A held card follows the pointer and goes back to its place when dropped elsewhere.
        Card card = battle.player.deck.GetComponentInChildren<Card>();
        Vector3 place = card.transform.position;
        // The arguments are position, button down and button up: press on the card, move with no
        // button so it follows to x = -400, then release away from any target so it returns over
        // 60 frames.
        Engine.SetInput(place, true, false);
        Engine.Frame();
        Engine.SetInput(new Vector3(-400, 300, 0), false, false);
        Engine.Frame();
        Assert.Equal(-400f, card.transform.position.x, 1);
        Engine.SetInput(new Vector3(-400, 300, 0), false, true);
        Scene.Frames(60);
        Assert.Equal(place.x, card.transform.position.x, 0);

        // Hit numbers rise and fade; each hit's number starts low and visible.
        EnemyHitEvents hit = battle.enemy.hitGameObject.GetComponent<EnemyHitEvents>();
        // Each hit is checked early, still low and opaque, then later, showing its damage, raised
        // past 450 and fading; enableCardGame between hits lets the second start low again.
        for (int damage = 7; damage <= 8; damage++)
        {
            Engine.Run(() => battle.enableEnemyHit(damage));
            Scene.Frames(14);
            Assert.True(hit.hud.transform.localPosition.y < 450);
            Assert.Equal(1f, hit.hud.GetComponent<Text>().color.a);
            Scene.Frames(30);
            Assert.Equal(damage.ToString(), hit.hud.GetComponent<Text>().text);
            Assert.True(hit.hud.transform.localPosition.y > 450);
            Assert.True(hit.hud.GetComponent<Text>().color.a < 1);
            Engine.Run(battle.enableCardGame);
        }
        // The rise of a number ends.
        IEnumerator rise = hit.runDamageAnimation();
        int steps = 0;
        while (rise.MoveNext() && steps < 1000) steps++;
        Assert.True(steps < 1000);

        // Elements glow and jump; Simona flips to the element.
        Engine.Run(battle.enableSimonGame);
        Scene.Frames(1);
        ElementController element = GameObject.Find("ElementFire").GetComponent<ElementController>();
        SimonaSimonAnimationController simona = GameObject.Find("Simona").GetComponent<SimonaSimonAnimationController>();
        float rest = element.transform.localPosition.y;
        Engine.Run(() => element.StartCoroutine(element.animate()));
        Engine.Run(() => simona.transitionToSprite("ElementFire"));
        Scene.Frames(8);
        Assert.True(element.glowObject.GetComponent<SpriteRenderer>().color.a > 0);
        Assert.True(element.transform.localPosition.y > rest);
        Assert.Equal("SimonaFire", simona.spriteRenderer.sprite.name);
        // The flip must reach 180 degrees around y within eight frames; eulerAngles gives angles
        // from 0 to 360.
        Assert.Equal(180f, simona.spriteRenderer.transform.rotation.eulerAngles.y, 1);
        Scene.Frames(60);
        Assert.Equal(rest, element.transform.localPosition.y);

        // A flip that passes the switch angle within one frame still shows the new element.
        simona.angularVelocity = 11520f;
        Engine.Run(() => simona.transitionToSprite("ElementWater"));
        Scene.Frames(3);
        Assert.Equal("SimonaWater", simona.spriteRenderer.sprite.name);

        // A tap while the element comes down jumps it again from its rest, no higher than a jump.
        Engine.Run(() => element.StartCoroutine(element.jump()));
        Scene.Frames(16);
        Assert.InRange(element.transform.localPosition.y, rest + 1, rest + element.jumpHeight - 1);
        Engine.Run(element.resetAndJump);
        float top = rest;
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            top = Math.Max(top, element.transform.localPosition.y);
            if (!element.jumpRunning) Assert.Equal(rest, element.transform.localPosition.y, 3);
        }
        Assert.Equal(rest + element.jumpHeight, top, 3);

        // The spinner turns.
        GameObject spinner = new GameObject("Spinner");
        // One object holds both the controller and its renderer, and ten frames must turn it by
        // more than 10 degrees around y.
        spinner.AddComponent<SpinnerController>().spinner = spinner.AddComponent<SpriteRenderer>();
        Scene.Frames(10);
        Assert.True(spinner.transform.rotation.eulerAngles.y > 10);
    }
}
