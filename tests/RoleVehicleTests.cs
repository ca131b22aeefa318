/*
 * Tests the role, outfit and vehicle screens against the in-process server. ToMainMenu creates a
 * player on the right-hand role card (type 6), sets its level on the server and calls Refresh.
 * Refresh makes the client reload and waits until the client's cached silver, diamonds and level
 * match the server's. Tests then edit the server's Player record to set balances just above or
 * below a price, and check prompts, labels and whether the record changed. Server.Game.Refused
 * makes named requests fail for the error-path tests.
 */
using System;
using System.IO;
using System.Linq;
using Game = GameServer.Game;
using OwnedVehicle = GameServer.OwnedVehicle;
using Player = GameServer.Player;
using Xunit;
using static GameHarness;

public class RoleVehicleTests
{
    // a new player from the login screen to the main menu, choosing the card at the right (role type 6)
    static Player ToMainMenu(int lv = 1)
    {
        string device = Guid.NewGuid().ToString("N");
        Boot(device);
        Until(() => Active("LG_Btn_PlayGame") != null);
        PickRightCardToMainMenu();
        Player p = Server.Game.FindPlayer(device);
        // The level is written after boot, so Refresh is needed before the client shows it. The
        // vehicle tests pass 5.
        p.Lv = lv;
        Refresh(p);
        return p;
    }

    // the player's state was changed on the server: the game fetches it again
    static void Refresh(Player p)
    {
        UIController.instance.UpDataResousce();
        // Waits until all three cached values equal the server's, not just one of them.
        Until(() => CommonData.m_PlayerInfo.iSilver == p.Silver && CommonData.m_PlayerInfo.iEmoney == p.Emoney && CommonData.m_PlayerInfo.iLv == p.Lv);
    }

    static void OpenVehicles()
    {
        Click("LG_Btn_CarBtn");
        // Tour Van is the first vehicle shown.
        Until(() => Active("LG_Lbl_CarName") != null && Label("LG_Lbl_CarName") == "Tour Van");
    }

    static RoleItemListManage RoleList()
    {
        // The role list component found under the main UI, whose model lists the tests inspect.
        return UIController.instance.m_go_MainUI.GetComponentInChildren<RoleItemListManage>();
    }

    [Fact]
    public void TheRoleTabShowsTheStatsAndUpgradeRaisesTheLevelForSilver()
    {
        Player p = ToMainMenu();
        Assert.DoesNotContain(RoleList().m_list_3D, m => m.activeSelf);     // the slot shows its copy, not the template
        Click("LG_Btn_Role");
        Until(() => Label("LG_Go_RoleUI/LG_Lbl_LvNum") == "1");
        Assert.Equal("Max Lv.30", Label("LG_Lbl_LvInfo"));
        Assert.Equal("100/400", Label("LG_Lbl_HpBarNum"));
        // 100 of 400 HP fills the bar to 0.25.
        Assert.Equal(0.25f, Active("LG_Bar_HpBar").GetComponent<UISprite>().fillAmount);
        Assert.Equal(new[] { "+0%", "+0%", "+3s", "20s", "1", "20" },
            new[] { "LG_Lbl_MoneyAddNum", "LG_Lbl_ScoreAddNum", "LG_Lbl_SkillTimeAddNum", "LG_Lbl_SkillCDAddNum", "LG_Lbl_RelifeNumNum", "LG_Lbl_ReLifeHpNum" }.Select(Label));
        Assert.Equal(CommonData.m_CurrentSelectCharacter.strSkill_desp, Label("LG_Lbl_RoleInfo"));
        // Going from level 1 to level 2 costs 500 silver.
        Assert.Equal("500", Label("LG_Go_RoleUI/LG_Lbl_UpGradeNeed"));

        Click("LG_Go_RoleUI/LG_Btn_UpGradeBtn");
        // 6000 − 500 = 5500. HP rises to 110 and the next level costs 1000.
        Until(() => Label("LG_Go_RoleUI/LG_Lbl_LvNum") == "2" && Label("LG_Lbl_MoneyNum") == "5500");
        Assert.Equal("110/400", Label("LG_Lbl_HpBarNum"));
        Assert.Equal("1000", Label("LG_Go_RoleUI/LG_Lbl_UpGradeNeed"));
        Assert.Equal(2, p.Roles[6].Lv);

        Click("RoleUI/LG_Btn_BackBtn");
        // Back on the main menu, the level label shows the new level.
        Until(() => Active("LG_Lbl_ReloLv") != null && Label("LG_Lbl_ReloLv") == "Lv.2");
        Assert.False(UIController.instance.m_go_RoleUI.activeSelf);
    }

