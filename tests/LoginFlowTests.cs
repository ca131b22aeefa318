/*
 * Walks a new or returning player from the login screen into the game: Play logs in, then come the
 * role choice, the daily sign-in and the main menu. Each step is checked on screen and in the
 * client's static CommonData. NewPlayer gives each test its own random device, so the server
 * creates a fresh player every time, and passing a data folder lets a test boot the same player
 * again later. The last test parses a hand-written login reply directly to check the data classes
 * without the network.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static GameHarness;

public class LoginFlowTests
{
    // a new player on the login screen, connected
    static string NewPlayer(string dataDir = null)
    {
        string device = Guid.NewGuid().ToString("N");
        Boot(device, dataDir: dataDir);
        Until(() => Active("LG_Btn_PlayGame") != null);
        return device;
    }

    [Fact]
    public void PlayLogsANewPlayerInToTheRoleChoice()
    {
        NewPlayer();
        Click("LG_Btn_PlayGame");
        // The load bar shows while the login request is in flight and is hidden once the role
        // choice opens.
        Assert.True(LoadBarManage.instance.gameObject.activeSelf);
        Until(() => UIController.instance.m_go_ChangRoleUI.activeSelf);
        Assert.False(LoadBarManage.instance.gameObject.activeSelf);
        Assert.False(UIController.instance.m_go_Login.activeSelf);
        // A new player's role list has every role locked until one is chosen.
        Assert.All(CommonData.m_CharacterList.listCharacter, c => Assert.True(c.isLock));
    }

    [Fact]
    public void TheRoleChoiceCentresACardAndSetsItAsTheDefault()
    {
        string device = NewPlayer();
        Click("LG_Btn_PlayGame");
        Until(() => UIController.instance.m_go_ChangRoleUI.activeSelf);
        // Tapping the third card centres it and shows its skill text; confirming makes it the
        // current role, type 6, now unlocked.
        Click("LG_Go_Role3");
        Assert.Equal(Text(102026), Label("ChangRoleUI/LG_Lbl_SkillInfo"));
        Click("ChangRoleUI/LG_Btn_OkBtn");
        Until(() => UIController.instance.m_go_SignInUI.activeSelf);
        Assert.Equal(6, CommonData.m_CurrentSelectCharacter.iType);
        Assert.False(CommonData.m_CurrentSelectCharacter.isLock);
    }

    [Fact]
    public void SignInMarksTodayAndListsItsReward()
    {
        NewPlayer();
        Click("LG_Btn_PlayGame");
        Until(() => UIController.instance.m_go_ChangRoleUI.activeSelf);
        Click("ChangRoleUI/LG_Btn_OkBtn");
        Until(() => Prompt(100011));
        // On a first sign-in, day 1 has the marked background and day 2 the plain one.
        Assert.Equal("signin_bg_02", Active("LG_Go_DayItem1/LG_Spr_bgSprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("signin_bg_01", Active("LG_Go_DayItem2/LG_Spr_bgSprite").GetComponent<UISprite>().spriteName);
        // The first reward row takes its icon name and its count from text ids 103001 and 103011.
        Assert.Equal(Text(103001), Active("LG_Go_GetItemInfo1/LG_Spr_Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("x" + Text(103011), Label("LG_Go_GetItemInfo1/LG_Lbl_Num"));
        Click("CommonPromptUI/LG_Btn_OkBtn");
        Click("SignInUI/LG_Btn_OkBtn");
        Until(() => UIController.instance.m_go_MainUI.activeSelf);
    }

    [Fact]
    public void SignInDaysBeforeTodayAreFinishedAndLaterOnesOpen()
    {
        string device = NewPlayer();
        PickRightCardToMainMenu();
        // Moving the server clock a day ahead makes this player's next login fall on the following
        // sign-in day; the clock is restored in finally because the server is shared.
        Server.Game.Now = () => DateTime.Now.AddDays(1);
        try
        {
            // The DataPath argument is read before Boot runs, so the reboot keeps the same folder
            // and with it the saved player.
            Boot(device, dataDir: EngineHost.DataPath);
            Until(() => Active("LG_Btn_PlayGame") != null);
            Click("LG_Btn_PlayGame");
            Until(() => Prompt(100011));
        }
        finally
        {
            Server.Game.Now = () => DateTime.Now;
        }
        SignInItemInfo[] days = UIController.instance.m_go_SignInUI.GetComponentsInChildren<SignInItemInfo>();
        // Yesterday's day is shown as Finish, today's as Change and the next as Normal.
        Assert.Equal(new[] { ItemState.Finish, ItemState.Change, ItemState.Normal }, new[] { days[0].myState, days[1].myState, days[2].myState });
    }

    [Fact]
    public void TheMainMenuShowsTheRoleAndStepsThroughRolesWrapping()
    {
        string data = System.IO.Directory.CreateTempSubdirectory("game").FullName;
        string device = NewPlayer(data);
        PickRightCardToMainMenu();
        // Role type 6 is shown as Bass; Right steps to Rocky, and Left from Bass wraps past the
        // first role to Melody.
        Assert.Equal("Bass", Label("LG_Lbl_ReloName"));
        Assert.Equal("1", Label("LG_Lbl_MailNum"));
        Assert.Equal(CommonData.m_PlayerInfo.iSilver.ToString(), Label("LG_Lbl_MoneyNum"));
        Click("LG_Btn_Right");
        Assert.Equal("Rocky", Label("LG_Lbl_ReloName"));
        Click("LG_Btn_Left");
        Assert.Equal("Bass", Label("LG_Lbl_ReloName"));
        Click("LG_Btn_Left");
        Assert.Equal("Melody", Label("LG_Lbl_ReloName"));
        // The id is captured before leaving so that the next start can be checked to show it.
        int id = CommonData.m_PlayerInfo.iId;
        Click("LG_Btn_Pet");
        Assert.True(Prompt(100010));
        Click("CommonPromptUI/LG_Btn_OkBtn");
        Click("MainUI/LG_Btn_BackBtn");
        Assert.True(UIController.instance.m_go_Login.activeSelf);
        Assert.False(UIController.instance.m_go_MainUI.activeSelf);

        Boot(device, dataDir: data);
        Until(() => Active("LG_Btn_PlayGame") != null);
        // After a reboot with the same device and folder, the login screen shows text 100046
        // followed by the saved id.
        Assert.Equal(Text(100046) + id, Label("LG_Lbl_PlayerId"));
    }
    [Fact]
    public void OfflinePlayOpensTheMainMenuFromTheLocalStartDataAndKeepsTheRoleChoice()
    {
        string data = System.IO.Directory.CreateTempSubdirectory("game").FullName;
        // Two offline starts on one folder: the first shows Rocky and Right moves to Melody, and
        // the second start opens on Melody, so the choice is kept in local data.
        for (int start = 0; start < 2; start++)
        {
            Boot("offline", false, data);
            // An offline start opens with a prompt that must be dismissed before Play.
            Click("CommonPromptUI/LG_Btn_OkBtn");
            Click("LG_Btn_PlayGame");
            Until(() => UIController.instance.m_go_MainUI.activeSelf);
            Assert.Equal(start == 0 ? "Rocky" : "Melody", Label("LG_Lbl_ReloName"));
            Click("LG_Btn_Right");
        }
        // The 5000 silver comes from the local start data; mail answers with prompt 200008 instead
        // of a list.
        Assert.Equal("5000", Label("LG_Lbl_MoneyNum"));
        Click("LG_Btn_MailBtn");
        Assert.True(Prompt(200008));
    }

    [Fact]
    public void TheLoginReplyIsReadIntoThePlayersData()
    {
        Dictionary<string, object> result = Json.Deserialize(
            "{\"player\":{\"id\":7,\"lv\":3,\"silver\":120},\"roles\":[{\"type\":5,\"lock\":0,\"name\":\"Melody\"},{\"type\":6,\"lock\":1}]," +
            "\"sign\":{\"num\":2},\"vehicle\":{},\"copy\":[{\"id\":1}]}") as Dictionary<string, object>;
        // Player fields come from the nested player object, while the role and copy lists are read
        // from the top-level reply.
        LGPlayerInfo player = new LGPlayerInfo(DictionaryUnity.GetSafeDictionaryValue(result, "player"));
        LGCharacterList roles = new LGCharacterList(result);
        Assert.Equal(new[] { 7, 3, 120 }, new[] { player.iId, player.iLv, player.iSilver });
        Assert.Equal(new[] { 5, 6 }, roles.listCharacter.ConvertAll(c => c.iType));
        // Lock 0 and 1 map to isLock false and true, and the role without a name still parses.
        Assert.False(roles.listCharacter[0].isLock);
        Assert.True(roles.listCharacter[1].isLock);
        Assert.Equal(2, new LGSignInData(DictionaryUnity.GetSafeDictionaryValue(result, "sign")).iNum);
        // An empty vehicle object gives a type of zero or below rather than an error.
        Assert.True(new LGCarInfo(DictionaryUnity.GetSafeDictionaryValue(result, "vehicle")).iType <= 0);
        Assert.Equal(1, new FBInfoList(result).fbInfoList[0].iId);
    }
}
