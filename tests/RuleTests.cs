/*
 * Checks limits and side branches: HP and MP bounds, the magic thresholds, the chest's weapon
 * order, the later stories, paid purchases, guards on hurting and turning, and ignored movement
 * input. Each test starts from a fresh run set up by the Play base, then reads state back from the
 * scene builder's managers and the hero.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the game rests on, where no test in GameTests takes that path.
public class RuleTests : Play {
    [Fact]
    public void HPAndMPStayWithinZeroAndAHundred () {
        NewGame();
        SceneBuilder.mp.MP = 80;
        // An MP of 80 plus the item's 34 would make 114, which is capped at 100.
        Do("click mp");
        Assert.Equal(100, SceneBuilder.mp.MP);
        SceneBuilder.hp.HP = 10;
        // HP 10 minus the fire's 20 stops at 0 and ends the game.
        Do("touch Fire");
        Assert.Equal(0, SceneBuilder.hp.HP);
        Assert.True(Showing("GameOverPanel"));
    }

    [Fact]
    public void ALevelLoadsWithAtLeastTwentyHP () {
        // A saved HP of 5 is raised to 20 when level 3 loads.
        PlayerPrefs.SetInt(HPManager.keyHP, 5);
        ContinueAt(3);
        Assert.Equal(20, SceneBuilder.hp.HP);
    }

    [Fact]
    public void MagicAboveTwoThirdsSendsPil2AboveAThirdPil1AndNoLessAnything () {
        NewGame();
        // At 67 MP the second orange spell is cast and its Pil2 removes the enemy; at 34 the
        // second blue spell spawns Pil1 and empties MP; at 33 nothing is spent.
        SceneBuilder.mp.MP = 67;
        Do("press magic", "wait 0.5", "touch Enemy Pil2");
        Assert.True(HeroAnimator.GetBool("MagicOrange2"));
        Assert.Null(GameObject.FindGameObjectWithTag("Enemy"));
        ContinueAt(2);
        SceneBuilder.mp.MP = 34;
        Do("press magic", "wait 0.5");
        Assert.True(HeroAnimator.GetBool("MagicBlue2"));
        Assert.NotNull(GameObject.Find("Pil1"));
        Assert.Equal(0, SceneBuilder.mp.MP);
        SceneBuilder.mp.MP = 33;
        Do("press magic");
        Assert.Equal(33, SceneBuilder.mp.MP);
    }

    [Fact]
    public void AChestNeverLowersTheWeapon () {
        NewGame();
        // Weapon 3 is kept when the chest, which gives weapon 1, is touched.
        HeroController.Weapon = 3;
        Do("touch Chest");
        Assert.Equal(3, HeroController.Weapon);
    }

    [Theory]
    [InlineData(15, 2)]
    [InlineData(22, 3)]
    public void TheLaterStoriesPlayBeforeTheirLevelsInTurn (int level, int storyIndex) {
        // Level 15 with index 2 plays Story3, and level 22 with index 3 plays Story4; each saves
        // the index one higher.
        PlayerPrefs.SetInt(LevelManager.keyStoryIndex, storyIndex);
        ContinueAt(level);
        Assert.NotNull(GameObject.Find("Story" + (storyIndex + 1) + "(Clone)"));
        Assert.Equal(storyIndex + 1, PlayerPrefs.GetInt(LevelManager.keyStoryIndex));
    }

    [Fact]
    public void PaidCoinPacksAreKeptAndPaidRemoveAdsEndsInterstitials () {
        // Set before the game starts, so every store request in this test is paid; the three packs
        // together save 1800 coins.
        UnityPurchasing.approvesPurchases = true;
        NewGame();
        Do("touch Shop", "press up", "click buycoins", "click pack1", "click pack2", "click pack3");
        Assert.Equal(1800, PlayerPrefs.GetInt(CoinManager.keyCoin));
        Do("click removeads");
        Assert.False(GameObject.Find("Canvas/RemoveAdsButton").GetComponent<Button>().interactable);
        // After remove ads is bought, a death followed by 1.1 seconds still shows game over but no
        // ad.
        Do("click closecoins", "click closeshop", "press down", "touch UnderGround", "wait 1.1");
        Assert.True(Showing("GameOverPanel"));
        Assert.Equal(0, Advertisement.shown);
    }

    [Fact]
    public void NoHurtWhileMagicPlaysAndNoKnockBackOffScreen () {
        NewGame();
        // While layer 2 plays a magic state, fire does no hurt; back at Idle, after the screen
        // portal, fire costs 20 but does not move the hero.
        HeroAnimator.Play("MagicBlue1", 2);
        Do("touch Fire");
        Assert.Equal(100, SceneBuilder.hp.HP);
        HeroAnimator.Play("Idle", 2);
        Do("touch Portal");
        float x = Hero.transform.position.x;
        Do("touch Fire");
        Assert.Equal(80, SceneBuilder.hp.HP);
        Assert.Equal(x, Hero.transform.position.x);
    }

    [Fact]
    public void TheEnemyTurnsOnceAtAPortalUntilItLeaves () {
        NewGame();
        Transform enemy = GameObject.Find("Enemy").transform;
        // Two touches in a row turn the enemy only once, so it heads right; leaving and touching
        // again turns it back left.
        Do("touch Portal Enemy", "touch Portal Enemy");
        float x = enemy.position.x;
        Do("wait 0.2");
        Assert.True(enemy.position.x > x);
        Do("leave Portal Enemy", "touch Portal Enemy");
        x = enemy.position.x;
        Do("wait 0.2");
        Assert.True(enemy.position.x < x);
    }

    [Fact]
    public void NoWalkingWhileClimbingNorWithAFingerOffTheJoystick () {
        NewGame();
        // A 200-pixel drag gives no walk, unlike the 50-pixel drag in GameTests.
        Do("drag 200 0");
        Assert.Equal(0f, HeroVelocity.x);
        // While climbing, a right press adds nothing to the (0, 2) climb.
        Do("drop", "touch StairBottom", "press up", "press right");
        Assert.Equal(new Vector2(0, 2), HeroVelocity);
    }
}