    [Fact]
    public void WithoutSilverTheRoleUpgradeOffersTheShopAndOneKeyIsLeftUnpaid()
    {
        Player p = ToMainMenu();
        // One silver short of the 500 cost.
        p.Silver = 499;
        Refresh(p);
        Click("LG_Btn_Role");
        Until(() => Label("LG_Go_RoleUI/LG_Lbl_LvNum") == "1");
        Click("LG_Go_RoleUI/LG_Btn_UpGradeBtn");
        // The prompt is checked with no wait, so the refusal comes from the client before any
        // request.
        Assert.True(Prompt(100044));
        Click("CommonPromptUI/LG_Btn_GotoBtn");
        Until(() => UIController.instance.m_go_Shop.activeSelf);

        Click("LG_Btn_OneKeyUpGradeBtn");
        Wait(1);
        // The one-key upgrade in the shop changes nothing with 499 silver: the level stays 1 and
        // the silver 499.
        Assert.Equal(1, p.Roles[6].Lv);
        Assert.Equal(499, p.Silver);
    }

    [Fact]
    public void ALockedRoleUnlocksOnceItsConditionIsMet()
    {
        Player p = ToMainMenu();
        // Moves the selection to role type 1, which is locked.
        Click("MainUI/LG_Btn_Right");
        Assert.Equal(1, CommonData.m_CurrentSelectCharacter.iType);
        Click("LG_Btn_UpLockRoleBtn");      // score not reached: the Android order, which nothing pays
        Wait(0.5f);
        Assert.False(p.Roles.ContainsKey(1));

        // A score of 10000 meets the condition that the next Until waits for.
        p.Score = 10000;
        Click("LG_Btn_Role");
        Click("RoleUI/LG_Btn_BackBtn");     // back refreshes the role list
        Until(() => CommonData.m_CurrentSelectCharacter.iCondition_num_now == 10000);
        Click("LG_Btn_UpLockRoleBtn");
        Until(() => !CommonData.m_CurrentSelectCharacter.isLock);
        Assert.True(p.Roles.ContainsKey(1));
        // Once unlocked, the lock window is gone and the outfit button shows.
        Assert.Null(Active("LG_Go_LockInfoWin"));
        Assert.NotNull(Active("LG_Btn_FashionBtn"));
    }

    [Fact]
    public void OutfitsUnlockForDiamondsSilverOrPiecesAndTheWornOneStays()
    {
        Player p = ToMainMenu();
        Click("LG_Btn_FashionBtn");
        // The third item's icon shows that the outfit list has loaded.
        Until(() => Active("LG_Go_FashionItem3/LG_Spr_Icon")?.GetComponent<UISprite>().spriteName == "603");
        Click("LG_Go_FashionItem1");
        Assert.Equal("30", Label("LG_Lbl_UpLockFashionMoneyNum"));
        Click("LG_Btn_UpLockFashionBtn");
        // Outfit 1 costs 30 diamonds: 50 − 30 = 20.
        Until(() => Prompt(100034) && Label("LG_Lbl_DiamondNum") == "20");
        Until(() => Active("LG_Btn_PutOnBtn") != null);
        Click("LG_Btn_PutOnBtn");
        Until(() => Prompt(100047));
        // The server records outfit 601 as worn.
        Assert.Equal(601, p.Roles[6].Tex);

        Click("LG_Go_FashionItem3");        // 10 pieces
        Click("LG_Btn_UpLockFashionBtn");
        // With no pieces the unlock stops at a prompt.
        Assert.True(Prompt(100053));
        p.Roles[6].Pieces = 10;
        // Leaving and reopening the outfit screen reloads the piece count set on the server.
        Click("LG_Btn_FashionBackBtn");
        Click("LG_Btn_FashionBtn");
        Until(() => Active("LG_Go_FashionItem3/LG_Spr_Icon")?.GetComponent<UISprite>().spriteName == "603");
        Click("LG_Go_FashionItem3");
        Click("LG_Btn_UpLockFashionBtn");
        Until(() => Prompt(100034) && p.Roles[6].Outfits.Contains(603));
        Click("LG_Go_FashionItem2");        // 3000 silver
        Click("LG_Btn_UpLockFashionBtn");
        // Outfit 2 costs 3000 silver: 6000 − 3000 = 3000.
        Until(() => Prompt(100034) && p.Silver == 3000);

        Click("LG_Btn_FashionBackBtn");
        // Moving right then left selects role 6 again. It must still wear 601, and only that model
        // shows.
        Click("MainUI/LG_Btn_Right");
        Click("MainUI/LG_Btn_Left");
        Assert.Equal(601, CommonData.m_CurrentSelectCharacter.iTex);
        Assert.Equal(new[] { "601" }, RoleList().m_list_role6.Where(m => m.activeSelf).Select(m => m.name));
    }

