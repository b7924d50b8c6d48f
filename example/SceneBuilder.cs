/*
 * Builds the whole scene in code each time a scene loads. It clears the button registry, then
 * makes the camera and a canvas that carries the game-wide managers. It then adds each UI panel
 * with its buttons wired to the scripts' click handlers, and three level prefabs and four story
 * prefabs handed to LevelManager. Engine.LoadScene wakes the roots only after Build returns, so
 * every field is wired before any Awake or Start runs. Buttons go through Click, which both sets
 * the handler and records the button under a short name in the shared list that Game's click
 * command searches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The game's one scene as Unity's editor holds it: the objects, their components and the fields
// that the inspector sets. Engine.LoadScene calls Build for SceneManager.LoadScene.
public static class SceneBuilder {
    /// <summary>
    /// The joystick's anchored position, and the origin to which Game's drag offsets are added.
    /// </summary>
    public static readonly Vector2 joystickCentre = new Vector2(200, 200);
    /// <summary>
    /// A list of pairs rather than a dictionary, because short names repeat: home is registered by
    /// both the game-over and pause panels.
    /// </summary>
    public static readonly List<KeyValuePair<string, Button>> buttons = new List<KeyValuePair<string, Button>>();
    /// <summary>
    /// These statics are reassigned on every Build, so they always point at the current scene's
    /// managers, which Game's show command reads.
    /// </summary>
    public static LevelManager levelManager;
    public static HPManager hp;
    public static MPManager mp;
    public static CoinManager coin;
    public static HPItemController hpItem;
    public static MPItemController mpItem;

    public static void Build (int buildIndex) {
        // Emptied first so that a reloaded scene holds no buttons from the scene it replaced.
        buttons.Clear();
        // Tagged MainCamera so that Camera.main, read by Game's show command, finds it.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

        GameObject canvas = UI("Canvas", null);
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
        // GameManager, PanelManager, SoundManager and DialogueManager all live on the Canvas
        // object itself.
        GameManager game = canvas.AddComponent<GameManager>();
        PanelManager panels = canvas.AddComponent<PanelManager>();
        canvas.AddComponent<SoundManager>();
        DialogueManager dialogue = canvas.AddComponent<DialogueManager>();

        levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        var ads = new GameObject("Ads");
        ads.AddComponent<AdsManager>();
        // AdsManager and Purchaser share the Ads object; the purchaser is captured by the shop and
        // remove-ads button handlers below.
        Purchaser purchaser = ads.AddComponent<Purchaser>();

        // HomePanel keeps the default active flag, so it is the panel showing at start while the
        // other panels begin hidden.
        panels.homePanel = UI("HomePanel", canvas);
        HomeController home = panels.homePanel.AddComponent<HomeController>();
        home.startGameButton = Button("start", panels.homePanel, home.OnClickStartGameButton);
        home.continueButton = Button("continue", panels.homePanel, home.OnClickContinueButton);
        Button("settings", panels.homePanel, panels.ShowSettingsPanel);
        panels.settingsPanel = UI("SettingsPanel", canvas, false);

        // The chained assignment stores the HUD both in PanelManager and in the local used to
        // parent the HUD widgets.
        GameObject hud = panels.hudPanel = UI("HUDPanel", canvas, false);
        hp = UI("HP", hud).AddComponent<HPManager>();
        // Each bar is a 200 by 20 child named Progress under its manager's object.
        hp.hpProgress = Bar(hp.gameObject);
        mp = UI("MP", hud).AddComponent<MPManager>();
        mp.mpProgress = Bar(mp.gameObject);
        mp.mark1 = UI("Mark1", mp.gameObject);
        mp.mark2 = UI("Mark2", mp.gameObject);
        mp.mark3 = UI("Mark3", mp.gameObject);
        coin = UI("Coin", hud).AddComponent<CoinManager>();
        // The coin count's Text sits on the Coin object itself, not on a child.
        coin.coinText = coin.gameObject.AddComponent<Text>();
        hpItem = UI("HPItemButton", hud).AddComponent<HPItemController>();
        // Click is used instead of Button so the item's own object becomes the hp button, with its
        // Qty text as a child.
        Click("hp", hpItem.gameObject, hpItem.OnClickHPItemButton);
        hpItem.hpQty = UI("Qty", hpItem.gameObject);
        hpItem.hpQtyText = hpItem.hpQty.AddComponent<Text>();
        mpItem = UI("MPItemButton", hud).AddComponent<MPItemController>();
        Click("mp", mpItem.gameObject, mpItem.OnClickMPItemButton);
        mpItem.mpQty = UI("Qty", mpItem.gameObject);
        mpItem.mpQtyText = mpItem.mpQty.AddComponent<Text>();
        GameObject joystick = UI("JoyStick", hud);
        // Placed at joystickCentre so that Game's drag offsets are measured from the joystick.
        joystick.GetComponent<RectTransform>().anchoredPosition = joystickCentre;
        joystick.AddComponent<JoyStickController>();
        // Named Pad under HUDPanel so that Game's press and release find it at
        // Canvas/HUDPanel/Pad.
        UI("Pad", hud).AddComponent<JoyStick1Controller>();
        Button("pause", hud, game.Pause);

        panels.gameOverPanel = UI("GameOverPanel", canvas, false);
        GameOverManager gameOver = panels.gameOverPanel.AddComponent<GameOverManager>();
        Button("replay", panels.gameOverPanel, gameOver.OnClickReplayButton);
        Button("home", panels.gameOverPanel, gameOver.OnClickHomeButton);

        panels.shopPanel = UI("ShopPanel", canvas, false);
        // The shop credits purchases to the same CoinManager that the HUD shows.
        panels.shopPanel.AddComponent<ShopManager>().coinManager = coin;
        Button("buycoins", panels.shopPanel, panels.ShowBuyCoinPanel);
        Button("closeshop", panels.shopPanel, panels.ShowHUDPanel);
        Button("restore", panels.shopPanel, purchaser.RestorePurchases);
        // Parented to ShopPanel, so this panel can be active in the hierarchy only while the shop
        // is too.
        panels.buyCoinPanel = UI("BuyCoinPanel", panels.shopPanel, false);
        // Lambdas are needed because BuyCoinPack takes the product ID; each pack button passes its
        // own.
        Button("pack1", panels.buyCoinPanel, () => purchaser.BuyCoinPack(Purchaser.productIDCoinPack1));
        Button("pack2", panels.buyCoinPanel, () => purchaser.BuyCoinPack(Purchaser.productIDCoinPack2));
        Button("pack3", panels.buyCoinPanel, () => purchaser.BuyCoinPack(Purchaser.productIDCoinPack3));
        Button("closecoins", panels.buyCoinPanel, panels.CloseBuyCoinPanel);

        panels.pausePanel = UI("PausePanel", canvas, false);
        PauseManager pause = panels.pausePanel.AddComponent<PauseManager>();
        Button("resume", panels.pausePanel, pause.OnClickResumeButton);
        Button("home", panels.pausePanel, pause.OnClickHomeButton);

        panels.story1Panel = UI("Story1Panel", canvas, false);
        panels.comingSoonPanel = UI("ComingSoonPanel", canvas, false);
        panels.welcomeText = UI("WelcomeText", canvas, false);
        panels.welcomeText.AddComponent<Text>();

        dialogue.dialoguePanel = UI("DialoguePanel", canvas, false);
        dialogue.dialogueText = dialogue.dialoguePanel.AddComponent<Text>();
        // DialogueManager.ShowDialogue picks from this list by index, so the order fixes which
        // line index 0 to 4 shows.
        dialogue.dialogues.AddRange(new[] {
            "Walk with the arrows or the joystick. Jump over the fire.",
            "Open chests: they hold better weapons.",
            "Magic and items fill up again here.",
            "Zzz... the next levels are coming soon.",
            "A long way still lies ahead."
        });
        Button("closedialogue", dialogue.dialoguePanel, dialogue.OnClickCloseButton);

        // Registered as removeads for the click command, then renamed so that AdsManager.RemoveAds
        // can find it at Canvas/RemoveAdsButton.
        GameObject removeAds = Button("removeads", canvas, purchaser.BuyRemoveAds);
        removeAds.name = "RemoveAdsButton";
        removeAds.AddComponent<RemoveAdsChecker>();

        PanelScaler scaler = UI("BackgroundPanel", canvas).AddComponent<PanelScaler>();
        // The scaler relates a 960 by 540 background to the 1280 by 720 canvas.
        scaler.parentCanvas = canvas.GetComponent<RectTransform>();
        scaler.targetObject = scaler.GetComponent<RectTransform>();
        scaler.targetObject.sizeDelta = new Vector2(960, 540);

        // One hero prefab serves as heroPrefab for both playable levels.
        GameObject hero = BuildHero();
        levelManager.levels.Add(BuildLevel(1, hero));
        levelManager.levels.Add(BuildLevel(2, hero));
        // The third level has no hero or ground: only an Animator and a LevelComingSoonController
        // numbered 3.
        GameObject comingSoon = Engine.Prefab(new GameObject("Level3"));
        comingSoon.AddComponent<Animator>();
        comingSoon.AddComponent<LevelComingSoonController>().levelNumber = 3;
        // The levels list ends up in the order level 1, level 2, level 3.
        levelManager.levels.Add(comingSoon);
        for (int i = 1; i <= 4; i++) {
            // Stories 1 to 4 are prefabs kept out of the scene; stories[i - 1] is the one just
            // added.
            levelManager.stories.Add(Engine.Prefab(new GameObject("Story" + i)));
            levelManager.stories[i - 1].AddComponent<StoryController>();
            levelManager.stories[i - 1].AddComponent<Animator>();
        }
    }

    // Children in the order HeroController counts on: the weapons first.
    private static GameObject BuildHero () {
        // The positional false is the trigger flag, so the hero's box collider is solid, and the
        // hero stays active as a prefab.
        GameObject hero = Engine.Prefab(Thing("Hero", null, "Player", false));
        HeroController heroController = hero.AddComponent<HeroController>();
        hero.AddComponent<Rigidbody2D>();
        // Ground starts true, so Game's per-frame animator step plays Walk until a script clears
        // it.
        hero.AddComponent<Animator>().SetBool("Ground", true);
        hero.AddComponent<AudioSource>();
        // The four weapons become the hero's first four children, Weapon0 to Weapon3, all
        // inactive.
        Weapon(hero, "Weapon0").AddComponent<Weapon0Controller>();
        Weapon(hero, "Weapon1").AddComponent<Weapon1Controller>();
        Weapon(hero, "Weapon2").AddComponent<Weapon2Controller>();
        Weapon(hero, "Weapon3").AddComponent<Weapon3Controller>();
        // Pil1 and Pil2 are inactive triggers, each tagged with its own name.
        Thing("Pil1", hero, "Pil1", active: false).AddComponent<Pil1Controller>();
        GameObject pil2 = Thing("Pil2", hero, "Pil2", active: false);
        pil2.AddComponent<Pil2Controller>();
        for (int i = 0; i < 4; i++) {
            // Four plain Fire children under Pil2, with no collider, all inactive.
            Place(new GameObject("Fire" + i), pil2, false);
        }
        heroController.boot = Thing("Boot", hero, "Boot", active: false);
        heroController.boot.AddComponent<BootController>();
        heroController.eff = Thing("Eff", hero, "Eff", active: false).AddComponent<EffController>();
        return hero;
    }

    /// <summary>
    /// Both playable levels share the ground, the level portal at x 12 and the hero start at x -2.
    /// Level 2 then gets the HP/MP filler and tip21 and returns early; only level 1 gets the rest.
    /// </summary>
    private static GameObject BuildLevel (int number, GameObject hero) {
        GameObject level = Engine.Prefab(new GameObject("Level" + number));
        LevelController levelController = level.AddComponent<LevelController>();
        levelController.levelNumber = number;
        levelController.heroPositionX = -2f;
        levelController.heroPrefab = hero;
        // The ground is solid (trigger false) and sits at the level's origin.
        Thing("Ground", level, trigger: false);
        Thing("LevelPortal", level).transform.localPosition = new Vector3(12, 0, 0);
        if (number == 2) {
            level.AddComponent<HPMPFiller>();
            Thing("tip21", level).AddComponent<TipController>().tipName = "tip21";
            return level;
        }
        Thing("tip11", level).AddComponent<TipController>().tipName = "tip11";
        Thing("UnderGround", level).transform.localPosition = new Vector3(0, -3, 0);
        Thing("Coin", level).transform.localPosition = new Vector3(-1, 0, 0);
        Thing("Coin", level).transform.localPosition = new Vector3(1, 0, 0);
        // The chest is solid and holds weapon 1.
        Thing("Chest", level, trigger: false).AddComponent<ChestController>().weapon = 1;
        EnemyController enemy = Thing("Enemy", level, trigger: false).AddComponent<EnemyController>();
        enemy.transform.localPosition = new Vector3(4, 0, 0);
        // The enemy's Attack child is what it passes to HeroController.UnderAttack as the
        // attacker.
        enemy.attack = Thing("Attack", enemy.gameObject);
        FireController fire = Thing("Fire", level).AddComponent<FireController>();
        fire.transform.localPosition = new Vector3(1.5f, 0, 0);
        fire.attackRate = 20;
        Thing("StairBottom", level).transform.localPosition = new Vector3(-1, 0, 0);
        Thing("StairTop", level).transform.localPosition = new Vector3(-1, 2, 0);
        Thing("Hole", level).transform.localPosition = new Vector3(0.5f, 0, 0);
        Thing("Shop", level).transform.localPosition = new Vector3(2, 0, 0);
        // Level 1 is laid out along x: stairs at -1, hole at 0.5, coins at -1 and 1, fire at 1.5,
        // shop at 2, portal at 2.7, enemy at 4, wall at 8.
        Thing("Portal", level).AddComponent<PortalController>().transform.localPosition = new Vector3(2.7f, 0, 0);
        Thing("Wall", level, trigger: false).transform.localPosition = new Vector3(8, 0, 0);
        return level;
    }

    private static GameObject Weapon (GameObject hero, string name) {
        // Each weapon is tagged with its own name and starts inactive.
        GameObject weapon = Thing(name, hero, name, active: false);
        weapon.AddComponent<SpriteRenderer>();
        return weapon;
    }

    // An object with a box collider, tagged with its name unless told otherwise.
    private static GameObject Thing (string name, GameObject parent, string tag = null, bool trigger = true, bool active = true) {
        // With no tag given the name is used, so Coin objects carry the Coin tag that Game's touch
        // command searches.
        var thing = new GameObject(name) { tag = tag ?? name };
        // Colliders are triggers unless the caller passes trigger: false.
        thing.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return Place(thing, parent, active);
    }

    private static GameObject UI (string name, GameObject parent, bool active = true) {
        var ui = new GameObject(name);
        // Adding RectTransform replaces the plain Transform, so later GetComponent<RectTransform>
        // calls on UI objects find it.
        ui.AddComponent<RectTransform>();
        return Place(ui, parent, active);
    }

    private static GameObject Place (GameObject gameObject, GameObject parent, bool active) {
        // With a null parent the object stays a scene root.
        if (parent != null) {
            gameObject.transform.parent = parent.transform;
        }
        gameObject.SetActive(active);
        return gameObject;
    }

    private static RectTransform Bar (GameObject parent) {
        // The bar is a child named Progress under the given parent, 200 by 20.
        RectTransform bar = UI("Progress", parent).GetComponent<RectTransform>();
        bar.sizeDelta = new Vector2(200, 20);
        return bar;
    }

    private static GameObject Button (string name, GameObject parent, Action onClick) {
        // Makes a new UI child named after the short name, so paths read like
        // Canvas/HomePanel/start.
        return Click(name, UI(name, parent), onClick);
    }

    private static GameObject Click (string name, GameObject gameObject, Action onClick) {
        Button button = gameObject.AddComponent<Button>();
        // Every button registered here becomes reachable by Game's click command under this short
        // name.
        button.onClick = onClick;
        buttons.Add(new KeyValuePair<string, Button>(name, button));
        // Returns the object so that a caller can rename it or add components, as the remove-ads
        // button does.
        return gameObject;
    }
}
