/*
 * Covers the main menu's mail and leaderboard: the unread badge, the mail list and detail, reward
 * claims, the nickname screen and the rank and reward pages. ToMainMenu plays a fresh player to
 * the menu and returns that player's server record. Tests can then change mail, score or name on
 * the server and refresh the client with RefreshMain, or check the record after a UI action. Some
 * tests call the server's Handle with their own Session to check its rules without the client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameHarness;

public class MailRankTests
{
    /// <summary>A new player through role choice and sign-in to the main menu, its mail list loaded.</summary>
    static GameServer.Player ToMainMenu()
    {
        Boot();
        Until(() => Active("LG_Btn_PlayGame") != null);
        Click("LG_Btn_PlayGame");
        // The role OK is awaited and then given half a second before the tap.
        Until(() => Program.FindActive("ChangRoleUI/LG_Btn_OkBtn") != null);
        Wait(0.5f);
        Tap("ChangRoleUI/LG_Btn_OkBtn");
        Until(() => CommonPromptUIManage.instance.gameObject.activeSelf);
        Tap("CommonPromptUI/LG_Btn_OkBtn");
        Until(() => Active("SignInUI/LG_Btn_OkBtn") != null);
        Tap("SignInUI/LG_Btn_OkBtn");
        // The mail list data arrives after the menu is shown, and the badge tests read it, so both
        // are awaited.
        Until(() => Active("LG_Btn_MailBtn") != null && CommonData.m_MailListData != null);
        return Server.Game.FindPlayer(EngineHost.DeviceId);
    }

    /// <summary>
    /// Unlike Click, this does not assert that the object exists; UICamera.Click receives whatever
    /// FindActive returns.
    /// </summary>
    static void Tap(string path)
    {
        Wait(0.1f);
        UICamera.Click(Program.FindActive(path));
        Wait(0.1f);
    }

    static string At(string path)
    {
        return Program.FindActive(path).GetComponent<UILabel>().text;
    }

    static string Sprite(string path)
    {
        return Program.FindActive(path).GetComponent<UISprite>().spriteName;
    }

    static string Silver()
    {
        return Label("LG_Lbl_MoneyNum");
    }

    static void RefreshMain()
    {
        // Init rebuilds the menu from the server and picks up changes a test made directly to the
        // player record; the one-second wait lets the replies arrive.
        UIController.instance.m_go_MainUI.GetComponent<MainUIManager>().Init();
        Wait(1);
    }

    static void ToNameScreen()
    {
        Click("LG_Btn_Trophybg");
        Until(() => Active("InputName") != null);
    }

    static void SendName(string name)
    {
        Program.FindActive("LG_Go_InputName").GetComponent<UIInput>().value = name;
        Wait(0.1f);
        Tap("InputName/LG_Btn_OkBtn");
    }

    [Fact]
    public void MailBadgeListReadAndClaim()
    {
        GameServer.Player p = ToMainMenu();
        Assert.Equal("1", Label("LG_Lbl_MailNum"));
        string silver = Silver();

        Click("LG_Btn_MailBtn");
        Until(() => Active("LG_Go_MailItem(Clone)") != null);
        Assert.Equal(p.Mails[0].Title, Label("LG_Lbl_MailName"));
        // The time label is the day of the month of the deletion time, followed by text 100040.
        Assert.Equal(p.Mails[0].DelTime.Day + Text(100040), Label("LG_Lbl_MailTime"));
        // mail_label_02 marks the mail unread; after it is opened the sprite becomes
        // mail_label_03.
        Assert.Equal("mail_label_02", Sprite("LG_Spr_MailState"));
        Assert.NotNull(Active("LG_Spr_MailReward"));

        Click("LG_Go_MailItem(Clone)");
        Until(() => Label("LG_Lbl_HeaderLabel") == p.Mails[0].Title);
        Assert.Equal(p.Mails[0].Content, Label("LG_Lbl_InfoLabel"));
        // This mail has exactly two reward rows, 2000 with icon 201 and a second of 20; no third
        // row exists.
        Assert.Equal("201", Sprite("LG_Go_MailRewardItem1/LG_Spr_Icon"));
        Assert.Equal("2000", At("LG_Go_MailRewardItem1/LG_Lbl_Num"));
        Assert.Equal("20", At("LG_Go_MailRewardItem2/LG_Lbl_Num"));
        Assert.Null(Active("LG_Go_MailRewardItem3"));
        // Opening the mail marks it read, and the badge disappears once the unread count reaches
        // zero.
        Until(() => Active("LG_Go_MailNum") == null);
        Assert.Equal("mail_label_03", Sprite("LG_Spr_MailState"));

        Click("LG_Btn_LQJLBtn");
        Until(() => Silver() != silver && Active("LG_Spr_MailReward") == null);
        // The claim adds 2000 to the silver shown before it and removes the reward mark.
        Assert.Equal((int.Parse(silver) + 2000).ToString(), Silver());
        // The test waits for the fly-in mask to go before ending.
        Until(() => Active("LG_Go_FlyMask") == null);
    }

    [Fact]
    public void AQuickSecondClaimRunsTheRefusalPathAndNothingThrows()
    {
        GameServer.Player p = ToMainMenu();
        int silver = p.Silver;
        Click("LG_Btn_MailBtn");
        Until(() => Active("LG_Go_MailItem(Clone)") != null);
        Click("LG_Go_MailItem(Clone)");
        Until(() => Label("LG_Lbl_HeaderLabel") == p.Mails[0].Title);
        TextWriter err = Console.Error;
        StringWriter log = new StringWriter();
        // Console.Error is captured to see the client log the refused second claim, and it is
        // restored in finally.
        Console.SetError(log);
        try
        {
            // Two clicks with no frame between them send two claims before any reply; the server
            // pays once and refuses the second, and the refusal path must log without throwing.
            UICamera.Click(Active("LG_Btn_LQJLBtn"));
            UICamera.Click(Active("LG_Btn_LQJLBtn"));
            Until(() => log.ToString().Contains("get mail reward error..."));
            Wait(0.5f);
        }
        finally
        {
            Console.SetError(err);
        }
        Assert.DoesNotContain("Exception", log.ToString());
        // Silver rose by exactly one reward.
        Assert.Equal(silver + 2000, p.Silver);
    }

    [Fact]
    public void WithNoMailTheMailButtonSaysSo()
    {
        GameServer.Player p = ToMainMenu();
        // Emptying the server's mail list and rebuilding the menu makes the mail button answer
        // with prompt 100014 instead of opening the list.
        p.Mails.Clear();
        RefreshMain();
        Click("LG_Btn_MailBtn");
        Assert.True(Prompt(100014));
        Assert.Null(Active("MailUI"));
    }

    [Fact]
    public void NicknameRandomChecksAndSaves()
    {
        ToMainMenu();
        ToNameScreen();
        Dictionary<string, object> names = Json.Deserialize(TxtHelper.ReadTxtFileToString("TxtFiles/PlayerNames")) as Dictionary<string, object>;
        string random = Program.FindActive("LG_Go_InputName").GetComponent<UIInput>().value;
        // A random name is a first part from names.first joined to one entry of names.name, both
        // read from the same text file.
        Assert.Contains(((List<object>)names["first"]).Cast<string>(), f => random.StartsWith(f) && ((List<object>)names["name"]).Contains(random.Substring(f.Length)));

        // a/b is refused with prompt 100056 and a single letter with prompt 100035; both refusals
        // leave the name screen open.
        SendName("a/b");
        Assert.True(Prompt(100056));
        Assert.NotNull(Active("InputName"));
        Tap("CommonPromptUI/LG_Btn_OkBtn");

        SendName("A");
        Assert.True(Prompt(100035));
        Assert.NotNull(Active("InputName"));
        Tap("CommonPromptUI/LG_Btn_OkBtn");

        // A fresh random name avoids names that earlier tests took on the shared server.
        string name = "N" + Guid.NewGuid().ToString("N").Substring(0, 8);
        SendName(name);
        // An accepted name shows prompt 100026 and goes straight to the rank screen, closing the
        // name screen and the main menu; the player's row then shows the new name.
        Until(() => Prompt(100026) && Active("Rank") != null);
        Assert.Null(Active("InputName"));
        Assert.Null(Active("MainUI"));
        Until(() => At("LG_Go_Item_Self/LG_Labl_Name") == name);
    }

    [Fact]
    public void LeaderboardRowsAndRankRewards()
    {
        GameServer.Player p = ToMainMenu();
        // The score is set on the server before naming, and the self row then shows it.
        p.Score = 1000000;
        ToNameScreen();
        string name = "M" + Guid.NewGuid().ToString("N").Substring(0, 8);
        SendName(name);
        Until(() => Active("LG_Go_RankItem(Clone)") != null);
        Assert.Equal(name, At("LG_Go_Item_Self/LG_Labl_Name"));
        Assert.Equal("1000000", At("LG_Go_Item_Self/LG_Labl_Num"));
        Assert.Equal("rank_coin_01", Sprite("LG_Go_Item_Self/LG_Spr_Coin"));
        GameObject first = UIController.instance.m_go_Rank.GetComponent<RankManage>().list_rank[0];
        Assert.Equal("rank_backBg_03", first.transform.Find("LG_Spr_bgSprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("rank_group_01", Sprite("LG_Spr_GroupIcon"));
        Assert.Equal("0", Label("LG_Labl_GroupScore"));

        Click("LG_Btn_RewardBtn");
        Until(() => Active("RankRewardUI") != null);
        Assert.NotNull(Program.FindActive("LG_Go_Reward1/LG_Spr_Finish"));
        // Reward 2 shows progress as 0 of 100, with the 0 wrapped in the label's colour markup.
        Assert.Equal("[ff0000]0[-]/100", At("LG_Go_Reward2/LG_Lbl_ScoreFinishNum"));
        int silver = p.Silver;
        // The first claim adds 1000 silver with prompt 100025; a second claim is refused with
        // prompt 100041 and must leave the waiting view hidden.
        Click("LG_Btn_GetRewardBtn");
        Until(() => Prompt(100025));
        Assert.Equal(silver + 1000, p.Silver);
        Tap("CommonPromptUI/LG_Btn_OkBtn");
        Click("LG_Btn_GetRewardBtn");
        Until(() => Prompt(100041));
        Assert.False(LoadWaitingView.instance.gameObject.activeSelf);
    }

    [Fact]
    public void ARankListWithoutOwnDataOrWithAnErrorClosesTheWaitingView()
    {
        ToMainMenu();
        GameObject rank = UIController.instance.m_go_Rank;
        Wait(1);
        // Opening the rank screen for a player with no leaderboard name gets a reply without an
        // own entry; rankData becoming non-null shows the reply was handled.
        CommonData.rankData = null;
        UIController.instance.AppearController(rank);   // no leaderboard name yet: the reply has no own data
        Until(() => CommonData.rankData != null);
        Assert.False(LoadWaitingView.instance.gameObject.activeSelf);
        LoadWaitingView.Show();
        // The private reply handler is called directly with an error code to check that the error
        // branch also hides the waiting view.
        typeof(RankManage).GetMethod("GetRankListHandler", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(rank.GetComponent<RankManage>(), new object[] { new Dictionary<string, object> { ["code"] = 500, ["result"] = "The leaderboard is not available." } });
        Assert.False(LoadWaitingView.instance.gameObject.activeSelf);
    }

    [Fact]
    public void ATakenNicknameIsRefusedWithTheServerReason()
    {
        GameServer.Player p = ToMainMenu();
        ToNameScreen();
        string taken = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // The entry route with a fresh Session creates a second player on the server, and giving
        // that player the name makes it taken.
        Server.Game.Handle(new GameServer.Session(), "connector.entryHandler.entry", new JsonObject { ["dev_id"] = taken });
        Server.Game.FindPlayer(taken).RankName = taken;
        SendName(taken);
        Until(() => CommonPromptUIManage.instance.gameObject.activeSelf);
        Assert.Equal("That nickname is already taken.", Label("LG_Lbl_PromptInfo"));
        Assert.NotNull(Active("InputName"));
        // The refusal text comes from the server, and the player's own leaderboard name stays
        // unset.
        Assert.Null(p.RankName);
    }

    [Fact]
    public void TheBadgeCountsOnlyUnreadMail()
    {
        GameServer.Player p = ToMainMenu();
        // Mails 2 and 3 carry no rewards and mail 3 is already read, so with mail 1 unread the
        // badge shows 2.
        for (int i = 2; i <= 3; i++)
            p.Mails.Add(new GameServer.Mail { Id = i, Title = "News " + i, Content = "", DelTime = DateTime.Now.AddDays(3), Rewards = new int[6], Read = i == 3 });
        RefreshMain();
        Assert.Equal("2", Label("LG_Lbl_MailNum"));
        Click("LG_Btn_MailBtn");
        Until(() => UIController.instance.m_go_MailUI.GetComponentsInChildren<MailItemInfo>().Length == 3);
        // Opening mail 2 drops the badge to 1; a mail without rewards shows an OK button and no
        // claim button.
        UICamera.Click(UIController.instance.m_go_MailUI.GetComponentsInChildren<MailItemInfo>().First(row => row.iMailId == 2).gameObject);
        Until(() => Label("LG_Lbl_MailNum") == "1");
        Assert.NotNull(Program.FindActive("MailUI/LG_Go_MailInfo/LG_Btn_OkBtn"));
        Assert.Null(Active("LG_Btn_LQJLBtn"));
    }

    [Fact]
    public void AMailRewardIsCreditedOnce()
    {
        GameServer.Player p = ToMainMenu();
        GameServer.Session session = new GameServer.Session { Player = p };
        int silver = p.Silver;
        // Calling the reward route twice on one session: the first call returns 200 and pays 2000,
        // the second returns 500 and pays nothing.
        JsonObject first = Server.Game.Handle(session, "mail.mailHandler.reward", new JsonObject { ["mail_id"] = 1 });
        JsonObject again = Server.Game.Handle(session, "mail.mailHandler.reward", new JsonObject { ["mail_id"] = 1 });
        Assert.Equal(200, (int)first["code"]);
        Assert.Equal(500, (int)again["code"]);
        Assert.Equal(silver + 2000, p.Silver);
        // After a rebuild the list shows mail 1 without its reward mark, because the server has it
        // claimed.
        RefreshMain();
        Click("LG_Btn_MailBtn");
        Until(() => Active("LG_Go_MailItem(Clone)") != null);
        Assert.Null(Active("LG_Spr_MailReward"));
    }
}