    [Fact]
    public void BelowLevelFiveTheVehicleTabOnlyPrompts()
    {
        ToMainMenu();
        Click("LG_Btn_CarBtn");
        // The default level 1 is below 5, so only a prompt appears.
        Assert.True(Prompt(100055));
        Assert.False(UIController.instance.m_go_RoleUI.activeSelf);
    }

    [Fact]
    public void VehiclesAreBrowsedUnlockedUpgradedAndSelected()
    {
        Player p = ToMainMenu(5);
        OpenVehicles();
        Assert.Equal(new[] { "50/100", "1.5/3", "5/10", "100/200", "300/500" },
            new[] { "LG_Lbl_EnergyInfo", "LG_Lbl_SprintInfo", "LG_Lbl_ContinuousTimeInfo", "LG_Lbl_MinStartInfo", "LG_Lbl_MaxStartInfo" }.Select(Label));
        // 50 of 100 energy fills the bar to 0.5.
        Assert.Equal(0.5f, Active("LG_Spr_EnergyBar").GetComponent<UISprite>().fillAmount);

        Click("LG_Go_CarUI/LG_Btn_UpLockBtn");
        Until(() => Prompt(100031) || Active("LG_Go_CarUI/LG_Btn_UpGradeBtn") != null);
        // The first wait accepts a prompt or the button. This one requires the upgrade button, so
        // the unlock succeeded: 50 − 30 = 20 diamonds.
        Until(() => Active("LG_Go_CarUI/LG_Btn_UpGradeBtn") != null);
        Assert.Equal(20, p.Emoney);
        Click("LG_Go_CarUI/LG_Btn_UpGradeBtn");
        Until(() => Prompt(100032) && Label("LG_Lbl_CarLv") == "2");
        Assert.Equal("55/100", Label("LG_Lbl_EnergyInfo"));
        // The upgrade costs 1000 silver: 6000 − 1000 = 5000.
        Assert.Equal(5000, p.Silver);
        Click("LG_Btn_ChangeBtn");
        Until(() => Active("LG_Spr_Change") != null);
        Assert.Equal(1, p.Vehicle);

        Click("LG_Go_CarUI/LG_Btn_Right");
        Assert.Equal("Tour Bus", Label("LG_Lbl_CarName"));
        // 8000 is more than the 5000 left, so the unlock offers the shop button.
        Assert.Equal("8000", Label("LG_Lbl_UpLockNeed"));
        Click("LG_Go_CarUI/LG_Btn_UpLockBtn");
        Assert.True(Prompt(100044));
        Assert.NotNull(Active("CommonPromptUI/LG_Btn_GotoBtn"));
        Click("CommonPromptUI/LG_Btn_BackBtn");
        Click("LG_Go_CarUI/LG_Btn_Right");
        Assert.Equal("Stage Truck", Label("LG_Lbl_CarName"));
        // Stage Truck is the last vehicle: the right arrow is gone and a not-open marker shows.
        Assert.NotNull(Active("LG_Go_NoOpen"));
        Assert.Null(Active("LG_Go_CarUI/LG_Btn_Right"));
        Click("LG_Go_CarUI/LG_Btn_Left");
        Click("LG_Go_CarUI/LG_Btn_Left");
        Assert.Equal("Tour Van", Label("LG_Lbl_CarName"));

        Click("RoleUI/LG_Btn_BackBtn");
        Until(() => !UIController.instance.m_go_RoleUI.activeSelf);
        // The main menu names the selected Tour Van.
        Assert.Equal("Tour Van", Label("LG_Lbl_CarNowInfo"));
    }

