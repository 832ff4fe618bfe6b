// The start's scenes and prefabs, as the Unity editor would hold them: each object gets the
// components and field values that its scripts read. Positions and sizes are plain choices.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects of three scenes and four prefabs, wiring each script's fields to the
/// objects and labels it reads.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order fixes each element's place: Simon's element i sits at x = -250 + 100·i, so Water
    /// is at -250 and Earth at 250, and card icon i at -50 + 20·i.
    /// </summary>
    static readonly string[] elements = { "Water", "Light", "Dark", "Air", "Fire", "Earth" };
    /// <summary>
    /// Filled only by the Build callback in Register; Start hands these same objects to its
    /// controllers, so that callback must have run before Start builds.
    /// </summary>
    static GameObject levelButton, emeraldButton, goldButton;

    public static void Register()
    {
        Engine.Build(() =>
        {
            Engine.RegisterPrefab("Prefabs/ModelCard", ModelCard());
            Engine.RegisterPrefab("Prefabs/LevelButton", levelButton = Btn("LevelButton", null, "").gameObject);
            Engine.RegisterPrefab("Prefabs/EmeraldButton", emeraldButton = ConsumableButton("EmeraldButton"));
            Engine.RegisterPrefab("Prefabs/GoldButton", goldButton = ConsumableButton("GoldButton"));
        });
        // These names are the ones LoadScene uses, as "Loading" in Program and "ProtoFight" for
        // the Play button.
        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("Start", Start);
        Engine.RegisterScene("ProtoFight", ProtoFight);
    }

    /// <summary>
    /// The parent is set with worldPositionStays false and the position set as local, so x and y
    /// are relative to the parent: Hand at (0, -300) under CardGame at the origin is also at (0,
    /// -300) in the world.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Text Label(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        // The text gets its own child object, so a label's name and position are separate from its
        // owner's.
        Text label = Obj(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, GameObject parent, string text, float x = 0, float y = 0)
    {
        GameObject go = Obj(name, parent, x, y);
        // The label is the button's first child, so Program.Click's GetComponentInChildren finds
        // it before any Text added later.
        Label(name + "Label", go, text);
        return go.AddComponent<Button>();
    }

    static SpriteRenderer Renderer(GameObject go, string sprite)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        // A null name leaves the sprite unset.
        renderer.sprite = sprite == null ? null : new Sprite(sprite);
        return renderer;
    }

    static void Box(GameObject go, float width, float height)
    {
        // Only the size is set and the offset stays zero, so the collider is centred on the
        // object.
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    // Sets a field by name, as the editor sets serialized private fields too.
    static void Set(object target, string field, object value)
    {
        // GetField returns null for a name with no such instance field and SetValue then throws,
        // so each string here must match a field of the script exactly.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject ModelCard()
    {
        // Its name label sits at y 60, the logo at y 20 and the difficulty at (40, -70).
        GameObject card = Obj("ModelCard", null);
        card.tag = "Card";
        Box(card, 120, 180);
        card.AddComponent<Animator>();
        card.AddComponent<Canvas>();
        CardSkinController skin = card.AddComponent<CardSkinController>();
        skin.debugMode = true;
        Set(skin, "FrontImage", Renderer(Obj("Front", card), null));
        Set(skin, "Name", Label("CardName", card, "", 0, 60));
        Set(skin, "Difficulty", Label("CardDifficulty", card, "", 40, -70));
        Set(skin, "LogoSpriteRenderer", Renderer(Obj("CardLogo", card, 0, 20), null));
        List<SpriteRenderer> icons = new List<SpriteRenderer>();
        // One icon per element: six at y -40, from x -50 to 50, 20 apart.
        for (int i = 0; i < elements.Length; i++) icons.Add(Renderer(Obj("CardElement" + i, card, -50 + 20 * i, -40), null));
        Set(skin, "ElementSpriteRenderers", icons);
        Card script = card.AddComponent<Card>();
        script.cardSkin = skin;
        script.MovementSpeed = 0.2f;
        return card;
    }

    static GameObject ConsumableButton(string name)
    {
        GameObject button = Obj(name, null);
        // Both consumable prefabs share this tag and carry their Amount label before their Price
        // label.
        button.tag = "CurrenciesButton";
        button.AddComponent<Button>();
        Label(name + "Amount", button, "");
        Label(name + "Price", button, "");
        return button;
    }

    static void Loading()
    {
        GameObject wwise = Obj("WwiseGlobal", null);
        wwise.AddComponent<AkBank>();
        wwise.AddComponent<ApplicationEvents>();
        // WwiseGlobal is kept across scene loads, so its components outlive the Loading scene.
        Object.DontDestroyOnLoad(wwise);

        GameObject loading = Obj("LoadingScreen", null);
        loading.AddComponent<LoadingScreenManager>();
        loading.AddComponent<UnityAdsInitializer>();
        loading.AddComponent<SpinnerController>().spinner = Renderer(Obj("Spinner", loading), "Spinner");
    }

    static void Start()
    {
        GameObject levels = Obj("LevelSelect", null);
        LevelSelectController levelSelect = levels.AddComponent<LevelSelectController>();
        // LevelPanel starts with no children here.
        levelSelect.levelSelectPanel = Obj("LevelPanel", levels);
        levelSelect.levelSelectButton = levelButton;

        GameObject upgrades = Obj("UpgradePanel", null);
        // Each upgrade button gets its controller with Cost and Level labels; its shown text is
        // what "click Attack" and the like match.
        UpgradeButton<UpgradeAttackButtonController>("UpgradeAttack", upgrades, "Attack");
        UpgradeButton<UpgradeHealthButtonController>("UpgradeHealth", upgrades, "Health");
        UpgradeButton<UpgradeMagicDefButtonController>("UpgradeMagicDef", upgrades, "Magic Defense");
        UpgradeButton<UpgradeElemDefButtonController>("UpgradeElemDef", upgrades, "Elemental Defense");
        UpgradeButton<UpgradePhysicDefButtonController>("UpgradePhysicDef", upgrades, "Physical Defense");
        Btn("ResetAllUpgrades", upgrades, "Reset").gameObject.AddComponent<ResetAllUpgradesButtonController>();

        GameObject shop = Obj("CurrenciesPanel", null);
        CurrenciesTabsController tabs = shop.AddComponent<CurrenciesTabsController>();
        tabs.emeraldsButton = Btn("EmeraldsTab", shop, "Emeralds");
        tabs.goldButton = Btn("GoldTab", shop, "Gold");
        tabs.consumablePanel = Obj("ConsumablePanel", shop);
        tabs.emeraldConsumableButton = emeraldButton;
        tabs.goldConsumableButton = goldButton;

        // The button's label must be the third Text below the controller.
        GameObject balances = Obj("Currencies", null);
        // The two value labels are made before the button so its "+" label comes third; creating
        // the button first would put that label first.
        CurrenciesButtonController currencies = balances.AddComponent<CurrenciesButtonController>();
        currencies.GoldValue = Label("GoldValue", balances, "");
        currencies.EmeraldValue = Label("EmeraldValue", balances, "");
        currencies.currenciesButton = Btn("CurrenciesButton", balances, "+");
        currencies.upgradePanel = upgrades;
        currencies.currenciesPanel = shop;

        Obj("StoreManager", null).AddComponent<StoreManager>();
        Obj("EscapeToExit", null).AddComponent<EscapeToExit>();
        // "ProtoFight" matches the scene name registered in Register.
        Btn("PlayButton", null, "Play").gameObject.AddComponent<ChangeSceneButton>().TargetScene = "ProtoFight";
    }

    /// <summary>
    /// T must have fields named Cost and Level, public or not; the button's children come out as
    /// its text label, then Cost, then Level.
    /// </summary>
    static void UpgradeButton<T>(string name, GameObject panel, string text) where T : Component
    {
        Button button = Btn(name, panel, text);
        T controller = button.gameObject.AddComponent<T>();
        Set(controller, "Cost", Label(name + "Cost", button.gameObject, ""));
        Set(controller, "Level", Label(name + "Level", button.gameObject, ""));
    }

    static void ProtoFight()
    {
        GameObject cardGame = Obj("CardGame", null);
        GameObject handObject = Obj("Hand", cardGame, 0, -300);
        PlayerHand hand = handObject.AddComponent<PlayerHand>();
        hand.deck = (Deck)Resources.Load("StarterDeck");
        hand.DeckPosition = Obj("DeckPosition", cardGame, 400, -300).transform;
        hand.horizontalSpace = 150;
        handObject.AddComponent<HandPreviewer>().GizmoSize = 100;
        GameObject summoningArea = Obj("SummoningArea", cardGame);
        summoningArea.tag = "SummoningArea";
        Box(summoningArea, 300, 200);
        GameObject basicAttack = Obj("BasicAttack", cardGame, 400, -100);
        // The label's object sits on its parent's spot, so "tap Attack" finds it at (400, -100),
        // inside the 100 by 100 BasicAttack collider.
        basicAttack.tag = "BasicAttackButton";
        Box(basicAttack, 100, 100);
        Label("BasicAttackLabel", basicAttack, "Attack");

        GameObject playerObject = Obj("Player", null, -300, 200);
        playerObject.tag = "Player";
        Player player = playerObject.AddComponent<Player>();
        player.healthManager = playerObject.AddComponent<HealthManager>();
        // The player's deck field gets the hand's object, not the Deck asset.
        player.deck = handObject;
        HealthStickAnimator stick = playerObject.AddComponent<HealthStickAnimator>();
        stick.healthManager = player.healthManager;
        stick.HealthFluid = Renderer(Obj("HealthFluid", playerObject), "HealthFluid").transform;
        stick.minY = -100;
        stick.number = Label("PlayerHealth", playerObject, "");

        // The enemy stays at the origin so that its card's moves keep exact world positions.
        GameObject enemyObject = Obj("Enemy", null);
        enemyObject.tag = "Enemy";
        Enemy enemy = enemyObject.AddComponent<Enemy>();
        enemy.healthManager = enemyObject.AddComponent<HealthManager>();
        // With the enemy at the origin, EnemyInfo at (200, 350), EnemyCard at (200, 200) and the
        // life bar at (200, 320) are at those world spots too.
        enemy.enemyInfo = Label("EnemyInfo", enemyObject, "", 200, 350).gameObject;
        enemy.cardGameObject = Obj("EnemyCard", enemyObject, 200, 200);
        Renderer(Obj("EnemyBody", enemy.cardGameObject), null);
        Renderer(Obj("EnemyShadow", enemy.cardGameObject), null);
        // EnemyHit is a root object apart from the enemy; its sprite is placed at (200, 200), the
        // enemy card's spot.
        GameObject enemyHit = Obj("EnemyHit", null);
        enemy.hitGameObject = Obj("EnemyHitSprite", enemyHit, 200, 200);
        Renderer(enemy.hitGameObject, null);
        EnemyHitEvents hitEvents = enemy.hitGameObject.AddComponent<EnemyHitEvents>();
        hitEvents.hud = Label("EnemyDamage", enemy.hitGameObject, "").gameObject;
        hitEvents.hud.SetActive(false);
        // Event times are in seconds: at 60 frames a second the damage shows after about 12 frames
        // and the clip ends after 72.
        enemy.hitGameObject.AddComponent<Animator>().clips["EnemyHit"] = new[]
        {
            (0f, "startShake"), (0.1f, "playEnemyHitSound"), (0.2f, "showDamage"), (0.6f, "stopShake"), (1.2f, "OnAnimationEnds")
        };
        Obj("EnemyLifeBar", enemyObject, 200, 320).AddComponent<SimpleLifeBar>().manager = enemy.healthManager;

        enemyHit.AddComponent<SimpleEnemyHitController>().enemy = enemy.hitGameObject;
        // The hit controller's object starts inactive, as SimonGame does below.
        enemyHit.SetActive(false);

        GameObject playerHitObject = Obj("PlayerHit", null, -300, 100);
        SimplePlayerHitController playerHit = playerHitObject.AddComponent<SimplePlayerHitController>();
        playerHit.damageHud = Label("PlayerDamage", playerHitObject, "").gameObject;

        GameObject simonGame = Obj("SimonGame", null);
        Simon simon = simonGame.AddComponent<Simon>();
        GameObject simonaObject = Obj("Simona", simonGame, 0, 100);
        SimonaSimonAnimationController simona = simonaObject.AddComponent<SimonaSimonAnimationController>();
        simona.idleSprite = new Sprite("SimonaIdle");
        simona.failSprite = new Sprite("SimonaFail");
        simona.spriteRenderer = Renderer(simonaObject, "SimonaIdle");
        simon.simona = simona;
        // Each element is tagged "Element" plus its name, the form Simon compares taps against,
        // with an 80 by 80 collider for Simon's raycast.
        for (int i = 0; i < elements.Length; i++)
        {
            GameObject element = Obj("Element" + elements[i], simonGame, -250 + 100 * i, -200);
            element.tag = "Element" + elements[i];
            Box(element, 80, 80);
            Renderer(element, elements[i]);
            ElementController controller = element.AddComponent<ElementController>();
            controller.glowObject = Obj("Glow" + elements[i], element);
            Renderer(controller.glowObject, "Glow").color = new Color(1, 1, 1, 0);
            controller.onTapSoundEvent = "element_" + elements[i];
            // Simona's fields are named "Element", the element, then "Sprite", e.g.
            // ElementFireSprite for Fire.
            Set(simona, "Element" + elements[i] + "Sprite", new Sprite("Simona" + elements[i]));
        }
        simonGame.SetActive(false);

        GameObject battle = Obj("BattleManager", null);
        BattleManager battleManager = battle.AddComponent<BattleManager>();
        // The battle manager takes the player, enemy, both mini-games and both hit controllers, so
        // it is built after all of them.
        battleManager.player = player;
        battleManager.enemy = enemy;
        battleManager.cardGame = cardGame;
        battleManager.simonGame = simonGame;
        battleManager.enemyHit = enemyHit;
        battleManager.playerHit = playerHit;

        GameObject game = Obj("GameManager", null);
        GameManager gameManager = game.AddComponent<GameManager>();
        game.AddComponent<EscapeToMainMenu>();
        gameManager.dropManager = game.AddComponent<DropManager>();
        gameManager.battleManager = battleManager;

        TinyGameManager tiny = Obj("TinyGameManager", null).AddComponent<TinyGameManager>();
        tiny.SimonGame = simonGame;
        tiny.CardGame = cardGame;

        // The modal window toggles the parent of its canvas.
        GameObject modal = Obj("ModalWindow", null);
        ModalWindowController window = modal.AddComponent<ModalWindowController>();
        // The canvas sits under a Window object, so the parent that is toggled is Window, not
        // ModalWindow with the controller.
        GameObject canvas = Obj("WindowCanvas", Obj("Window", modal));
        window.modalWindowContainer = canvas.AddComponent<Canvas>();
        window.title = Label("Title", canvas, "").gameObject;
        window.lineOne = Label("LineOne", canvas, "").gameObject;
        window.lineTwo = Label("LineTwo", canvas, "").gameObject;
        window.confirmButton = Btn("Confirm", canvas, "OK");
        window.adButton = Btn("Ad", canvas, "Watch Ad");
        window.CancelButton = Btn("Cancel", canvas, "Cancel");
        window.hand = hand;
        window.settingsPanel = Obj("SettingsPanel", canvas);
        SettingsController settings = window.settingsPanel.AddComponent<SettingsController>();
        // Music and Sfx get a volume slider under their toggle; Vibration gets only the toggle.
        settings.musicControl = Control("Music", window.settingsPanel, true);
        settings.sfxControl = Control("Sfx", window.settingsPanel, true);
        settings.vibrationControl = Control("Vibration", window.settingsPanel, false);
        settings.exitButton = Btn("Exit", window.settingsPanel, "Exit");

        Button menu = Btn("Menu", null, "Menu", -400, 400);
        // The listener is added here, so "click Menu" runs OpenSettings through the button's
        // onClick.
        menu.onClick.AddListener(menu.gameObject.AddComponent<MenuButton>().OpenSettings);
    }

    static GameObject Control(string name, GameObject panel, bool slider)
    {
        GameObject control = Obj(name, panel);
        control.AddComponent<Toggle>();
        if (slider) Obj(name + "Volume", control).AddComponent<Slider>();
        return control;
    }
}
