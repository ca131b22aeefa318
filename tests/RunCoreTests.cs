/*
 * Tests a running level. ToRun boots a new player and clicks through the main menu, stage and item
 * screens until the run scene loads and the distance is above zero. Touch simulates contact with
 * an item of the given type and waits 0.2 s for its effects. Tests then read GameManager,
 * PlayerController and the current animation clip. Their waits are timed to skill durations and to
 * the spacing the tests leave between hits.
 */
using System;
using UnityEngine;
using Xunit;
using static GameHarness;

public class RunCoreTests
{
    static GameManager Game { get { return GameManager.instance; } }
    static PlayerController Player { get { return PlayerController.instance; } }
    /// <summary>
    /// The name of the method held as the current animation state, so tests compare against method
    /// names such as Run or Hit.
    /// </summary>
    static string Clip { get { return PlayerAnimationManager.instance.animationState.Method.Name; } }

    /// <summary>A new player from the login through the stage and item screens into a run.</summary>
    static void ToRun()
    {
        Boot();
        PlayToMainMenu();
        Click("MainUI/LG_Btn_PlayGame");
        Until(() => Active("ChangeCheckpointUI/LG_Btn_PlayGame") != null && !LoadWaitingView.instance.gameObject.activeSelf);
        Click("ChangeCheckpointUI/LG_Btn_PlayGame");
        Until(() => Active("ChangeItemUI/LG_Btn_PlayGame") != null && !LoadWaitingView.instance.gameObject.activeSelf);
        Click("ChangeItemUI/LG_Btn_PlayGame");
        // A distance above zero shows that the run has started moving.
        Until(() => Application.loadedLevelName == "RunScene" && GameManager.instance != null && Game.distance > 0);
    }

    static void Touch(string type)
    {
        Program.Touch(type);
        Wait(0.2f);
    }

    static bool Shown(string name) { return Active(name) != null; }

    [Fact]
    public void CollectedItemsRaiseTheirCountsAndTheScore()
    {
        ToRun();
        float score = Game.TotalScore;
        Touch("Coin");
        Assert.Equal(1, Game.coin);
        // The ≥ allows score gained from the run itself beyond the item's own.
        Assert.True(Game.TotalScore >= score + Game.coinScore);
        score = Game.TotalScore;
        Touch("RedBull");
        Assert.True(Game.TotalScore >= score + 50);
        score = Game.TotalScore;
        Touch("mutton");
        Assert.True(Game.TotalScore >= score + 100);
        Touch("Note");
        Assert.Equal(10, Game.RainbowScore);
        Touch("MoneyBox");
        Assert.Equal(1, Game.MoneyBoxNum);
        Touch("BeerYellow");
        Touch("BeerBack");
        Assert.Equal(2, Game.BeerScore);
        // Two beers give a BeerScore of 2 and cost no HP.
        Assert.Equal(100, Game.iLife);
    }

    [Fact]
    public void SkillItemsShowTheirBarAndEndByThemselves()
    {
        ToRun();
        Touch("ItemMagnet");
        Touch("ItemSprint");
        Touch("NoDie");
        Touch("ItemMultiply");
        Touch("ItemFlyAway");
        Touch("ItemJump");
        Assert.Equal(CharacterState.ShowSuperMan, Player.characterState);
        Assert.True(Player.isMultiply && Player.isFlyAway && Player.timeNoDie > 0 && Player.gameingSpeed == 23);
        Assert.Equal(2, Game.multiplyValue);
        foreach (string bar in new[] { "LG_Spr_CiTieBar", "LG_Spr_AddSpeedBar", "LG_Spr_NodieBar", "LG_Spr_MultiplyBar" })
            Assert.True(Shown(bar), bar);
        // Eleven seconds outlast every skill here. Afterwards the bars are gone, speed is back to
        // 10 and the multiplier to 1.
        Wait(11);
        foreach (string bar in new[] { "LG_Spr_CiTieBar", "LG_Spr_AddSpeedBar", "LG_Spr_NodieBar", "LG_Spr_MultiplyBar" })
            Assert.False(Shown(bar), bar);
        Assert.Equal(CharacterState.Normal, Player.characterState);
        Assert.False(Player.isMultiply || Player.isFlyAway || Player.timeNoDie > 0 || Player.magnetRange.activeSelf);
        Assert.Equal(10, Player.gameingSpeed);
        Assert.Equal(1, Game.multiplyValue);
    }

