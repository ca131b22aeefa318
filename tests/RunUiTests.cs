/*
 * Exercises the run scene and what follows it: pause and resume, the revive screen, the results
 * with their server credits, the random offer after a run, and the HP bar. ToRun builds each
 * player from a new device id and reaches a run either online through the stage and item screens,
 * or offline by loading RunScene straight from local data. Die kills the player through
 * GameManager, and ToResults declines the revive, so most tests chain ToRun, then Die or
 * ToResults, then button clicks. Server.Game.Refused and direct SendMessage calls let some tests
 * provoke server refusals and check how the client reports them. Tasks and buff lists are injected
 * into GameManager and CommonData to check how the pause and results rows count them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LG;
using UnityEngine;
using Xunit;
using static GameHarness;

public class RunUiTests
{
    /// <summary>
    /// Device id of the current player, replaced on each ToRun.
    /// </summary>
    string m_dev;

    GameServer.Player Me { get { return Server.Game.FindPlayer(m_dev); } }

    /// <summary>
    /// The live GameManager of the loaded run scene.
    /// </summary>
    static GameManager Run { get { return GameManager.instance; } }

    /// <summary>A player logged in (online through role choice and sign-in, offline from the local data), then in a run.</summary>
    void ToRun(bool network = true)
    {
        // A new id on each call, so each run belongs to a fresh server player.
        m_dev = Guid.NewGuid().ToString("N");
        Boot(m_dev, network);
        if (!network)
            Click("CommonPromptUI/LG_Btn_OkBtn");
        PlayToMainMenu();
        if (network)
            PlayFromTheMainMenu();
        else
        {
            // Offline, the stage and item screens are skipped and the run scene is loaded
            // directly.
            Application.LoadLevel("RunScene");
            Wait(0.5f);
        }
    }

    static void PlayFromTheMainMenu()
    {
        Click("MainUI/LG_Btn_PlayGame");
        // Each click waits for the loading overlay to close, since the next button appears while
        // the screen is still loading.
        Until(() => Active("ChangeCheckpointUI/LG_Btn_PlayGame") != null && !LoadWaitingView.instance.gameObject.activeSelf);
        Click("ChangeCheckpointUI/LG_Btn_PlayGame");
        Until(() => Active("ChangeItemUI/LG_Btn_PlayGame") != null && !LoadWaitingView.instance.gameObject.activeSelf);
        Click("ChangeItemUI/LG_Btn_PlayGame");
        Until(() => Application.loadedLevelName == "RunScene");
        Wait(0.5f);
    }

    static void Die()
    {
        // Removes the whole remaining life and asks the GameManager to check for death, so the
        // revive screen opens without a collision.
        Run.LossHp(Run.iLife);
        Run.IsDead();
        Until(() => Active("ResurrectionUI") != null);
    }

    void ToResults()
    {
        Die();
        // Declining the revive leads to the results; the helper waits until they show and the
        // overlay is hidden.
        Click("LG_Btn_NoUse");
        Until(() => Active("ResultsUI") != null && !LoadWaitingView.instance.gameObject.activeSelf);
    }

    void RunScoringBackToTheMainMenu(float score)
    {
        ToRun();
        // The score is set before dying, so the results and the server receive it.
        Run.TotalScore = score;
        ToResults();
        Click("LG_Btn_BackBtn");
        Until(() => Active("MainUI/LG_Btn_PlayGame") != null);
    }

    static StopTaskItemInfo[] Rows(string list) { return Active(list).GetComponentsInChildren<StopTaskItemInfo>(); }

    /// <summary>
    /// Unlike Active, this searches inactive labels too and matches by name under the given row.
    /// </summary>
    static string Lab(Component c, string name) { return c.GetComponentsInChildren<UILabel>(true).First(l => l.name == name).text; }

    static string Spr(string name) { return Active(name).GetComponent<UISprite>().spriteName; }

    [Fact]
    public void PauseShowsTheTasksLiveAndBackResumesAfterTheCountdown()
    {
        ToRun();
        Run.coin = 120;
        Click("LG_Btn_Stop");
        // Pausing stops game time completely.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("0/30", Label("StopUI/LG_Go_StopWin/LG_Lbl_FinishNum"));
        StopTaskItemInfo[] rows = Rows("StopUI/LG_Go_StopWin/LG_Go_TaskList");
        Assert.Equal(5, rows.Length);
        // The first task row shows 0 of 3, the second the 120 coins just set, and the third the
        // distance cut to an int.
        Assert.Equal(new[] { "0", "3" }, new[] { Lab(rows[0], "LG_Lbl_NowNumLabel"), Lab(rows[0], "LG_Lbl_NowSumLabel") });
        Assert.Equal("120", Lab(rows[1], "LG_Lbl_NowNumLabel"));
        Assert.Equal(((int)Run.distance).ToString(), Lab(rows[2], "LG_Lbl_NowNumLabel"));
        float distance = Run.distance;
        Wait(1);
        // The distance does not change during a second of pause.
        Assert.Equal(distance, Run.distance);

        Click("LG_Btn_Back");
        // Back starts a countdown that shows the first sprite, is on the second after 1.2 s, and
        // keeps timeScale at 0 until it ends.
        Assert.Equal("stop_CD_01", Spr("LG_Spr_StopCD"));
        Wait(1.2f);
        Assert.Equal("stop_CD_02", Spr("LG_Spr_StopCD"));
        Assert.Equal(0, Time.timeScale);
        // Time resumes within 5 s, the countdown sprite goes, and the distance grows again.
        Until(() => Time.timeScale == 1, 5);
        Assert.Null(Active("LG_Spr_StopCD"));
        Wait(0.5f);
        Assert.True(Run.distance > distance);
    }

    [Fact]
    public void HomeLeavesTheRunForTheMainMenu()
    {
        ToRun();
        Click("LG_Btn_Stop");
        Click("LG_Btn_Home");
        Until(() => Active("MainUI/LG_Btn_PlayGame") != null);
        Assert.Equal("UIScene", Application.loadedLevelName);
        // Home returns to the main menu with the login panel closed and normal time restored.
        Assert.False(UIController.instance.m_go_Login.activeSelf);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AtZeroHpTheReviveScreenCountsDownThenTheResultsShow()
    {
        ToRun();
        Die();
        // The revive countdown shows sprite 01, then sprite 03 after 2.1 s, with no results yet;
        // the results replace it within 8 s.
        Assert.Equal("resurrection_num_01", Spr("LG_Spr_ResurrectionCD"));
        Wait(2.1f);
        Assert.Equal("resurrection_num_03", Spr("LG_Spr_ResurrectionCD"));
        Assert.Null(Active("ResultsUI"));
        Until(() => Active("ResultsUI") != null, 8);
        Assert.Null(Active("ResurrectionUI"));
    }

    [Fact]
    public void YesGoesToBillingAndUnpaidNothingRevives()
    {
        ToRun();
        Die();
        // Yes opens the loading overlay for billing; seven seconds later, with nothing paid, the
        // player is still dead and the revive screen is still up.
        Click("LG_Btn_YesUse");
        Assert.True(LoadWaitingView.instance.gameObject.activeSelf);
        Wait(7);
        Assert.True(Run.iLife <= 0);
        Assert.NotNull(Active("ResurrectionUI"));
        Assert.Null(Active("ResultsUI"));
    }

    [Fact]
    public void AtTutorialStepFiveYesIsFreeAndTheRunGoesOn()
    {
        ToRun();
        // The tutorial key is set after the run starts and before dying.
        PlayerPrefs.SetInt("NowNewGuideKey", 5);
        Die();
        // At key 5 the revive screen shows tutorial text 900020 instead of the normal offer.
        Assert.Equal(Text(900020), Label("LG_Go_PromptWin/LG_Lbl_PromptInfo"));
        Click("LG_Btn_YesUse");
        Until(() => Run.iLife > 0 && Active("ResurrectionUI") == null);
        // The free revive restores life, closes the screen, advances the key to 6, and the run
        // moves on.
        Assert.Equal(6, PlayerPrefs.GetInt("NowNewGuideKey"));
        float distance = Run.distance;
        Wait(0.5f);
        Assert.True(Run.distance > distance);
    }

    [Fact]
    public void AtTutorialStepFiveARefusedFreeReviveSaysWhyAndPointsAtYesAgain()
    {
        ToRun();
        // The server refuses this route for the rest of the test, as the busy message checked
        // below shows.
        Server.Game.Refused.Add("user.tutorialHandler.finish");
        PlayerPrefs.SetInt("NowNewGuideKey", 5);
        Die();
        Click("LG_Btn_YesUse");
        Until(() => Active("CommonPromptUI/LG_Lbl_PromptInfo") != null && Label("CommonPromptUI/LG_Lbl_PromptInfo") == "The server is busy, try again later.");
        // The refusal closes the overlay before the message shows.
        Assert.False(LoadWaitingView.instance.gameObject.activeSelf);
        Click("CommonPromptUI/LG_Btn_OkBtn");
        Assert.Equal(Text(900021), Label("LG_Go_LeftPromptWin/LG_Lbl_LeftPromptInfo"));
        // After OK, the left-hand hint shows text 900021 and the arrow points at Yes again.
        Assert.NotNull(Active("LG_Go_ArowIcon"));
    }

    [Fact]
    public void ResultsCountUpAndTheServerCreditsSilverAndExpWithALevelUp()
    {
        ToRun();
        Me.TutorialStep = 20;   // past the tour, whose own tasks would list first
        int silver = Me.Silver;
        Run.coin = 50;
        Run.TotalScore = 45000;
        ToResults();
        // Both totals include the results' bonus values Addcoin and AddTotalScore.
        int coins = (int)Run.coin + (int)Run.Addcoin, score = (int)Run.TotalScore + (int)Run.AddTotalScore;
        Until(() => Label("LG_Lbl_GetScoreNum") == score.ToString() && Label("LG_Lbl_MoneyNum") == coins.ToString());
        Assert.Equal("+1%", Label("LG_Lbl_TotalScoreAddNum"));
        // EXP from 0 through Lv 1 (100) and Lv 2 (300) to the rest of Lv 3's 600
        Assert.Equal(new[] { silver + coins, 3, score / 90 - 400 }, new[] { Me.Silver, Me.Lv, Me.Exp });
        // Integer division gives the percentage shown: 105 * 100 / 600 = 17, shown as "17%".
        Assert.Equal(new[] { "3", (score / 90 - 400) * 100 / 600 + "%" }, new[] { Label("ResultsUI/LG_Lbl_LvNum"), Label("ResultsUI/LG_Lbl_ExpNum") });
        Assert.Equal(score.ToString(), Label("LG_Lbl_MyMaxScoreNum"));
        StopTaskItemInfo[] rows = Rows("ResultsUI/LG_Go_TaskList");
        // The first task row shows 1 and the second the 50 coins.
        Assert.Equal(new[] { "1", "50" }, new[] { Lab(rows[0], "LG_Lbl_NowNumLabel"), Lab(rows[1], "LG_Lbl_NowNumLabel") });
    }

    [Fact]
    public void ARunsScoreOpensTheStagesItReaches()
    {
        // A 6000 run leaves stage 1 selected, opens stage 2 and keeps stage 3 locked.
        RunScoringBackToTheMainMenu(6000);
        Click("MainUI/LG_Btn_PlayGame");
        CheckpointItemInfo[] stages = null;
        Until(() => Active("LG_Go_CheckpointList") != null && (stages = Active("LG_Go_CheckpointList").GetComponentsInChildren<CheckpointItemInfo>()).Length == 3);
        Assert.Equal(new[] { ItemState.Change, ItemState.Normal, ItemState.Lock }, stages.Select(s => s.myState));
    }

    [Fact]
    public void ARunsRankPointsRaiseTheGroupAndReachTheSecondReward()
    {
        RunScoringBackToTheMainMenu(10000);
        Click("LG_Btn_Trophybg");
        Until(() => Active("InputName") != null);
        // The name is built from the device id, so it differs from player to player.
        Active("LG_Go_InputName").GetComponent<UIInput>().value = "R" + m_dev.Substring(0, 8);
        Click("InputName/LG_Btn_OkBtn");
        Until(() => Active("LG_Go_RankItem(Clone)") != null);
        // The run's rank points put the player in group 02, and the label shows the server's
        // RankPoint.
        Assert.Equal("rank_group_02", Spr("LG_Spr_GroupIcon"));
        Assert.Equal(Me.RankPoint.ToString(), Label("LG_Labl_GroupScore"));
        Click("LG_Btn_RewardBtn");
        Until(() => Active("RankRewardUI") != null);
        // The second reward is marked reached; claiming it adds 10 diamonds (Emoney) on the
        // server.
        Assert.NotNull(Active("LG_Go_Reward2/LG_Spr_Finish"));
        int emoney = Me.Emoney;
        Click("LG_Btn_GetRewardBtn");
        Until(() => Prompt(100025));
        Assert.Equal(emoney + 10, Me.Emoney);
    }

    [Fact]
    public void ResultButtonsGoBackUpgradeRestartAndShare()
    {
        ToRun();
        ToResults();
        Click("LG_Btn_ShareBtn");
        Wait(0.5f);
        // Share records a share result of 1.
        Assert.Equal(1, CommonFuntion.iShareResult);
        int energy = Me.Action;
        Click("LG_Btn_ReStartBtn");
        Until(() => Active("ResultsUI") == null && !LoadWaitingView.instance.gameObject.activeSelf);
        // Restart spends one server energy and copies the server's next-energy time to within 2 s,
        // then begins a new run with life and a near-zero score.
        Assert.Equal(energy - 1, Me.Action);
        Assert.True(Math.Abs((CommonData.m_RecoveryTime - Me.ActionNext).TotalSeconds) < 2);
        Assert.True(Run.iLife > 0 && Run.TotalScore < 100);

        ToResults();
        Click("LG_Btn_UpRoleBtn");
        Until(() => UIController.instance != null && UIController.instance.m_go_RoleUI.activeSelf);
        // Upgrade returns to the UI scene with the role screen open over the main menu.
        Assert.True(UIController.instance.m_go_MainUI.activeSelf);

        // The run scene is reloaded directly for the third path, since the UI scene is now loaded.
        Application.LoadLevel("RunScene");
        Wait(0.5f);
        ToResults();
        Click("LG_Btn_BackBtn");
        Until(() => Active("MainUI/LG_Btn_PlayGame") != null);
        Assert.False(UIController.instance.m_go_RoleUI.activeSelf);
        // Back reaches the main menu with neither the role screen nor the offer open.
        Assert.False(UIController.instance.m_go_RangeBuyUI.activeSelf);
    }

    [Fact]
    public void ARefusedRunEndClosesTheWaitingViewAndSaysWhy()
    {
        ToRun();
        Server.Game.Refused.Add("fight.fightHandler.end");
        Die();
        Click("LG_Btn_NoUse");
        Until(() => Active("CommonPromptUI/LG_Lbl_PromptInfo") != null);
        Assert.Equal("The server is busy, try again later.", Label("CommonPromptUI/LG_Lbl_PromptInfo"));
        Assert.False(LoadWaitingView.instance.gameObject.activeSelf);
    }

    [Fact]
    public void RandomOfferShowsOneOfferAndOkOrBackCloseIt()
    {
        m_dev = Guid.NewGuid().ToString("N");
        Boot(m_dev);
        PlayToMainMenu();
        // The tutorial key is set to 20 before the runs.
        PlayerPrefs.SetInt("NowNewGuideKey", 20);
        string[] panels = { "LG_Go_PremiumGiftBagUI", "LG_Go_CarLockUI", "LG_Go_RoleLockUI", "LG_Go_RoleUpGradeUI", "LG_Go_BuyMoneyUI", "LG_Go_BuyDiamondUI" };
        foreach (string button in new[] { "RangeBuyUI/LG_Btn_OkBtn", "RangeBuyUI/LG_Btn_BackBtn" })
        {
            PlayFromTheMainMenu();
            ToResults();
            Click("LG_Btn_BackBtn");
            // Waits for any of the six offer panels, then requires exactly one to be active.
            Until(() => panels.Any(p => Active("RangeBuyUI/" + p) != null));
            Assert.Single(panels, p => Active("RangeBuyUI/" + p) != null);
            Assert.Null(Active("LG_Go_PremiumGiftBagUI"));
            Assert.True(UIController.instance.m_go_RangeBuyUI.GetComponent<RangeBuyManage>().isRangeBuy);
            Assert.True(UIController.instance.m_go_MainUI.activeSelf);
            Click(button);
            // Both OK and Back close the offer and leave the main menu up.
            Assert.False(UIController.instance.m_go_RangeBuyUI.activeSelf);
            Assert.True(UIController.instance.m_go_MainUI.activeSelf);
        }
        // Neither button changed the diamonds.
        Assert.Equal(50, Me.Emoney);
    }

    [Fact]
    public void OfflineResultsCountUpFromLocalValuesAndRestartSpendsLocalEnergy()
    {
        ToRun(false);
        int silver = CommonData.m_PlayerInfo.iSilver, energy = CommonData.m_PlayerInfo.iAction;
        // Offline, all these values live only in the client's player info.
        CommonData.m_PlayerInfo.iExp = 50;
        Run.coin = 30;
        Run.TotalScore = 500;
        ToResults();
        Until(() => Label("LG_Lbl_GetScoreNum") == ((int)Run.TotalScore + (int)Run.AddTotalScore).ToString() && Label("LG_Lbl_MyMaxScoreNum") != "");
        // The coins are added to the local silver once the results count up.
        Assert.Equal(silver + 30, CommonData.m_PlayerInfo.iSilver);
        Click("LG_Btn_ReStartBtn");
        Assert.Null(Active("ResultsUI"));
        // Restart closes the results at once and takes one local energy.
        Assert.Equal(energy - 1, CommonData.m_PlayerInfo.iAction);
    }

    [Fact]
    public void TheServerRefusesARunWhoseSecretDoesNotCheckOut()
    {
        ToRun();
        int silver = Me.Silver;
        Dictionary<string, object> reply = null;
        // With a secret that does not check out, the server answers code 500 and credits nothing.
        Dictionary<string, object> body = new Dictionary<string, object> { ["silver"] = 100, ["meter"] = 10, ["time"] = 5, ["score"] = 900, ["timestamp"] = 1, ["secret"] = "x" };
        PlayGameUIManage.instance.SendMessage("fight.fightHandler.end", body, msg => reply = msg);
        Until(() => reply != null);
        Assert.Equal(500, reply["code"]);
        Assert.Equal(silver, Me.Silver);
        reply = null;
        // The plain text is built left to right: "LG" + 500 + 10 + 5 + 900 + 1 gives
        // "LG5001059001", which is encrypted twice.
        body["secret"] = CommonFuntion.Encrypt(CommonFuntion.Encrypt("LG" + 500 + 10 + 5 + 900 + 1));
        PlayGameUIManage.instance.SendMessage("fight.fightHandler.end", body, msg => reply = msg);
        Until(() => reply != null);
        // Accepted, the reply carries 10 EXP in result and the server adds the 100 silver.
        Assert.Equal(10, DictionaryUnity.GetSafeIntValue(DictionaryUnity.GetSafeDictionaryValue(reply, "result"), "exp"));
        Assert.Equal(silver + 100, Me.Silver);
    }

    [Fact]
    public void AUseItemTaskCountsTheBuffItemOfItsObject()
    {
        ToRun();
        // AddHP is marked as picked for this run, and its task is the only one in the list.
        CommonData.m_selectBuffItemList.Add(BuffItemType.AddHP);
        Run.m_taskList = new List<LGTaskItemInfoData>
        {
            new LGTaskItemInfoData(new Dictionary<string, object> { ["type"] = (int)TaskState.UseItem, ["obj"] = (int)BuffItemType.AddHP, ["now"] = 2, ["aim"] = 5 }),
        };
        Click("LG_Btn_Stop");
        StopTaskItemInfo row = Rows("StopUI/LG_Go_StopWin/LG_Go_TaskList")[0];
        // The stored 2 shows as 3 while paused, one more for the picked item, with the sprite for
        // task type 8, variant 3.
        Assert.Equal("3", Lab(row, "LG_Lbl_NowNumLabel"));
        Assert.Equal("stop_taskname_08_3", row.GetComponentInChildren<UISprite>().spriteName);
        // the results fill their rows through InitData; an item not picked shows its stored count
        row.InitData(new LGTaskItemInfoData(new Dictionary<string, object> { ["type"] = (int)TaskState.UseItem, ["obj"] = (int)BuffItemType.AddHP, ["now"] = 4, ["aim"] = 5 }));
        Assert.Equal("5", Lab(row, "LG_Lbl_NowNumLabel"));
        row.InitData(new LGTaskItemInfoData(new Dictionary<string, object> { ["type"] = (int)TaskState.UseItem, ["obj"] = (int)BuffItemType.StartSprint, ["now"] = 1, ["aim"] = 5 }));
        // StartSprint was not picked, so its stored 1 shows unchanged.
        Assert.Equal("1", Lab(row, "LG_Lbl_NowNumLabel"));
    }

    [Fact]
    public void AOneRunTaskWhoseStoredBestMetItsAimShowsFinishedWhilePaused()
    {
        ToRun();
        // Four one-run tasks whose stored value already equals the 9000 aim.
        Run.m_taskList = new[] { TaskState.CurCoin, TaskState.CurBeerBottle, TaskState.CurExitDis, TaskState.CurTotalScore }.Select(t =>
            new LGTaskItemInfoData(new Dictionary<string, object> { ["type"] = (int)t, ["now"] = 9000, ["aim"] = 9000 })).ToList();
        Click("LG_Btn_Stop");
        StopTaskItemInfo[] rows = Rows("StopUI/LG_Go_StopWin/LG_Go_TaskList");
        Assert.Equal(new[] { "9000", "9000", "9000", "9000" }, rows.Select(r => Lab(r, "LG_Lbl_NowNumLabel")));
        // Each row shows 9000 and counts as finished while paused.
        Assert.All(rows, r => Assert.True(r.isFinish));
    }

    [Fact]
    public void HpSegmentsFollowTheLifeAndRefillWhole()
    {
        ToRun();
        // The HP bar's segment images and their backgrounds, held by the run UI.
        HpManage hp = PlayGameUIManage.instance.m_HpManage;
        // With 70% of the life left, segment 3 is half full and segment 4 is hidden with only its
        // background showing.
        Run.LossHp(Run.iLife * 0.3f);
        Assert.Equal(0.5f, hp.list_hplist[3].fillAmount, 3);
        Assert.False(hp.list_hplist[4].gameObject.activeSelf);
        Assert.True(hp.list_hpbglist[4].gameObject.activeSelf);
        // ReBlood fills segment 3 again and shows segment 4 again.
        Run.ReBlood();
        Assert.Equal(1f, hp.list_hplist[3].fillAmount);
        Assert.True(hp.list_hplist[4].gameObject.activeSelf);
    }
}