    [Fact]
    public void TheVehicleUpgradeChecksItsOwnPriceAndStopsAtTheCap()
    {
        Player p = ToMainMenu(5);
        p.Vehicles[1] = new OwnedVehicle { Id = 99001, Lv = 1 };
        p.Silver = 999;                     // the upgrade costs 1000, the unlock price is 0
        Refresh(p);
        OpenVehicles();
        Click("LG_Go_CarUI/LG_Btn_UpGradeBtn");
        // 999 is below the 1000 upgrade price, so the client refuses.
        Assert.True(Prompt(100044));
        Click("CommonPromptUI/LG_Btn_BackBtn");

        p.Vehicles[1].Lv = 10;
        p.Silver = 100000;
        Refresh(p);
        // Re-initialises the vehicle screen so it reads the level-10 vehicle without reopening.
        UIController.instance.m_go_RoleUI.GetComponentInChildren<CarUIManage>().Init();
        Until(() => Label("LG_Lbl_CarLv") == "10");
        Click("LG_Go_CarUI/LG_Btn_UpGradeBtn");
        Assert.True(Prompt(100043));
        Wait(0.5f);
        // At the cap, prompt 100043 appears and the server's level stays 10.
        Assert.Equal(10, p.Vehicles[1].Lv);
    }

    [Fact]
    public void AnExactlySufficientDiamondBalanceUnlocks()
    {
        Player p = ToMainMenu(5);
        p.Emoney = 30;
        Refresh(p);
        OpenVehicles();
        Click("LG_Go_CarUI/LG_Btn_UpLockBtn");
        Until(() => p.Vehicles.ContainsKey(1));
        // 30 diamonds equals the unlock price: 30 − 30 = 0, and no shortage prompt appears.
        Assert.Equal(0, p.Emoney);
        Assert.False(Prompt(100042));
    }

    [Fact]
    public void AFailedVehicleListOrUnlockClosesTheWaitingView()
    {
        Player p = ToMainMenu(5);
        TextWriter err = Console.Error;
        StringWriter log = new StringWriter();
        // Captures standard error while the list request fails, so the test can check that no
        // exception was logged. It is restored before asserting.
        Console.SetError(log);
        // The server fails any request to this route until the list is cleared.
        Server.Game.Refused.Add("entity.vehicleHandler.getList");
        Click("LG_Btn_CarBtn");         // no vehicle in use or chosen, and the list fails
        Until(() => Active("LG_Lbl_PromptInfo") != null && Label("LG_Lbl_PromptInfo") == "The server is busy, try again later.");
        Wait(0.5f);
        Server.Game.Refused.Clear();
        Console.SetError(err);
        Assert.DoesNotContain("Exception", log.ToString());
        Click("CommonPromptUI/LG_Btn_OkBtn");
        Click("RoleUI/LG_Btn_BackBtn");
        Until(() => !UIController.instance.m_go_RoleUI.activeSelf);

        p.Emoney = 10;
        Refresh(p);
        OpenVehicles();
        Click("LG_Go_CarUI/LG_Btn_UpLockBtn");
        // 10 diamonds is below the 30 price, so the client refuses without opening the waiting
        // view.
        Assert.True(Prompt(100042));
        Assert.False(LoadWaitingView.instance.gameObject.activeSelf);
        Click("CommonPromptUI/LG_Btn_BackBtn");
        p.Emoney = 50;
        Refresh(p);
        // The client still believes 50, so it sends the unlock, and the server's refusal must
        // close the waiting view.
        p.Emoney = 0;                       // spent elsewhere: the server refuses
        Click("LG_Go_CarUI/LG_Btn_UpLockBtn");
        Until(() => Label("LG_Lbl_PromptInfo") == "Not enough diamonds.");
        Assert.False(LoadWaitingView.instance.gameObject.activeSelf);
    }

    [Fact]
    public void AFailedOutfitListSaysWhyAndClosesTheWaitingView()
    {
        ToMainMenu();
        // The outfit list request fails, so its error prompt must show and the waiting view must
        // close.
        Server.Game.Refused.Add("entity.clothesHandler.getInfo");
        Click("LG_Btn_FashionBtn");
        Until(() => Active("LG_Lbl_PromptInfo") != null && Label("LG_Lbl_PromptInfo") == "The server is busy, try again later.");
        Assert.False(LoadWaitingView.instance.gameObject.activeSelf);
    }

    [Fact]
    public void AtTheLevelCapTheRoleUpgradeIsGone()
    {
        Player p = ToMainMenu();
        // Writes the cap straight to the server. The screen shows it as 30.
        p.Roles[6].Lv = Game.RoleMaxLv;
        Click("LG_Btn_Role");
        Until(() => Label("LG_Go_RoleUI/LG_Lbl_LvNum") == "30");
        Assert.Null(Active("LG_Go_RoleUI/LG_Btn_UpGradeBtn"));
        Click("LG_Btn_OneKeyUpGradeBtn");
        // At the cap, the one-key upgrade answers with prompt 200016.
        Assert.True(Prompt(200016));
    }
}
