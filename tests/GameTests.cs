/*
 * Drives the game through the Play base's typed commands and checks what a player would see: which
 * panels show, the hero's velocity, position and animator flags, and the values held by the scene
 * builder's managers and saved preferences. Each test starts from the fresh run that the Play
 * constructor sets up, and most enter level one through NewGame first. Do sends the commands in
 * order, and the asserts then read state back through GameObject.Find, the hero helpers and
 * SceneBuilder's fields.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// One test for each thing the game does, as a player runs it from the start.
public class GameTests : Play {
    [Fact]
    public void NewGameTellsTheFirstStoryThenStartsLevelOneAfresh () {
        // A saved level 3 and 40 coins are set before the click, so the asserts below show that a
        // new game ignores them.
        PlayerPrefs.SetInt(LevelManager.keyLevelNumber, 3);
        PlayerPrefs.SetInt(CoinManager.keyCoin, 40);
        Do("click start");
        Assert.True(Showing("Story1Panel"));
        // The story panel gives way to the HUD when its animation's completion event is fired.
        Do("event AnimationOnComplete");
        Assert.True(Showing("HUDPanel"));
        Assert.Equal("Level 1", GameObject.Find("Canvas/WelcomeText").GetComponent<Text>().text);
        Assert.Equal(-2f, Hero.transform.position.x);
        // Expected in order: level 1, HP 100, MP 0, coins 0, one HP item, one MP item and weapon
        // 0.
        Assert.Equal(new[] { 1, 100, 0, 0, 1, 1, 0 }, new[] { SceneBuilder.levelManager.levelNumber, SceneBuilder.hp.HP,
            SceneBuilder.mp.MP, SceneBuilder.coin.Coin, SceneBuilder.hpItem.HPItem, SceneBuilder.mpItem.MPItem, HeroController.Weapon });
    }

    [Fact]
    public void ContinueShowsWhenASavedLevelIsAboveOneAndStartsItWithWhatWasSaved () {
        // On a fresh run no level is saved, so the continue button is absent.
        Assert.False(Showing("HomePanel/continue"));
        PlayerPrefs.SetInt(CoinManager.keyCoin, 15);
        PlayerPrefs.SetInt(HeroController.keyWeapon, 2);
        // ContinueAt saves level 2 and restarts, so the home screen is built again and reads the
        // coins and weapon saved just above.
        ContinueAt(2);
        Assert.Equal(2, SceneBuilder.levelManager.levelNumber);
        Assert.Equal(15, SceneBuilder.coin.Coin);
        Assert.Equal(2, HeroController.Weapon);
    }

    [Fact]
    public void ThePadWalksTheHeroAtThreeASecond () {
        NewGame();
        Do("press right", "wait 1");
        Assert.Equal(3f, HeroVelocity.x);
        // The hero starts at x -2, so one second at 3 a second ends near 1; the range accepts 1 to
        // 1.1 rather than an exact value.
        Assert.InRange(Hero.transform.position.x, 1f, 1.1f);
        // Releasing the pad stops the walk at once, with no slowing down.
        Do("release right");
        Assert.Equal(0f, HeroVelocity.x);
        Do("press left");
        Assert.Equal(-3f, HeroVelocity.x);
        // Walking left flips the hero through a negative x scale.
        Assert.True(Hero.transform.localScale.x < 0);
    }

    [Fact]
    public void TheJoystickWalksAndJumpsLikeThePad () {
        NewGame();
        // A 50-pixel drag to the right gives the same 3 a second as the pad.
        Do("drag 50 0");
        Assert.Equal(3f, HeroVelocity.x);
        Do("drop");
        Assert.Equal(0f, HeroVelocity.x);
        // A drag up and to the left both walks left and jumps.
        Do("drag -40 40", "wait 0.1");
        Assert.Equal(-3f, HeroVelocity.x);
        Assert.True(HeroVelocity.y > 0);
        Do("drop");
    }

    [Fact]
    public void JumpLeavesTheGroundAndLandingWalksOnInTheHeldDirection () {
        NewGame();
        Do("press jump");
        Assert.False(HeroAnimator.GetBool("Ground"));
        Assert.True(HeroVelocity.y > 0);
        // Right is pressed in the air but gives no horizontal speed; after landing, the still-held
        // right gives (3, 0).
        Do("press right");
        Assert.Equal(0f, HeroVelocity.x);
        Do("touch Ground");
        Assert.True(HeroAnimator.GetBool("Ground"));
        Assert.Equal(new Vector2(3, 0), HeroVelocity);
    }

    [Fact]
    public void StairsAreClimbedUpAndOffAtTheTopAndDownFromIt () {
        NewGame();
        // Pressing up at the foot of the stairs starts a climb: the body turns kinematic and moves
        // 2 a second straight up.
        Do("touch StairBottom", "press up");
        Assert.True(HeroAnimator.GetBool("Climb"));
        Assert.True(Hero.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(new Vector2(0, 2), HeroVelocity);
        // Leaving the bottom and touching the top ends the climb, and from there down climbs back
        // at 2 a second.
        Do("leave StairBottom", "touch StairTop");
        Assert.False(HeroAnimator.GetBool("Climb"));
        Do("release up", "press down");
        Assert.Equal(new Vector2(0, -2), HeroVelocity);
    }

    [Fact]
    public void AHoleHidesTheHeroUntilDownIsPressed () {
        NewGame();
        // Up at a hole hides the hero, a right press while hidden gives no walk, and down brings
        // the hero out.
        Do("touch Hole", "press up", "press right");
        Assert.True(HeroAnimator.GetBool("Hidden"));
        Assert.Equal(0f, HeroVelocity.x);
        Do("press down");
        Assert.False(HeroAnimator.GetBool("Hidden"));
    }

    [Fact]
    public void AShopOpensItsPanelAndClosesBackToTheHUD () {
        NewGame();
        // Up at a shop swaps the HUD for the shop panel; closing it and pressing down bring the
        // HUD back with the hero unhidden.
        Do("touch Shop", "press up");
        Assert.True(Showing("ShopPanel"));
        Assert.False(Showing("HUDPanel"));
        Do("click closeshop", "press down");
        Assert.True(Showing("HUDPanel"));
        Assert.False(HeroAnimator.GetBool("Hidden"));
    }

    [Fact]
    public void WeaponsAndTheBootTakeTheirAttackOffTheEnemy () {
        NewGame();
        // Enemy HP drops 10 for weapon 0 (to 90), 15 more for weapon 1 (to 75) and 10 for the boot
        // in the air (to 65).
        Do("press attack", "touch Enemy Weapon0");
        Assert.Equal(90, EnemyHP);
        // The chest between attacks switches to weapon 1, whose object is then seen more than 0.3
        // out along its local x.
        Do("wait 0.2", "touch Chest", "press attack", "wait 0.2");
        Assert.True(GameObject.Find("Weapon1").transform.localPosition.x > 0.3f);
        Do("touch Enemy Weapon1");
        Assert.Equal(75, EnemyHP);
        Do("wait 0.5");
        // Half a second later the thrown Weapon1 object is gone.
        Assert.Null(GameObject.Find("Weapon1"));
        Do("press jump", "press attack", "touch Enemy Boot");
        Assert.Equal(65, EnemyHP);
    }

    [Fact]
    public void AChestHandsTheHeroItsWeapon () {
        NewGame();
        Do("touch Chest");
        Assert.Equal(1, HeroController.Weapon);
    }

    [Fact]
    public void FullMagicSetsTheStrongestTriggerAndEmptiesMP () {
        NewGame();
        // With MP at 100 the strongest orange trigger is set and all of the MP is spent.
        SceneBuilder.mp.MP = 100;
        Do("press magic");
        Assert.True(HeroAnimator.GetBool("MagicOrange3"));
        Assert.Equal(0, SceneBuilder.mp.MP);
    }

    [Fact]
    public void ItemsFillHPAndMPUntilNoneAreLeft () {
        NewGame();
        // Fire takes HP from 100 to 80, the one HP item brings it back to 100 and the one MP item
        // takes MP from 0 to 34; with no HP item left its badge hides, and a second burn stays at
        // 80 after the click.
        Do("touch Fire", "click hp", "click mp");
        Assert.Equal(100, SceneBuilder.hp.HP);
        Assert.Equal(34, SceneBuilder.mp.MP);
        Assert.Equal(0, SceneBuilder.hpItem.HPItem);
        Assert.False(SceneBuilder.hpItem.hpQty.activeSelf);
        Do("touch Fire", "click hp");
        Assert.Equal(80, SceneBuilder.hp.HP);
    }

    [Fact]
    public void ACoinAddsFiveAndIsTakenAway () {
        NewGame();
        // A coin adds 5 and the touched one is removed, leaving exactly one object tagged Coin.
        Do("touch Coin");
        Assert.Equal(5, SceneBuilder.coin.Coin);
        Assert.Single(GameObject.FindGameObjectsWithTag("Coin"));
    }

    [Fact]
    public void HazardsHurtAndKnockBackAndFallingIsDeathWithAnAd () {
        NewGame();
        // Fire costs 20 HP and knocks the hero from -2 back to -2.1; the enemy then costs 10 more.
        Do("touch Fire");
        Assert.Equal(80, SceneBuilder.hp.HP);
        Assert.Equal(-2.1f, Hero.transform.position.x, 3);
        Do("touch Enemy");
        Assert.Equal(70, SceneBuilder.hp.HP);
        // Falling under the ground kills at once and shows game over, but the ad is shown only
        // after 1.1 seconds.
        Do("touch UnderGround");
        Assert.True(HeroAnimator.GetBool("Dead"));
        Assert.True(Showing("GameOverPanel"));
        Assert.Equal(0, Advertisement.shown);
        Do("wait 1.1");
        Assert.Equal(1, Advertisement.shown);
    }

    [Fact]
    public void GameOverReplaysTheLevelOrGoesHome () {
        NewGame();
        // Replay restarts the level without the 5 coins picked up before dying and clears Dead; a
        // second death then leads home.
        Do("touch Coin", "touch UnderGround", "click replay");
        Assert.True(Showing("HUDPanel"));
        Assert.Equal(0, SceneBuilder.coin.Coin);
        Assert.False(HeroAnimator.GetBool("Dead"));
        Do("touch UnderGround", "click home");
        Assert.True(Showing("HomePanel"));
    }

    [Fact]
    public void PauseStopsTimeUntilResumedOrGoesHome () {
        NewGame();
        // The x is read after a paused second and is passed after resume, so the held right press
        // lasts through the pause.
        Do("press right", "click pause", "wait 1");
        Assert.Equal(0f, Time.timeScale);
        float x = Hero.transform.position.x;
        Do("click resume");
        Assert.False(Showing("PausePanel"));
        Assert.True(Hero.transform.position.x > x);
        // Going home from pause puts timeScale back to 1.
        Do("click pause", "click home");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Showing("HomePanel"));
    }

    [Fact]
    public void AScreenPortalMovesTheCameraAndStepsTheHeroThrough () {
        NewGame();
        // The portal moves the camera to x 5.4 and puts the hero at -1.2.
        Do("touch Portal");
        Assert.Equal(5.4f, Camera.main.transform.position.x);
        Assert.Equal(-1.2f, Hero.transform.position.x, 3);
    }

    [Fact]
    public void TheLevelPortalSavesAndStartsTheNextLevel () {
        NewGame();
        // The coin and the chest from level one carry over: level 2 is saved, with 5 coins and
        // weapon 1.
        Do("touch Coin", "touch Chest", "touch LevelPortal");
        Assert.Equal(2, PlayerPrefs.GetInt(LevelManager.keyLevelNumber));
        Assert.Equal(2, SceneBuilder.levelManager.levelNumber);
        Assert.True(Showing("HUDPanel"));
        Assert.Equal(5, SceneBuilder.coin.Coin);
        Assert.Equal(1, HeroController.Weapon);
    }

    [Fact]
    public void ATipShowsItsDialogueOnce () {
        NewGame();
        // The tip shows dialogue 0; after it is closed, leaving and touching the same tip again
        // shows no dialogue.
        Do("touch tip11");
        Assert.Equal(DialogueManager.instance.dialogues[0], DialogueManager.instance.dialogueText.text);
        Do("click closedialogue");
        Assert.False(Showing("DialoguePanel"));
        Do("leave tip11", "touch tip11");
        Assert.False(Showing("DialoguePanel"));
    }

    [Fact]
    public void TheLastLevelIsComingSoonAndSleepsAfterItsDialogue () {
        // Level 3 shows ComingSoonPanel, its ShowDialogue event shows dialogue 3, and closing that
        // dialogue sets Sleep on the level object's animator.
        ContinueAt(3);
        Assert.True(Showing("ComingSoonPanel"));
        Do("event ShowDialogue");
        Assert.Equal(DialogueManager.instance.dialogues[3], DialogueManager.instance.dialogueText.text);
        Do("click closedialogue");
        Assert.True(GameObject.Find("Level3(Clone)").GetComponent<Animator>().GetBool("Sleep"));
    }

    [Fact]
    public void TheStoreAnswersUnpaidAndCannotRestoreHere () {
        NewGame();
        // Output captures what the commands print: the declined payment reaches OnPurchaseFailed,
        // and restore reports no support on this Linux platform.
        string said = Output("touch Shop", "press up", "click buycoins", "click pack1", "click restore");
        Assert.Contains("OnPurchaseFailed", said);
        Assert.Contains("Not supported on this platform", said);
        Assert.Equal(0, SceneBuilder.coin.Coin);
    }

    [Fact]
    public void LevelTwoFillsHPAndMP () {
        NewGame();
        // Fire lowers HP first, so the refill to 100 on reaching level two can be seen.
        Do("touch Fire", "touch LevelPortal");
        Assert.Equal(100, SceneBuilder.hp.HP);
        Assert.Equal(100, SceneBuilder.mp.MP);
    }

    [Fact]
    public void PanelsOpenAndCloseAndTheScaledOneFitsTheCanvas () {
        // The background panel's x scale is 1280 / 960, about 1.333.
        Assert.Equal(1280f / 960, GameObject.Find("Canvas/BackgroundPanel").transform.localScale.x);
        Do("click settings");
        Assert.True(Showing("SettingsPanel"));
        NewGame();
        Do("touch Shop", "press up", "click buycoins");
        Assert.True(Showing("ShopPanel/BuyCoinPanel"));
        Do("click closecoins");
        Assert.False(Showing("ShopPanel/BuyCoinPanel"));
    }

    [Fact]
    public void TheFireAndTheEnemyPatrolToAndFro () {
        NewGame();
        Transform fire = GameObject.Find("Fire").transform, enemy = GameObject.Find("Enemy").transform;
        float fireX = fire.position.x, enemyX = enemy.position.x;
        Do("wait 1");
        // After one second both have moved left, and over the next two seconds both end further
        // right, so each has turned back.
        Assert.True(fire.position.x < fireX && enemy.position.x < enemyX);
        fireX = fire.position.x;
        enemyX = enemy.position.x;
        Do("wait 2");
        Assert.True(fire.position.x > fireX && enemy.position.x > enemyX);
    }

    [Fact]
    public void EachStoryPlaysOnce () {
        NewGame();
        Assert.True(Showing("HUDPanel"));
        // The first story saves index 1; continuing at level 8 shows the story panel with a Story2
        // instance and saves index 2.
        Assert.Equal(1, PlayerPrefs.GetInt(LevelManager.keyStoryIndex));
        ContinueAt(8);
        Assert.True(Showing("Story1Panel"));
        Assert.NotNull(GameObject.Find("Story2(Clone)"));
        Assert.Equal(2, PlayerPrefs.GetInt(LevelManager.keyStoryIndex));
    }
}
