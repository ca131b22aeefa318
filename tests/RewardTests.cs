/*
 * Drives the reward screens end to end through clicks against the in-process game server: the task
 * and achievement lists, the finished-task bar with its milestones, and the token exchange with
 * five milestone slots. Each test boots a new device to the main menu, often buys one shop upgrade
 * so that a task and an achievement become claimable, and then opens a screen. It checks labels,
 * sprites and the server's player record. Tests needing other starting conditions write into that
 * record through Me before the screen opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameHarness;

public class RewardTests
{
    /// <summary>
    /// Device id of the current test's player, set by ToMainMenu and passed back in to boot the
    /// same player again.
    /// </summary>
    string m_dev;

    /// <summary>
    /// Looks the record up on the server at each access, so writes through it change what the
    /// server sends next.
    /// </summary>
    GameServer.Player Me { get { return Server.Game.FindPlayer(m_dev); } }

    /// <summary>A player through role choice and sign-in (when due) to the main menu.</summary>
    void ToMainMenu(string device = null)
    {
        // A dashless GUID gives each test a fresh player unless a device is passed in to resume
        // one.
        m_dev = device ?? Guid.NewGuid().ToString("N");
        Boot(m_dev);
        PlayToMainMenu();
    }

    /// <summary>Upgrades the first prop in the shop (5500 silver left) and comes back to the main menu.</summary>
    void UpgradeInTheShop()
    {
        Click("LG_Btn_Item");
        // Waits for the loading overlay to close as well, so the click lands on a shop that has
        // finished loading.
        Until(() => Active("LG_Btn_UpGradeBtn") != null && !LoadWaitingView.instance.gameObject.activeSelf);
        Click("LG_Btn_UpGradeBtn");
        // Waiting on the new balance confirms the server accepted the upgrade before the shop is
        // left.
        Until(() => Label("LG_Lbl_MoneyNum") == "5500");
        Click("Shop/LG_Btn_BackBtn");
        // A badge of 2 means the single upgrade made two rewards claimable, the shop task and an
        // achievement that later tests claim.
        Until(() => Active("LG_Btn_Reward") != null && Active("LG_Lbl_RewardNum") != null && Label("LG_Lbl_RewardNum") == "2");
    }

    static GameObject Child(Component c, string name)
    {
        // The true argument includes inactive children. First throws when no descendant has the
        // name.
        return c.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    }

    static string Lab(Component c, string name) { return Child(c, name).GetComponent<UILabel>().text; }
    static string Spr(Component c, string name) { return Child(c, name).GetComponent<UISprite>().spriteName; }

    /// <summary>
    /// The list must be active, since the rows are read from the object Active returns.
    /// </summary>
    static RewardItemInfo[] Rows(string list) { return Active(list).GetComponentsInChildren<RewardItemInfo>(); }

    static void Press(Component c, string name)
    {
        // The waits give a freshly built row time to attach its button, and the handler time to
        // run before the caller reads.
        Wait(0.1f);
        UICamera.Click(Child(c, name));
        Wait(0.1f);
    }

    void OpenRewards()
    {
        Click("LG_Btn_Reward");
        // Needs at least one row and a closed overlay, so the list has been filled from the server
        // reply.
        Until(() => Active("LG_Go_TaskItemList") != null && Rows("LG_Go_TaskItemList").Length > 0 && !LoadWaitingView.instance.gameObject.activeSelf);
    }

    [Fact]
    public void FinishedTaskClaimCreditsRemovesTheRowAndLowersTheBadge()
    {
        ToMainMenu();
        UpgradeInTheShop();
        OpenRewards();
        Assert.Equal(5, Rows("LG_Go_TaskItemList").Length);
        // Task 4 is the shop task that the upgrade completed.
        RewardItemInfo shop = Rows("LG_Go_TaskItemList").First(r => r.itemData.iId == 4);
        Assert.Equal("Buy or upgrade something in the shop", Lab(shop, "LG_Lbl_ItemName"));
        Assert.Equal("1/1", Lab(shop, "LG_Lbl_ItemInfo"));
        Assert.Equal("300 silver", Lab(shop, "LG_Lbl_ItemRewardNum"));
        Assert.Equal("201", Spr(shop, "LG_Spr_Icon"));
        // Row 0 is an unfinished task at 0/3. The next line checks that only the shop row shows a
        // claim button.
        Assert.Equal("0/3", Lab(Rows("LG_Go_TaskItemList")[0], "LG_Lbl_ItemInfo"));
        Assert.Equal(new[] { 4 }, Rows("LG_Go_TaskItemList").Where(r => Child(r, "LG_Btn_FinishBtn").activeSelf).Select(r => r.itemData.iId));

        Press(shop, "LG_Btn_FinishBtn");
        // The claim pays 300 silver (5500 + 300 = 5800) and removes the row (5 → 4).
        Until(() => Label("LG_Lbl_MoneyNum") == "5800" && Rows("LG_Go_TaskItemList").Length == 4);
        Assert.DoesNotContain(Rows("LG_Go_TaskItemList"), r => r.itemData.iId == 4);
        // The flying-icon animation must end before the finished counter and bar are read.
        Until(() => Active("LG_Go_FlyMask") == null && Active("LG_Spr_ItemIconAnimation") == null);
        Assert.Equal("1/30", Label("LG_Lbl_FinishNum"));
        // One claimed task of 30 fills the bar to 1/30.
        Assert.Equal(1 / 30f, Active("LG_Spr_TaskFinishBar").GetComponent<UISprite>().fillAmount);

        Click("RewardUI/LG_Btn_BackBtn");
        // The badge drops from 2 to 1 because the achievement is still unclaimed.
        Until(() => Active("LG_Btn_Reward") != null && Active("LG_Lbl_RewardNum") != null && Label("LG_Lbl_RewardNum") == "1");
    }

    [Fact]
    public void ARefusedSecondClaimCountsNoSecondReward()
    {
        ToMainMenu();
        UpgradeInTheShop();
        OpenRewards();
        GameObject claim = Child(Rows("LG_Go_TaskItemList").First(r => r.itemData.iId == 4), "LG_Btn_FinishBtn");
        Wait(0.1f);                         // the new row's button listens from its Start
        // Two clicks go out before any reply arrives. Only one reward may be counted.
        UICamera.Click(claim);
        UICamera.Click(claim);
        Until(() => Label("LG_Lbl_MoneyNum") == "5800" && Rows("LG_Go_TaskItemList").Length == 4);
        // The extra second lets a late second reward arrive before the count is read.
        Wait(1);
        Assert.NotNull(Active("LG_Lbl_AchieveNum"));
        Assert.Equal("1", Label("LG_Lbl_AchieveNum"));
    }

    [Fact]
    public void TheFinishedCountLightsTheMilestonesReachedAndPicksTheirBonus()
    {
        ToMainMenu();
        // Marks the twelve ids 101 to 112 as claimed straight on the server, with no claim
        // request.
        Me.TasksClaimed.UnionWith(Enumerable.Range(101, 12));
        OpenRewards();
        Until(() => Label("LG_Lbl_FinishNum") == "12/30");
        // 12 / 30 = 0.4.
        Assert.Equal(0.4f, Active("LG_Spr_TaskFinishBar").GetComponent<UISprite>().fillAmount);
        string[] lit = Enumerable.Range(1, 6).Select(i => Spr(Active("LG_Go_CountItem" + i).transform, "LG_Spr_CountbgSprite")).ToArray();
        // The first two milestones are reached at 12 and use the lit background. The other four do
        // not.
        Assert.Equal(new[] { "reward_bg_06", "reward_bg_06", "reward_bg_07", "reward_bg_07", "reward_bg_07", "reward_bg_07" }, lit);
        Assert.Equal("x1.8", Label("LG_Go_CountItem3/LG_Lbl_AddNum"));
        Assert.Equal("1.5", Label("LG_Lbl_ScoreAddNum"));
        // The bonus shown is also kept in CommonData for later use.
        Assert.Equal(1.5f, CommonData.f_TaskAddNum);
    }

    [Fact]
    public void AchievementClaimPromptsWithShareAndSharingReports()
    {
        ToMainMenu();
        UpgradeInTheShop();
        OpenRewards();
        Click("LG_Lbl_Achievement");
        // Switching tabs hides the task list. Three achievements are listed after the upgrade.
        Until(() => Active("LG_Go_AchieveItemList") != null && Rows("LG_Go_AchieveItemList").Length == 3 && !LoadWaitingView.instance.gameObject.activeSelf);
        Assert.Null(Active("LG_Go_TaskItemList"));
        RewardItemInfo first = Rows("LG_Go_AchieveItemList").First(r => r.achieveItemData.strName == "First purchase");
        Assert.Equal("1/1", Lab(first, "LG_Lbl_ItemInfo"));
        Assert.Equal("301", Spr(first, "LG_Spr_Icon"));

        Press(first, "LG_Btn_FinishBtn");
        // The 10-diamond reward raises the balance to 60 and removes the row (3 → 2).
        Until(() => Label("LG_Lbl_DiamondNum") == "60" && Rows("LG_Go_AchieveItemList").Length == 2);
        Assert.Equal(string.Format(Text(100109), "First purchase", "10 diamonds"), Label("CommonPromptUI/LG_Lbl_PromptInfo"));
        Click("LG_Btn_ShareBtn");
        // Either prompt ends the first share attempt. The test does not depend on which one
        // appears.
        Until(() => Prompt(100017) || Prompt(100018));

        // Fakes a share in progress with result -1, then waits for the game to report it with
        // prompt 100018 and clear the flag.
        CommonFuntion.isShareing = true;
        CommonFuntion.iShareResult = -1;
        Until(() => Prompt(100018) && !CommonFuntion.isShareing);
    }

    [Fact]
    public void ATaskOrAchievementRowNamesItsItemReward()
    {
        ToMainMenu();
        OpenRewards();
        RewardItemInfo row = Rows("LG_Go_TaskItemList")[0];
        // Reuses a live row with a six-entry rewards list. Its last two entries, 401 and 3, are
        // named "Magnet x3".
        row.Init(new LGTaskItemInfoData(new Dictionary<string, object> { ["aim"] = 1, ["rewards"] = new List<object> { 0, 0, 0, 0, 401, 3 } }));
        Assert.Equal("Magnet x3", Lab(row, "LG_Lbl_ItemRewardNum"));
        // The same row accepts achievement data too, and gives the same kind of reward text.
        row.Init(new LGAchieveItemInfoData(new Dictionary<string, object> { ["aim"] = 1, ["rewards"] = new List<object> { 0, 0, 0, 0, 402, 2 } }));
        Assert.Equal("Sprint x2", Lab(row, "LG_Lbl_ItemRewardNum"));
    }

    /// <summary>
    /// One of the five exchange slots, numbered from 1.
    /// </summary>
    GameObject Slot(int i) { return Active("LG_Go_GetItem" + i); }

    void OpenExchangeAtStep1With25Tokens()
    {
        ToMainMenu();
        // Written before the screen opens: step 1 is done, and 25 tokens meet step 2's need of 20.
        Me.Collected = 25;
        Me.ExchangeStep = 1;
        Click("LG_Go_UpBtn/LG_Btn_Exchange");
        Until(() => Active("LG_Lbl_MyCollectItemNum") != null && Label("LG_Lbl_MyCollectItemNum") == "25/100");
    }

    [Fact]
    public void ExchangeShowsTheMilestonesAndClaimsTheClaimableOne()
    {
        OpenExchangeAtStep1With25Tokens();
        Assert.Equal(0.25f, Active("LG_Spr_MyCollectItemBar").GetComponent<UISprite>().fillAmount);
        Assert.Equal(new[] { "101", "201", "301", "401", "203" }, Enumerable.Range(1, 5).Select(i => Spr(Slot(i).transform, "LG_Spr_GetItemIcon")));
        Assert.Equal(new[] { "x5", "x20000", "x20", "x3", "x50000" }, Enumerable.Range(1, 5).Select(i => Lab(Slot(i).transform, "LG_Lbl_GetItemNum")));
        Assert.Equal(new[] { "1", "20", "40", "70", "100" }, Enumerable.Range(1, 5).Select(i => Lab(Slot(i).transform, "LG_Lbl_NeedItemNum")));
        // Step 1 is stamped finished. Step 2 (20 needed, 25 held) is claimable. Steps needing 40,
        // 70 and 100 are out of reach.
        Assert.Equal(new[] { true, false, false, false, false }, Enumerable.Range(1, 5).Select(i => Child(Slot(i).transform, "LG_Spr_Finish").activeSelf));
        Assert.Equal(new[] { false, true, false, false, false }, Enumerable.Range(1, 5).Select(i => Child(Slot(i).transform, "LG_Spr_CanGetReward").activeSelf));

        Click("LG_Go_GetItem2");
        // Step 2 pays 20000 silver on top of the starting 6000, giving 26000.
        Until(() => Label("LG_Lbl_MoneyNum") == "26000" && !LoadWaitingView.instance.gameObject.activeSelf);
        Assert.True(Child(Slot(2).transform, "LG_Spr_Finish").activeSelf);
        Assert.False(Child(Slot(2).transform, "LG_Spr_CanGetReward").activeSelf);
        Assert.Equal(2, Me.ExchangeStep);

        // not enough tokens for step 3: the server's reason, nothing stamped
        Click("LG_Go_GetItem3");
        // Step 3 needs 40 tokens: 40 − 25 = 15 short.
        Until(() => CommonPromptUIManage.instance.gameObject.activeSelf && Label("CommonPromptUI/LG_Lbl_PromptInfo") == "Collect 15 more tokens for the next reward.");
        Assert.False(Child(Slot(3).transform, "LG_Spr_Finish").activeSelf);
        Assert.Equal(2, Me.ExchangeStep);
    }

    [Fact]
    public void AfterAClaimEachSlotShowsOnlyItsOwnState()
    {
        OpenExchangeAtStep1With25Tokens();
        Click("LG_Go_GetItem3");   // the claim names no slot: the server claims step 2
        Until(() => Me.ExchangeStep == 2 && !LoadWaitingView.instance.gameObject.activeSelf);
        // Gives every slot time to redraw before all five are read.
        Wait(0.5f);
        Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(1, 5).Select(i => Child(Slot(i).transform, "LG_Spr_Finish").activeSelf));
        // Nothing is claimable now, since step 3 needs 40 tokens.
        Assert.Equal(new[] { false, false, false, false, false }, Enumerable.Range(1, 5).Select(i => Child(Slot(i).transform, "LG_Spr_CanGetReward").activeSelf));
    }

    [Fact]
    public void TheFirstExchangeRunsTheGuidedStep()
    {
        ToMainMenu();
        // A tutorial step and one token are set on the server, then the same device boots again so
        // the main menu starts the exchange guide.
        Me.TutorialStep = 20;
        Me.Collected = 1;   // the guide starts from the first token
        ToMainMenu(m_dev);
        Wait(2);
        Until(() => Active("LG_Go_ArowIcon") != null);
        Click("LG_Go_ArowIcon");
        Until(() => Active("ActivityUI") != null && Active("LG_Go_PromptWin/LG_Lbl_PromptInfo") != null && Label("LG_Go_PromptWin/LG_Lbl_PromptInfo") == Text(900035));
        Click("LG_Go_PromptWin");
        Until(() => Active("LG_Go_ArowIcon") != null);
        Click("LG_Go_ArowIcon");
        // The guided claim completes step 1 and sets the once key in CommonData.
        Until(() => Me.ExchangeStep == 1 && CommonData.iActivityOnceKey == 1 && Active("LG_Go_ArowIcon") != null);
        Assert.Equal(1, Me.TutorialActivity);
        Assert.True(Child(Slot(1).transform, "LG_Spr_Finish").activeSelf);
        Click("LG_Go_ArowIcon");
        Until(() => Active("ActivityUI") == null && Active("LG_Btn_Reward") != null);
    }

    [Fact]
    public void TheServerRefusesATaskNotDoneAndASecondClaim()
    {
        ToMainMenu();
        Dictionary<string, object> reply = null;
        // A raw request with no UI involved: task 4 has no progress yet, so the claim is refused.
        UIController.instance.SendMessage("task.taskHandler.reward", new Dictionary<string, object> { ["task_id"] = 4 }, m => reply = m);
        Until(() => reply != null);
        Assert.Equal("This task is not done yet.", reply["msg"]);

        // With progress 1 the first claim succeeds with Text(100024). The second is refused.
        Me.TaskProgress[4] = 1;
        foreach (string expected in new[] { Text(100024), "This task's reward is already claimed." })
        {
            reply = null;
            UIController.instance.SendMessage("task.taskHandler.reward", new Dictionary<string, object> { ["task_id"] = 4 }, m => reply = m);
            Until(() => reply != null);
            Assert.Equal(expected, reply["msg"]);
        }
        // Only one 300-silver reward was paid: 6000 + 300.
        Assert.Equal(6300, Me.Silver);
    }

    [Fact]
    public void ASlotShowsTheRewardItsIndexStandsFor()
    {
        ToMainMenu();
        Click("LG_Go_UpBtn/LG_Btn_Exchange");
        Until(() => Active("LG_Lbl_MyCollectItemNum") != null && !LoadWaitingView.instance.gameObject.activeSelf);
        ActivityGetItemInfo slot = Slot(1).GetComponent<ActivityGetItemInfo>();
        // Slot index 0 with 100 as the first entry gives both the icon and the count as 100.
        slot.Init(new LGInfo(new Dictionary<string, object> { ["step"] = 9, ["num"] = 5, ["rewards"] = new List<object> { 100, 0, 0, 0, 0, 0 } }), 0);
        Assert.Equal("100", Spr(slot, "LG_Spr_GetItemIcon"));
        Assert.Equal("x100", Lab(slot, "LG_Lbl_GetItemNum"));
        // five entries: no item count, so the item id is not read
        slot.Init(new LGInfo(new Dictionary<string, object> { ["step"] = 9, ["num"] = 5, ["rewards"] = new List<object> { 0, 0, 7, 0, 401 } }), 0);
        // The nonzero entry at position 2 gives icon 301 and count 7. The trailing 401 plays no
        // part.
        Assert.Equal("301", Spr(slot, "LG_Spr_GetItemIcon"));
        Assert.Equal(7, slot.iGetItemNum);
    }
}
