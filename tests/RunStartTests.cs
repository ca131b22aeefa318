/*
 * Drives the client through the main menu, the stage list and the item screen that come before a
 * run, and checks the labels on screen against the in-process game server reached through Me. Each
 * test gets its player from ToMainMenu or RunWith, walks the UI with the GameHarness helpers, and
 * compares server fields such as Silver, Action and Items with what the client shows. OpenItems
 * always goes through OpenStages, so every item-screen test also depends on the stage list loading
 * first. RunWith goes one step further and waits for the run scene and its GameManager. The last
 * test reuses m_dev and a data directory to boot the same player twice.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameHarness;

public class RunStartTests
{
    /// <summary>
    /// Device id of the player under test; null until the first ToMainMenu, after which later calls
    /// in the same test reuse it.
    /// </summary>
    string m_dev;

    /// <summary>
    /// The server record is looked up again on every access, so each assertion reads the server's
    /// current values.
    /// </summary>
    GameServer.Player Me { get { return Server.Game.FindPlayer(m_dev); } }

    /// <summary>A player (new, or the same one again) through whatever opens on the way to the main menu.</summary>
    void ToMainMenu(string dataDir = null)
    {
        // xUnit builds a new class instance for each test, so each test starts with null here and
        // gets a new 32-hex-digit id ("N" format has no hyphens); a second call keeps the id and
        // logs back in as the same player.
        m_dev = m_dev ?? Guid.NewGuid().ToString("N");
        Boot(m_dev, dataDir: dataDir);
        PlayToMainMenu();
    }

    static void Press(GameObject go)
    {
        // Clicks an object the caller already found rather than one named by a path, with a 0.1 s
        // pause before and after the click.
        Wait(0.1f);
        UICamera.Click(go);
        Wait(0.1f);
    }

    static GameObject Child(Component c, string name)
    {
        // The true argument includes inactive children, so hidden markers such as LG_Go_Finish can
        // be found and their activeSelf checked; First throws, failing the test, when no child has
        // the name.
        return c.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    }

    static string Lab(Component c, string name) { return Child(c, name).GetComponent<UILabel>().text; }

    static CheckpointItemInfo[] Stages() { return Active("LG_Go_CheckpointList").GetComponentsInChildren<CheckpointItemInfo>(); }

    /// <summary>
    /// First throws when no listed stage has that iId.
    /// </summary>
    static CheckpointItemInfo Stage(int id) { return Stages().First(s => s.iId == id); }

    static ChangeItemInfo Item(int id)
    {
        // Rows whose mydata is null are skipped before iId is read, so they cannot throw here.
        return Active("ChangeItemUI/LG_Go_ItemList").GetComponentsInChildren<ChangeItemInfo>().First(r => r.mydata != null && r.mydata.iId == id);
    }

    static ShopManage Shop { get { return UIController.instance.m_go_Shop.GetComponent<ShopManage>(); } }

    static void OpenStages()
    {
        Click("MainUI/LG_Btn_PlayGame");
        // Returns only once three stages are listed and the loading overlay is hidden.
        Until(() => Active("LG_Go_CheckpointList") != null && Stages().Length == 3 && !LoadWaitingView.instance.gameObject.activeSelf);
    }

    static void OpenItems()
    {
        OpenStages();
        Click("ChangeCheckpointUI/LG_Btn_PlayGame");
        // Four item rows must be built and the overlay hidden before callers look rows up by id.
        Until(() => Active("ChangeItemUI/LG_Go_ItemList") != null && Active("ChangeItemUI/LG_Go_ItemList").GetComponentsInChildren<ChangeItemInfo>().Length == 4
            && !LoadWaitingView.instance.gameObject.activeSelf);
    }

    [Fact]
    public void PlayListsTheStagesAndBackReturnsToTheMainMenu()
    {
        ToMainMenu();
        OpenStages();
        Assert.Equal(new[] { "check_name_01", "check_name_02", "check_name_03" }, Stages().Select(s => Child(s, "LG_Spr_CheckpointName").GetComponent<UISprite>().spriteName));
        // Stage 1 starts as the selected stage; stage 2 shows its score condition and a 3000
        // unlock cost, and stage 3 shows its unlock button.
        Assert.True(Child(Stage(1), "LG_Go_Finish").activeSelf);
        Assert.Equal("Score 5000 in one run, or unlock it now.", Lab(Stage(2), "LG_Lbl_LockInfo"));
        Assert.Equal("3000", Lab(Stage(2), "LG_Lbl_UpLockNum"));
        Assert.True(Child(Stage(3), "LG_Btn_UpLockBtn").activeSelf);

        Click("ChangeCheckpointUI/LG_Btn_BackBtn");
        Until(() => !UIController.instance.m_go_ChangeCheckpointUI.activeSelf);
        Assert.True(UIController.instance.m_go_MainUI.activeSelf);
    }

    [Fact]
    public void UnlockingAStageForSilverAndSelectingItCarriesItToTheStart()
    {
        ToMainMenu();
        OpenStages();
        // Server silver before the unlock, so the 3000 cost can be checked on the server side;
        // 6000 would become 3000.
        int silver = Me.Silver;
        Press(Child(Stage(2), "LG_Btn_UpLockBtn"));
        // Waits both for the prompt and for stage 2's change button to show.
        Until(() => Prompt(100034) && Child(Stage(2), "LG_Btn_ChangeBtn").activeSelf);
        Assert.Equal(silver - 3000, Me.Silver);
        Click("CommonPromptUI/LG_Btn_OkBtn");

        Press(Child(Stage(2), "LG_Btn_ChangeBtn"));
        // Selecting stage 2 moves the finish marker from stage 1 to stage 2.
        Assert.True(Child(Stage(2), "LG_Go_Finish").activeSelf);
        Assert.False(Child(Stage(1), "LG_Go_Finish").activeSelf);
        // the start must name stage 2: locked again on the server, the run is refused
        Me.Stages.Remove(2);
        Click("ChangeCheckpointUI/LG_Btn_PlayGame");
        Until(() => Active("ChangeItemUI/LG_Btn_PlayGame") != null && !LoadWaitingView.instance.gameObject.activeSelf);
        Click("ChangeItemUI/LG_Btn_PlayGame");
        // After two seconds the client is still in UIScene and the server energy is untouched,
        // which shows the start request named stage 2.
        Wait(2);
        Assert.Equal("UIScene", Application.loadedLevelName);
        Assert.Equal(GameServer.Game.MaxAction, Me.Action);
    }

    [Fact]
    public void TheItemScreenListsTheBoostsAndBuyingOneRaisesItsCount()
    {
        ToMainMenu();
        OpenItems();
        ChangeItemInfo head = Item(414);
        Assert.Equal("Head Start", Lab(head, "LG_Lbl_ItemName"));
        Assert.Equal("Start the run with a sprint.", Lab(head, "LG_Lbl_ItemInfo"));
        // A new player sees level 1 and a price of 300 for Head Start.
        Assert.Equal("1", Lab(head, "LG_Lbl_LvNum"));
        Assert.Equal("300", Lab(head, "LG_Lbl_ResNum"));
        // The count badge stays hidden while none is owned.
        Assert.False(Child(head, "LG_Go_ItemNum").activeSelf);
        Assert.Equal("10", Label("ChangeItemUI/LG_Go_Energy/LG_Lbl_EnergyNum"));
        int silver = Me.Silver;

        Press(Child(head, "LG_Btn_BuyBtn"));
        // Item(414) is looked up again here instead of reusing head.
        Until(() => Child(Item(414), "LG_Go_ItemNum").activeSelf);
        Assert.Equal("1", Lab(Item(414), "LG_Lbl_ItemNum"));

        Press(Child(Item(417), "LG_Btn_BuyBtn"));
        Until(() => Active("ChangeItemUI/LG_Lbl_AddInfo") != null);
        // The expected text is the message Text(105000 + buyChangeItemAddNum) formatted with
        // f_ItemAddNum as a percentage, for example 0.05 becomes "5".
        Assert.Equal(string.Format(Text(105000 + CommonData.buyChangeItemAddNum), (CommonData.f_ItemAddNum * 100).ToString()), Label("ChangeItemUI/LG_Lbl_AddInfo"));
        // The two buys together cost 800; with Head Start's listed 300, that leaves 500 for item
        // 417.
        Assert.Equal(silver - 800, Me.Silver);
    }

    [Fact]
    public void WithoutEnoughSilverTheShopIsOffered()
    {
        ToMainMenu();
        OpenItems();
        // Only the client-side silver is lowered; Me.Silver is left as it is.
        CommonData.m_PlayerInfo.iSilver = 100;
        Press(Child(Item(417), "LG_Btn_BuyBtn"));
        // The prompt is checked right after the press, with no wait for a server reply.
        Assert.True(Prompt(100044));
        Click("CommonPromptUI/LG_Btn_GotoBtn");
        Until(() => Active("Shop/LG_Go_MoneyList") != null);
        Assert.Equal(ShopMenuChange.Money, Shop.menu);
    }

    [Fact]
    public void AddEnergyOpensTheShopsEnergyTab()
    {
        ToMainMenu();
        OpenItems();
        Click("ChangeItemUI/LG_Btn_AddEnergy");
        Until(() => Active("Shop/LG_Go_StrengthList") != null);
        // The Add Energy button opens the shop on the Strength tab rather than the Money tab.
        Assert.Equal(ShopMenuChange.Strength, Shop.menu);
    }

    [Fact]
    public void PlaySpendsOneEnergySendsTheBoostsAndStartsTheRun()
    {
        ToMainMenu();
        // Set on the server before the item screen loads, so the screen lists one Head Start as
        // owned.
        Me.Items[414] = 1;
        OpenItems();
        Click("ChangeItemUI/LG_Btn_PlayGame");
        Until(() => Application.loadedLevelName == "RunScene");
        // Starting costs one energy, uses up the owned boost, copies the boost into the client's
        // buff list and the server's chest odds into the random config, and sets a recovery time.
        Assert.Equal(GameServer.Game.MaxAction - 1, Me.Action);
        Assert.Equal(0, Me.Items[414]);
        Assert.Equal(new[] { BuffItemType.StartSprint }, CommonData.m_selectBuffItemList);
        Assert.Equal(GameServer.Game.ChestOdds, CommonData.m_RandomConfig.iChest);
        Assert.NotEqual(DateTime.MinValue, CommonData.m_RecoveryTime);
    }

    /// <summary>A run started with these boosts owned.</summary>
    void RunWith(params int[] boosts)
    {
        ToMainMenu();
        foreach (int id in boosts)
            Me.Items[id] = 1;
        OpenItems();
        Click("ChangeItemUI/LG_Btn_PlayGame");
        // Also waits for GameManager.instance, so callers can use it as soon as this returns.
        Until(() => Application.loadedLevelName == "RunScene" && GameManager.instance != null);
    }

    [Fact]
    public void HeadStartSprintsAndExtraHeartRaisesTheHpAtTheStart()
    {
        RunWith(414, 416);
        Wait(1.5f);
        // With Head Start the speed is 23 shortly after the start; 5.5 s in, the sprint bar is
        // gone and the speed is back to 10.
        Assert.Equal(23, PlayerController.instance.gameingSpeed);
        Assert.NotNull(Active("LG_Spr_AddSpeedBar"));
        // The extra heart raises the HP to 150 of 150.
        Assert.Equal("150/150", Label("LG_Lbl_HpBarNum"));
        Wait(4);
        Assert.Null(Active("LG_Spr_AddSpeedBar"));
        Assert.Equal(10, PlayerController.instance.gameingSpeed);
    }

    [Fact]
    public void FinalDashRushesOnceAfterNoThenTheResultsCome()
    {
        RunWith(415);
        Wait(0.5f);
        // Drops the HP by the whole life and calls IsDead directly, so the test does not depend on
        // hitting an obstacle.
        GameManager.instance.LossHp(GameManager.instance.iLife);
        GameManager.instance.IsDead();
        Until(() => Active("ResurrectionUI") != null);
        Click("LG_Btn_NoUse");
        Wait(1.5f);
        // After declining the revive, the end rush is running, its flag is cleared, the speed is
        // 23 and the results are not yet shown.
        Assert.True(GameManager.instance.m_EndRushing && !GameManager.instance.m_haveEndRush);
        Assert.Equal(23, PlayerController.instance.gameingSpeed);
        Assert.Null(Active("ResultsUI"));
        Until(() => Active("ResultsUI") != null);
        // The speed is zero once the results appear.
        Assert.Equal(0, GameManager.instance.speed);
    }

    [Fact]
    public void BoostsAreSentOnlyOnceTheTutorialKeyAllows()
    {
        ToMainMenu();
        Me.Items[414] = 1;
        OpenItems();
        // The tutorial key is set to 0 after the item screen opens and before Play; the owned
        // boost count staying at 1 shows no boost went out.
        PlayerPrefs.SetInt("NowNewGuideKey", 0);
        Click("ChangeItemUI/LG_Btn_PlayGame");
        Until(() => Application.loadedLevelName == "RunScene");
        Assert.Equal(1, Me.Items[414]);
    }

    [Fact]
    public void WithNoEnergyPlayPromptsAndSendsNothing()
    {
        ToMainMenu();
        OpenItems();
        // Only the client-side energy is zeroed; the server's Action staying at MaxAction shows no
        // start request was sent.
        CommonData.m_PlayerInfo.iAction = 0;
        Click("ChangeItemUI/LG_Btn_PlayGame");
        Assert.True(Prompt(100009));
        Wait(1);
        Assert.Equal(GameServer.Game.MaxAction, Me.Action);
        Assert.Equal("UIScene", Application.loadedLevelName);
    }

    [Fact]
    public void TheServerRefusesAStartWithoutEnergyWithCode2005()
    {
        ToMainMenu();
        OpenItems();
        // Only the server's energy is zeroed, so the client still sends the start and the server's
        // refusal is what produces the prompt.
        Me.Action = 0;
        Click("ChangeItemUI/LG_Btn_PlayGame");
        Until(() => Prompt(100059));
        Wait(1);
        Assert.Equal("UIScene", Application.loadedLevelName);
    }

    [Fact]
    public void TheEnergyCountdownShowsAndTheEnergyIsFetchedWhenItEnds()
    {
        // A fresh temporary directory, so both boots below read and write the same local data.
        string dir = Directory.CreateTempSubdirectory("game").FullName;
        ToMainMenu(dir);
        Me.Action = 9;
        // Nine energy with the next point due in 10 s.
        Me.ActionNext = DateTime.Now.AddSeconds(10);
        ToMainMenu(dir);    // the login reply carries the next energy time
        OpenItems();
        Assert.Equal("9", Label("ChangeItemUI/LG_Go_Energy/LG_Lbl_EnergyNum"));
        // Under 10 s remain, so the countdown reads 00:00 to 00:09.
        Assert.Matches("^00:0[0-9]$", Label("ChangeItemUI/LG_Go_Energy/LG_Lbl_EnergyCD"));
        // Waits up to 15 s for the countdown to run out and the energy to read 10.
        Until(() => Label("ChangeItemUI/LG_Go_Energy/LG_Lbl_EnergyNum") == "10", 15);
        // The recovery time is reset to MinValue once the energy is full again.
        Assert.Equal(DateTime.MinValue, CommonData.m_RecoveryTime);
    }
}
