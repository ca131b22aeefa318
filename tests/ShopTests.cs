/*
 * Checks the shop tabs, its buys and upgrades, the billing packs and the premium gift bag against
 * a server player who starts with 6000 silver, 50 diamonds and 10 energy, the figures the
 * unchanged-balance checks assert. ToMainMenu makes a new player each time and OpenShop waits for
 * the Item tab to fill; rows are then found by id through Row and pressed through Press. Each
 * purchase is checked both on the server through Me and in the labels the client refreshes. Some
 * states are set on the server and pulled into the client with UpDataResousce, and one private
 * handler is called by reflection with a crafted reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameHarness;

public class ShopTests
{
    string m_dev;

    GameServer.Player Me { get { return Server.Game.FindPlayer(m_dev); } }

    /// <summary>A new player through role choice and sign-in to the main menu.</summary>
    void ToMainMenu()
    {
        m_dev = Guid.NewGuid().ToString("N");
        Boot(m_dev);
        PlayToMainMenu();
    }

    /// <summary>
    /// Searches active objects only, unlike Child, so a hidden button cannot be pressed.
    /// </summary>
    static void Press(GameObject root, string name)
    {
        Wait(0.1f);
        UICamera.Click(root.GetComponentsInChildren<Transform>().First(t => t.name == name).gameObject);
        Wait(0.1f);
    }

    static GameObject Child(Component c, string name)
    {
        return c.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    }

    /// <summary>
    /// Each path segment is searched under the previous match, so "A/B" finds B anywhere inside A.
    /// </summary>
    static string Lab(Component c, string path)
    {
        foreach (string name in path.Split('/'))
            c = Child(c, name).transform;
        return c.GetComponent<UILabel>().text;
    }

    static ShopItemInfo Row(string list, int id)
    {
        return Active(list).GetComponentsInChildren<ShopItemInfo>().First(r => r.id == id);
    }

    static ShopManage Shop { get { return UIController.instance.m_go_Shop.GetComponent<ShopManage>(); } }

    void OpenShop()
    {
        Click("LG_Btn_Item");
        // Returns once the item list holds at least one row and the overlay is hidden.
        Until(() => Active("LG_Go_ItemList") != null && Active("LG_Go_ItemList").GetComponentsInChildren<ShopItemInfo>().Length > 0 && !LoadWaitingView.instance.gameObject.activeSelf);
    }

    [Fact]
    public void ItemButtonOpensTheItemTabAndTheTabsSwitch()
    {
        ToMainMenu();
        OpenShop();
        // The selected tab shows shop_page_click; the others show shop_page_normal.
        Assert.Equal("shop_page_click", Active("LG_Go_ItemPage").GetComponent<UISprite>().spriteName);
        ShopItemInfo magnet = Row("LG_Go_ItemList", 401);
        Assert.Equal("Magnet", Lab(magnet, "LG_Lbl_ItemName"));
        Assert.Equal("Magnet lasts longer with each level.", Lab(magnet, "LG_Lbl_ItemInfo"));
        Assert.Equal("401", Child(magnet, "LG_Spr_Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("500", Lab(magnet, "LG_Lbl_ItemNeedMoney"));

        Click("LG_Go_StrengthPage");
        Assert.Null(Active("LG_Go_ItemList"));
        Assert.Equal("shop_page_normal", Active("LG_Go_ItemPage").GetComponent<UISprite>().spriteName);
        Assert.Equal("10", Label("LG_Lbl_EnergyNum"));
        Assert.Equal("20", Lab(Row("LG_Go_StrengthList", 102), "LG_Lbl_ItemNeedMoney"));
        Click("LG_Go_MoneyPage");
        // The energy panel is shown only on the Strength tab.
        Assert.Null(Active("LG_Go_Energy"));
        Assert.Equal(5, Active("LG_Go_MoneyList").GetComponentsInChildren<ShopItemInfo>().Length);
        Click("LG_Go_DiamondPage");
        // The diamond tab lists exactly 301, 302 and 303, in that order.
        Assert.Equal(new[] { 301, 302, 303 }, Active("LG_Go_DiamondList").GetComponentsInChildren<ShopItemInfo>().Select(r => r.id));
        Assert.Equal("Diamond Bag", Lab(Shop, "LG_Go_DiamondItem2/LG_Lbl_ItemName"));
        Click("LG_Go_ItemPage");
        Assert.NotNull(Active("LG_Go_ItemList"));
        Assert.Null(Active("LG_Go_DiamondList"));
    }

    [Fact]
    public void DiamondBuyAsksFirstAndSilverBuyGoesAtOnce()
    {
        ToMainMenu();
        OpenShop();
        Click("LG_Go_StrengthPage");
        Press(Row("LG_Go_StrengthList", 102).gameObject, "LG_Btn_BuyBtn");
        // The diamond buy first shows a confirmation with the pack name and the 20-diamond price,
        // and charges nothing before OK.
        Assert.Equal(string.Format(Text(100028), "Energy Pack") + string.Format(Text(100105), 20), Label("LG_Lbl_PromptInfo"));
        Assert.Equal(50, Me.Emoney);
        Press(CommonPromptUIManage.instance.gameObject, "LG_Btn_OkBtn");
        Until(() => Label("LG_Lbl_DiamondNum") == "30");
        // Pack 102 turns 50 diamonds into 30 and 10 energy into 15.
        Assert.Equal(15, Me.Action);

        Press(Row("LG_Go_StrengthList", 103).gameObject, "LG_Btn_BuyBtn");
        Until(() => Label("LG_Lbl_MoneyNum") == "3000");
        // Pack 103 is bought without asking: 6000 silver becomes 3000 and energy goes from 15 to
        // 25.
        Assert.Equal(25, Me.Action);
    }

    [Fact]
    public void TheShopsEnergyFollowsAnEnergyBuy()
    {
        ToMainMenu();
        OpenShop();
        Click("LG_Go_StrengthPage");
        Assert.Equal("10", Label("Shop/LG_Go_Energy/LG_Lbl_EnergyNum"));
        Press(Row("LG_Go_StrengthList", 103).gameObject, "LG_Btn_BuyBtn");
        Until(() => Label("LG_Lbl_MoneyNum") == "3000");
        // The shop's own energy label updates from 10 to 20 after the buy.
        Assert.Equal("20", Label("Shop/LG_Go_Energy/LG_Lbl_EnergyNum"));
    }

    [Fact]
    public void ShortOfDiamondsOrSilverTheGotoButtonOpensThatTab()
    {
        ToMainMenu();
        OpenShop();
        Click("LG_Go_MoneyPage");
        Press(Row("LG_Go_MoneyList", 205).gameObject, "LG_Btn_BuyBtn");
        Press(CommonPromptUIManage.instance.gameObject, "LG_Btn_OkBtn");
        // Pack 205 costs 45 diamonds: 50 becomes 5.
        Until(() => Label("LG_Lbl_DiamondNum") == "5");

        // after a buy the position flag is down; the diamond path raises it again
        Press(Row("LG_Go_MoneyList", 205).gameObject, "LG_Btn_BuyBtn");
        // With only 5 diamonds left, the second buy prompts instead of sending a request.
        Assert.True(Prompt(100042));
        Press(CommonPromptUIManage.instance.gameObject, "LG_Btn_GotoBtn");
        Until(() => Active("LG_Go_DiamondList") != null);
        Assert.Null(Active("LG_Go_MoneyList"));

        Me.Silver = 100;
        UIController.instance.UpDataResousce();
        // The server's silver is pulled into the client, and the test waits until the client holds
        // it.
        Until(() => CommonData.m_PlayerInfo.iSilver == 100);
        Click("LG_Go_ItemPage");
        Press(Row("LG_Go_ItemList", 401).gameObject, "LG_Btn_UpGradeBtn");
        Assert.True(Prompt(100044));
        Press(CommonPromptUIManage.instance.gameObject, "LG_Btn_GotoBtn");
        Until(() => Active("LG_Go_MoneyList") != null);
        // Goto opens the Money tab, and the refused upgrade leaves the level at 1.
        Assert.Equal(1, Server.Game.PropLevel(Me, 401));
    }

    [Fact]
    public void UpgradeRaisesThePropLevelUpToTheCap()
    {
        ToMainMenu();
        // Shield is one below the cap of 10 before the shop loads.
        Me.PropLv[406] = 9;
        OpenShop();
        Press(Row("LG_Go_ItemList", 401).gameObject, "LG_Btn_UpGradeBtn");
        Until(() => Lab(Row("LG_Go_ItemList", 401), "LG_Lbl_LvNum") == "2");
        Assert.Equal("1000", Lab(Row("LG_Go_ItemList", 401), "LG_Lbl_ItemNeedMoney"));
        // Level 2 of Magnet is shown with a next price of 1000, and the first upgrade's 500 leaves
        // 5500 of the 6000.
        Until(() => Label("LG_Lbl_MoneyNum") == "5500");

        ShopItemInfo shield = Row("LG_Go_ItemList", 406);
        Press(shield.gameObject, "LG_Btn_UpGradeBtn");
        Until(() => shield.iLv == 10);
        // At 10 the max marker replaces the upgrade button.
        Assert.True(Child(shield, "LG_Spr_LvMax").activeSelf);
        Assert.False(Child(shield, "LG_Btn_UpGradeBtn").activeSelf);

        // at the cap no request goes out, the prompt says so
        Me.Silver = 10000;
        UIController.instance.UpDataResousce();
        Until(() => CommonData.m_PlayerInfo.iSilver == 10000);
        // Called directly, since the upgrade button is now hidden.
        Shop.OnUpGradeItemFun(shield);
        Assert.True(CommonPromptUIManage.instance.gameObject.activeSelf);
        Assert.Equal(string.Format(Text(100039), "Shield"), Label("LG_Lbl_PromptInfo"));
        Wait(0.5f);
        // Half a second later the server still has Shield at 10.
        Assert.Equal(10, Server.Game.PropLevel(Me, 406));
    }

    [Fact]
    public void ARefusedUpgradeClosesTheWaitingView()
    {
        ToMainMenu();
        OpenShop();
        Me.Silver = 0;                      // spent elsewhere: the server refuses
        Press(Row("LG_Go_ItemList", 402).gameObject, "LG_Btn_UpGradeBtn");
        // The server's refusal text is shown, and the overlay is closed.
        Until(() => Label("LG_Lbl_PromptInfo") == "Not enough silver.");
        Assert.False(LoadWaitingView.instance.gameObject.activeSelf);
    }

    [Fact]
    public void DiamondAndPhonePacksGoToBillingAndCreditNothing()
    {
        ToMainMenu();
        OpenShop();
        Click("LG_Go_DiamondPage");
        Press(Row("LG_Go_DiamondList", 302).gameObject, "LG_Btn_BuyBtn");
        Assert.True(LoadWaitingView.instance.gameObject.activeSelf);
        // The diamond pack opens the billing overlay, which closes within 15 s.
        Until(() => !LoadWaitingView.instance.gameObject.activeSelf, 15);

        Click("LG_Go_MoneyPage");
        Press(Row("LG_Go_MoneyList", 201).gameObject, "LG_Btn_BuyBtn");
        Wait(1);
        Assert.Equal(50, Me.Emoney);
        Assert.Equal(6000, Me.Silver);
        // After both packs the server and the label still show the starting balances.
        Assert.Equal("50", Label("LG_Lbl_DiamondNum"));
    }

    [Fact]
    public void GiftBagShowsItsContentsGetGoesToBillingBackCloses()
    {
        ToMainMenu();
        GameObject bag = UIController.instance.m_go_PremiumGiftBagUI;
        Click("LG_Btn_HaoLi");
        // The test waits for the bag's top-up figure before reading the contents.
        Until(() => Label("LG_Lbl_TopUpNum") == "6");
        Assert.Equal("60", Lab(bag.transform, "LG_Lbl_SendNum"));
        Assert.Equal("x20000", Lab(bag.transform, "LG_Go_SendItem2/LG_Lbl_SendResNum"));
        Assert.Equal("Silver", Lab(bag.transform, "LG_Go_SendItem2/LG_Lbl_ResName"));
        Assert.Equal("Shield", Lab(bag.transform, "LG_Go_SendItem5/LG_Lbl_ItemName"));
        Assert.Equal("2", Lab(bag.transform, "LG_Go_SendItem5/LG_Lbl_SendNum"));
        // The item slot shows its name and count, while its resource count label is hidden.
        Assert.False(Child(bag.transform, "LG_Go_SendItem5").transform.Find("LG_Lbl_SendResNum").gameObject.activeSelf);

        Press(bag, "LG_Btn_GetBtn");
        Assert.False(bag.activeSelf);
        Wait(0.5f);
        // Get closes the bag at once and, without payment, credits no gift or diamonds.
        Assert.Equal(0, Me.Gift);
        Assert.Equal(50, Me.Emoney);

        Click("LG_Btn_HaoLi");
        Press(bag, "LG_Btn_BackBtn");
        Assert.False(bag.activeSelf);
    }

    [Fact]
    public void GiftBagListEndingOnAnIdLeavesThatSlotOut()
    {
        ToMainMenu();
        Click("LG_Btn_HaoLi");
        Until(() => Label("LG_Lbl_TopUpNum") == "6");
        // The rewards list is two zero pairs, then 402 with 4, then a lone 403 with no count after
        // it.
        var result = new Dictionary<string, object> { ["additions"] = new List<object> { 6, 60 }, ["rewards"] = new List<object> { 0, 0, 0, 0, 402, 4, 403 } };
        // Calls the private data handler by reflection, with the crafted result wrapped under
        // "result" as a server reply would be.
        typeof(PremiumGiftBagUIManage).GetMethod("OnPremiumGiftBagDataHandler", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(UIController.instance.m_go_PremiumGiftBagUI.GetComponent<PremiumGiftBagUIManage>(), new object[] { new Dictionary<string, object> { ["result"] = result } });
        GameObject bag = UIController.instance.m_go_PremiumGiftBagUI;
        Assert.Equal("Sprint", Lab(bag.transform, "LG_Go_SendItem1/LG_Lbl_ItemName"));
        // The first slot shows Sprint with count 4.
        Assert.Equal("4", Lab(bag.transform, "LG_Go_SendItem1/LG_Lbl_SendNum"));
    }
}