    [Fact]
    public void AnObstacleTakesHpUnlessASkillProtectsAndAReBloodHeals()
    {
        ToRun();
        Touch("Barricade");
        // A barricade takes 20 HP: 100 → 80.
        Assert.Equal(80, Game.iLife);
        Assert.Equal("80/100", Label("LG_Lbl_HpBarNum"));
        Assert.False(Shown("LG_Spr_Hp5"));
        Assert.Equal("Hit", Clip);
        // The next touch comes 3.5 s later, the same spacing the lethal test uses between hits.
        Wait(3.5f);
        Touch("NoDie");
        // Called without the wait so the rock can be found at once, then waited on.
        Program.Touch("Rock");
        GameObject rock = Array.Find(UnityEngine.Object.FindObjectsOfType<ItemSingleScript>(), i => i.itemType == ItemType.Rock).gameObject;
        Wait(0.2f);
        Assert.Equal(80, Game.iLife);
        // Under NoDie the rock takes no HP and is pushed along z at 50.
        Assert.Equal(50, rock.GetComponent<Rigidbody>().velocity.z);
        Touch("ReBlood");
        Assert.Equal(100, Game.iLife);
        Assert.True(Shown("LG_Spr_Hp5"));
    }

    [Fact]
    public void SoundsAreAskedForOnTouch()
    {
        ToRun();
        AudioSource effects = AudioController.instance.m_effectAudioSource;
        // A baseline, so earlier sounds are not counted.
        int count = effects.oneShotCount;
        Touch("Coin");
        Touch("ItemMagnet");
        Touch("Barricade");
        // Three touches add one one-shot sound each.
        Assert.Equal(count + 3, effects.oneShotCount);
    }

    [Fact]
    public void TheAnimationFollowsThePlayersState()
    {
        ToRun();
        Assert.Equal("Run", Clip);
        Assert.True(PlayerAnimationManager.instance.animation.IsPlaying("run"));
        Touch("ItemMagnet");
        Wait(0.1f);
        Assert.Equal("CitieRun", Clip);
        Wait(11);
        // HeightJump and DownLoop each go back to Run within a second.
        Player.HeightJump(20);
        Wait(0.1f);
        Assert.Equal("HeightJump", Clip);
        Wait(1);
        Assert.Equal("Run", Clip);
        Player.DownLoop(25, 2);
        Wait(0.5f);
        Assert.Equal("Downloop", Clip);
        Wait(1);
        Assert.Equal("Run", Clip);
        Assert.False(Player.isSlide);
        CommonData.now_car = new LGCarInfo(null) { iType = 1, fLasttime = 4, fSpeed = 20 };
        for (int i = 0; i < 51; i++)
            ItemSkillRightManager.instance.SetSkillBarAdd();
        Wait(2.2f);
        Assert.Equal("RoleCarRun", Clip);
        Assert.True(PlayerAnimationManager.instance.animation.IsPlaying("car1_run"));
        // By 2.2 + 2 = 4.2 s the 4 s car time has passed, so the clip is Run again.
        Wait(2);
        Assert.Equal("Run", Clip);
        // the golden microphone's mode ends in its airborne loop
        PlayerAnimationManager.instance.animationState = PlayerAnimationManager.instance.SkillJumpLoop;
        Wait(0.2f);
        Assert.Equal("Run", Clip);
    }

    [Fact]
    public void ALethalHitPlaysDeathAndOpensTheReviveScreen()
    {
        ToRun();
        for (int i = 0; i < 4; i++)
        {
            Touch("Barricade");
            Wait(3.5f);
        }
        // Four hits of 20 each: 100 − 80 = 20. The fifth is lethal.
        Assert.Equal(20, Game.iLife);
        float distance = Game.distance;
        Touch("Barricade");
        Assert.Equal("Dead", Clip);
        Assert.Equal(0, Game.speed);
        Wait(1.2f);
        Assert.True(Shown("ResurrectionUI"));
        // The distance grows by less than 1 after death, so the run has stopped.
        Assert.True(Game.distance - distance < 1);
    }

    [Fact]
    public void DamageScalesWithTheDifficulty()
    {
        ToRun();
        // A tiny levelDistance raises the difficulty within the 0.1 s wait.
        InfiniteRoadSystem.instance.levelDistance = 0.0001f;
        Wait(0.1f);
        Touch("Barricade");
        // (20 × 1.5 + 5) × 1.2 = 42, leaving 58 HP.
        Assert.Equal(100 - (20 * 1.5f + 5) * 1.2f, Game.iLife);
    }

    [Fact]
    public void AStarIsHiddenAndANoteDoesNoDamage()
    {
        ToRun();
        Touch("Star");
        Assert.Empty(Array.FindAll(UnityEngine.Object.FindObjectsOfType<ItemSingleScript>(), i => i.itemType == ItemType.Star && i.gameObject.activeInHierarchy));
        Touch("Note");
        Assert.Equal(100, Game.iLife);
    }

    [Fact]
    public void PauseStopsTheDistanceAndRelaxClipsPlayTheirOwn()
    {
        ToRun();
        Game.Pause(true);
        float distance = Game.distance;
        Wait(1);
        // The distance is frozen while paused. After unpausing it grows by more than 5 in one
        // second.
        Assert.Equal(distance, Game.distance);
        Game.Pause(false);
        Wait(1);
        Assert.True(Game.distance > distance + 5);
        PlayerAnimationManager.instance.Relax3();
        Assert.True(PlayerAnimationManager.instance.animation.IsPlaying("relax3"));
    }
}
