/*
 * Drives the game client end to end against the harness server to check the guided tour. Each test
 * boots a player, waits for UI objects, clicks the guide arrow and compares prompt labels with
 * localized text ids. Progress is checked in two places: the client step in PlayerPrefs (Key) and
 * the server player's TutorialStep (Me). AtStep makes a fresh player, finishes role choice,
 * overwrites the server step and boots again so the client resumes mid-tour. m_dev must be set (by
 * AtStep or a test) before Me is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameHarness;

public class TourTests
{
    /// <summary>
    /// Device id, a fresh GUID in "N" form (32 hex digits, no hyphens) per player; Me uses it to
    /// find the server-side player.
    /// </summary>
    string m_dev;
    /// <summary>
    /// Temp folder passed to both boots in AtStep, so the second boot reuses the same data
    /// directory as the first.
    /// </summary>
    string m_data;

    /// <summary>
    /// Looked up again on every access, so each read reflects the server state after the latest
    /// action.
    /// </summary>
    GameServer.Player Me { get { return Server.Game.FindPlayer(m_dev); } }

    static bool Shown(string name) { return Active(name) != null; }
    /// <summary>
    /// Client-side tour step; tests compare it with the server's TutorialStep.
    /// </summary>
    static int Key { get { return PlayerPrefs.GetInt("NowNewGuideKey"); } }
    /// <summary>
    /// "left" reads the left prompt window's label; any other argument reads the right one.
    /// </summary>
    static string Guide(string win) { return Label(win == "left" ? "LG_Go_LeftPromptWin/LG_Lbl_LeftPromptInfo" : "LG_Go_PromptWin/LG_Lbl_PromptInfo"); }

    /// <summary>A new player logged in (role choice and sign-in taken), then started again at that tour step.</summary>
    void AtStep(int step)
    {
        m_dev = Guid.NewGuid().ToString("N");
        m_data = System.IO.Directory.CreateTempSubdirectory("tour").FullName;
        Boot(m_dev, dataDir: m_data);
        Until(() => Shown("LG_Btn_PlayGame"));
        Click("LG_Btn_PlayGame");
        Until(() => Shown("ChangRoleUI/LG_Btn_OkBtn"));
        Click("ChangRoleUI/LG_Btn_OkBtn");
        // Role choice moves the server step to 1; only after that is it replaced with the wanted
        // step.
        Until(() => Me.TutorialStep == 1);
        Me.TutorialStep = step;
        // Second boot on the same device and data folder, so the client loads the overwritten
        // step.
        Boot(m_dev, dataDir: m_data);
        Until(() => Shown("LG_Btn_PlayGame"));
        Click("LG_Btn_PlayGame");
        // Up to eight one-second waits, dismissing any OK prompt that appears, until the reward
        // button shows; the final Until still requires it, plus no loading overlay.
        for (int i = 0; i < 8 && !Shown("LG_Btn_Reward"); i++)
        {
            Wait(1);
            if (Shown("LG_Btn_OkBtn"))
                Click("LG_Btn_OkBtn");
        }
        Until(() => Shown("LG_Btn_Reward") && !LoadWaitingView.instance.gameObject.activeSelf);
    }

    /// <summary>
    /// Waits for the arrow with no loading overlay, pauses half a second, clicks it, then
    /// optionally waits for the given object to show.
    /// </summary>
    static void Arrow(string until = null)
    {
        Until(() => Shown("LG_Go_ArowIcon") && !LoadWaitingView.instance.gameObject.activeSelf);
        Wait(0.5f);
        Click("LG_Go_ArowIcon");
        if (until != null)
            Until(() => Shown(until) && !LoadWaitingView.instance.gameObject.activeSelf);
    }

    /// <summary>
    /// Waits for RunScene with distance above zero, then touches the barricade at most hits times,
    /// 3.5 s apart, stopping early once LG_Btn_NoUse shows.
    /// </summary>
    static void ToDeath(int hits)
    {
        Until(() => Application.loadedLevelName == "RunScene" && GameManager.instance != null && GameManager.instance.distance > 0);
        for (int i = 0; i < hits && !Shown("LG_Btn_NoUse"); i++)
        {
            Program.Touch("Barricade");
            Wait(3.5f);
        }
        Until(() => Shown("LG_Btn_NoUse"));
    }

    [Fact]
    public void ANewPlayerChoosesARoleAndIsLedIntoTheFirstRunAndBack()
    {
        m_dev = Guid.NewGuid().ToString("N");
        // Boots without a data folder, unlike AtStep.
        Boot(m_dev);
        Until(() => Shown("LG_Btn_PlayGame"));
        Click("LG_Btn_PlayGame");
        Until(() => Shown("LG_Go_ArowIcon"));
        // The first prompt appears in the right window; after the arrow the next one moves to the
        // left window.
        Assert.Equal(Text(900001), Guide("right"));
        Arrow();
        Assert.Equal(Text(910005), Guide("left"));
        Click("ChangRoleUI/LG_Btn_OkBtn");
        // Confirming the role sets Key to 1 and brings up both OK buttons, which are clicked
        // common prompt first, then sign-in.
        Until(() => Key == 1 && Shown("CommonPromptUI/LG_Btn_OkBtn") && Shown("SignInUI/LG_Btn_OkBtn"));
        Click("CommonPromptUI/LG_Btn_OkBtn");
        Click("SignInUI/LG_Btn_OkBtn");
        Until(() => Shown("LG_Btn_Reward") && Shown("LG_Go_ArowIcon"));
        Arrow("ChangeCheckpointUI/LG_Btn_PlayGame");
        Arrow("ChangeItemUI/LG_Btn_PlayGame");
        Arrow();
        ToDeath(5);
        Click("LG_Btn_NoUse");
        // Choosing LG_Btn_NoUse after the run ends moves the tour to step 2 on the results screen.
        Until(() => Key == 2 && Shown("ResultsUI/LG_Btn_BackBtn") && Shown("LG_Go_ArowIcon"));
        Assert.Equal(2, Me.TutorialStep);
        Arrow();
        Until(() => Application.loadedLevelName == "UIScene" && Shown("LG_Btn_Reward") && Shown("LG_Go_ArowIcon"));
    }

    [Fact]
    public void TheTasksAreClaimedOneByOneAndBackLeadsToTheNextRun()
    {
        AtStep(2);
        // Tasks 21 to 23 get progress 100 before the arrow leads to the task list.
        foreach (int id in new[] { 21, 22, 23 })
            Me.TaskProgress[id] = 100;
        Arrow("LG_Go_TaskItemList/LG_Go_TaskItem(Clone)");
        Until(() => Shown("LG_Go_PromptWin"));
        Assert.Equal(Text(900018), Guide("right"));
        Click("LG_Go_PromptWin");
        Assert.Equal(Text(900019), Guide("left"));
        // Each arrow click claims one task and advances Key: 3, then 4, then 5. The lambda reads
        // step during its own iteration.
        for (int step = 3; step <= 5; step++)
        {
            Arrow();
            Until(() => Key == step && !LoadWaitingView.instance.gameObject.activeSelf);
            Wait(0.5f);
        }
        Assert.Equal(new HashSet<int> { 21, 22, 23 }, Me.TasksClaimed);
        Arrow("LG_Btn_Reward");
        Until(() => Shown("LG_Go_ArowIcon"));
        Arrow("ChangeCheckpointUI/LG_Btn_PlayGame");
    }

    [Fact]
    public void TheSecondRunsReviveIsFree()
    {
        // Starts at step 5, so the run with the free revive is the second one.
        AtStep(5);
        Arrow("ChangeCheckpointUI/LG_Btn_PlayGame");
        Arrow("ChangeItemUI/LG_Btn_PlayGame");
        Arrow();
        ToDeath(5);
        Until(() => Shown("LG_Go_PromptWin"));
        Assert.Equal(Text(900020), Guide("right"));
        Click("LG_Go_PromptWin");
        Assert.Equal(Text(900021), Guide("left"));
        Arrow();
        // The arrow click uses the revive; step 6 is reached once ResurrectionUI has closed.
        Until(() => Key == 6 && !Shown("ResurrectionUI"));
        Assert.Equal(6, Me.TutorialStep);
    }

    [Fact]
    public void TheRoleIsUpgradedFourTimesThenBackLeadsToPlay()
    {
        AtStep(6);
        Arrow("RoleUI/LG_Btn_BackBtn");
        Until(() => Shown("LG_Go_PromptWin"));
        Assert.Equal(Text(900024), Guide("right"));
        Click("LG_Go_PromptWin");
        Assert.Equal(Text(900025), Guide("left"));
        Click("LG_Go_LeftPromptWin");
        // Four upgrades, steps 7 to 10. After the last one a prompt window shows instead of the
        // arrow.
        for (int step = 7; step <= 10; step++)
        {
            Arrow();
            Until(() => Key == step && Shown("LG_Go_" + (step == 10 ? "PromptWin" : "ArowIcon")));
        }
        Assert.Equal(Text(900026), Guide("right"));
        Click("LG_Go_PromptWin");
        Assert.Equal(Text(900027), Guide("left"));
        Click("LG_Go_LeftPromptWin");
        Arrow("LG_Btn_Reward");
        Until(() => Shown("LG_Go_ArowIcon"));
        Assert.Equal(10, Me.TutorialStep);
    }

    [Fact]
    public void ABoostItemIsBoughtBeforeTheThirdRun()
    {
        AtStep(10);
        Arrow("ChangeCheckpointUI/LG_Btn_PlayGame");
        Arrow("ChangeItemUI/LG_Btn_PlayGame");
        Until(() => Shown("LG_Go_PromptWin"));
        Assert.Equal(Text(900030), Guide("right"));
        Click("LG_Go_PromptWin");
        Assert.Equal(Text(900031), Guide("left"));
        Click("LG_Go_LeftPromptWin");
        Arrow();
        Until(() => Key == 11 && Shown("LG_Go_ArowIcon"));
        // Checks the silver balance left after buying the boost item.
        Assert.Equal(5500, Me.Silver);
        Assert.Equal(11, Me.TutorialStep);
    }

    [Fact]
    public void AtStep14TheMainMenuPointsAtTheVehicles()
    {
        AtStep(14);
        Until(() => Shown("NewGuide/LG_Go_LeftPromptWin"));
        Assert.Equal(Text(900012), Guide("left"));
        Arrow();
        Until(() => Prompt(100055));
    }

    [Fact]
    public void BackFromTheRewardsAtStep14KeepsTheVehiclePrompt()
    {
        AtStep(13);
        // Tasks 21 to 24 are marked claimed and task 25 gets progress 3 before the task list is
        // opened.
        Me.TasksClaimed.UnionWith(new[] { 21, 22, 23, 24 });
        Me.TaskProgress[25] = 3;
        Arrow("LG_Go_TaskItemList/LG_Go_TaskItem(Clone)");
        Arrow();
        // Going back from the rewards moves the tour to step 14 and shows prompt 900032.
        Until(() => Key == 14 && Shown("LG_Go_PromptWin") && Guide("right") == Text(900032));
        Click("LG_Go_PromptWin");
        Arrow("NewGuide/LG_Go_LeftPromptWin");
        Wait(2);
        Assert.Equal(Text(900012), Guide("left"));
        Arrow();
        Until(() => Prompt(100055));
    }

    [Fact]
    public void ASwipeArrowRunsItsStepOnlyForADragItsWay()
    {
        AtStep(20);
        int runs = 0;
        // The last argument counts how many times the arrow's step runs.
        NewGuideManage.Show(Vector3.zero, NewGuideArowLabelType.move_left, false, () => runs++);
        Assert.Equal("newGuide_label_moveleft", Active("LG_Spr_ArowLabel").GetComponent<UISprite>().spriteName);
        // A 30-unit drag to the right on a left-pointing arrow must not run the step; the same
        // drag to the left runs it once.
        UICamera.Drag(Active("LG_Go_LeftArowIcon"), new Vector2(30, 0));
        Assert.Equal(0, runs);
        UICamera.Drag(Active("LG_Go_LeftArowIcon"), new Vector2(-30, 0));
        Assert.Equal(1, runs);
        NewGuideManage.Show(Vector3.zero, NewGuideArowLabelType.move_up, false, () => runs++);
        UICamera.Drag(Active("LG_Go_UpArowIcon"), new Vector2(0, 30));
        Assert.Equal(2, runs);
    }

    [Fact]
    public void TheSkipButtonEndsTheTourAndClosesTheOverlay()
    {
        AtStep(3);
        Until(() => Shown("LG_Btn_FinishBtn"));
        Click("LG_Btn_FinishBtn");
        Until(() => Key == 20);
        Assert.Equal(20, Me.TutorialStep);
        // Waits 1.2 s after the skip reaches step 20, then checks that the overlay is hidden.
        Wait(1.2f);
        Assert.False(NewGuideManage.instance.gameObject.activeSelf);
    }

    [Fact]
    public void ARefusedSkipClosesTheWaitingView()
    {
        AtStep(3);
        Until(() => Shown("LG_Btn_FinishBtn"));
        // The server refuses this call, so the skip fails. The waiting view must still close and
        // the skip button stays.
        Server.Game.Refused.Add("user.tutorialHandler.avoid");
        Click("LG_Btn_FinishBtn");
        Wait(2);
        Assert.False(LoadWaitingView.instance.gameObject.activeSelf);
        Assert.True(Shown("LG_Btn_FinishBtn"));
    }

    [Fact]
    public void APlayerWhoFinishedTheTourSeesNoOverlay()
    {
        AtStep(20);
        Wait(1);
        Assert.False(NewGuideManage.instance.gameObject.activeSelf);
    }

    [Fact]
    public void TheStepIsCappedAtTheLast()
    {
        // Step 25 is stored on the server, but the client reports 20 and shows no overlay.
        AtStep(25);
        Assert.Equal(20, Key);
        Assert.False(NewGuideManage.instance.gameObject.activeSelf);
    }

    [Fact]
    public void EachScreenShowsOnlyItsOwnSteps()
    {
        // Each AtStep call boots a new player, so the three checks are independent.
        AtStep(6);
        Assert.True(Shown("LG_Go_ArowIcon"));
        Assert.True(Shown("LG_Btn_FinishBtn"));
        AtStep(14);
        Assert.False(Shown("LG_Btn_FinishBtn"));
        AtStep(12);
        Arrow("RewardUI/LG_Btn_BackBtn");
        Assert.Null(Active("LG_Go_PromptWin"));
        // Entries from Program.Show are cut after the first ": ". For example, "X: abc" becomes
        // "abc". Prompt 900018 must not appear on the rewards screen at step 12.
        Assert.DoesNotContain(Text(900018), Program.Show().ConvertAll(s => s.Substring(s.IndexOf(": ") + 2)));
    }
}
