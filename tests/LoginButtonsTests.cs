/*
 * Drives the login screen's secondary buttons from start to finish against the shared game server.
 * Each test boots a fresh game, taps and runs frames, then checks both the on-screen labels and
 * the player record that the server finds by device id. LoggedInOnce is the common setup: it plays
 * once so that a player id is saved, then boots again on the same device and folder, so the second
 * start begins as a returning player with the announcements closed. Tests that change a server
 * switch (lottery, bundle version, client version) restore it in finally, because the server and
 * its settings outlive each test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameHarness;

/// <summary>The login screen's other buttons: announcements, activation code, lucky draw, settings, updates.</summary>
public class LoginButtonsTests
{
    // A player who logged in once, back on the login screen of a new start with the announcements closed.
    static string LoggedInOnce(string device)
    {
        // The folder is returned and reused by the second Boot with the same device, which is what
        // lets that start know the player from the first run.
        string dir = Directory.CreateTempSubdirectory("game").FullName;
        Boot(device, dataDir: dir);
        Until(() => Active("LG_Btn_PlayGame") != null);
        Click("LG_Btn_PlayGame");
        // Waits only until the login has stored a positive player id; the reboot abandons the rest
        // of the first start's flow.
        Until(() => PlayerPrefs.GetInt("playerId") > 0);
        Boot(device, dataDir: dir);
        // A returning start opens the announcements, and every later click in these tests assumes
        // that window is already closed.
        CloseAnnouncements();
        Wait(0.5f);
        return dir;
    }

    static void CloseAnnouncements()
    {
        Until(() => Active("AnnouncementUI") != null);
        Click("AnnouncementUI/LG_Btn_OkBtn");
    }

    /// <summary>
    /// Looks the player up by the device id that the most recent Boot installed, so it follows
    /// whichever device the test booted last.
    /// </summary>
    static GameServer.Player Player()
    {
        return Server.Game.FindPlayer(EngineHost.DeviceId);
    }

    [Fact]
    public void AnnouncementsOpenAfterTheFetchAndFromTheirButton()
    {
        Boot();
        Until(() => Active("AnnouncementUI") != null);
        // Collects every active title label in scene order, so the asserted array also checks the
        // order in which the fetched announcements are laid out.
        string[] titles = EngineHost.SceneObjects.Where(go => go.activeInHierarchy && go.name == "LG_Lbl_Title").Select(go => go.GetComponent<UILabel>().text).ToArray();
        Assert.Equal(new[] { "Welcome", "Daily sign-in", "Collect event" }, titles);
        Assert.Equal("Collect items in your runs and exchange them for rewards in the activity.", Label("LG_Lbl_Content"));
        // The contact label fills in after the list, so the test waits for text 100048 followed by
        // 123456789.
        Until(() => Label("LG_Lbl_QQLabel") == Text(100048) + "123456789");

        Click("AnnouncementUI/LG_Btn_OkBtn");
        Assert.Null(Active("AnnouncementUI"));
        // Reopening from the button must rebuild the same three entries rather than add more.
        Click("LG_Btn_Announ");
        Assert.NotNull(Active("AnnouncementUI"));
        Assert.Equal(3, EngineHost.SceneObjects.Count(go => go.activeInHierarchy && go.name == "LG_Lbl_Title"));
    }

    [Fact]
    public void AGoodActivationCodeRewardsOnceAndClosesTheScreen()
    {
        LoggedInOnce(Guid.NewGuid().ToString("N"));
        // Silver is read from the server record before the code is sent, so the +1000 check
        // measures only this exchange.
        int silver = Player().Silver;
        Click("LG_Btn_Exchange");
        Assert.Equal(Text(100037), Label("LG_Lbl_InfoLabel"));
        Active("LG_Go_InputActivationCode").GetComponent<UIInput>().value = "WELCOME2T1Y";
        Click("InputActivationCode/LG_Btn_OkBtn");
        Until(() => Prompt(100038));
        // A successful exchange closes the code screen on its own, before the prompt is dismissed.
        Assert.Null(Active("InputActivationCode"));
        Assert.Equal(silver + 1000, Player().Silver);

        Click("CommonPromptUI/LG_Btn_OkBtn");
        // The input is not typed into again, so the second OK resends the same code; the server
        // refuses it with its own message and the screen stays open.
        Click("LG_Btn_Exchange");
        Click("InputActivationCode/LG_Btn_OkBtn");
        Until(() => Active("LG_Lbl_PromptInfo") != null && Label("LG_Lbl_PromptInfo") == "This code has already been used.");
        Assert.NotNull(Active("InputActivationCode"));
    }

    [Fact]
    public void ActivationCodeChecksTheIdTheInputAndTheServer()
    {
        // With no login in this start there is no player id, and the exchange stops at prompt
        // 100049 as soon as OK is tapped, without waiting on the server.
        Boot();
        CloseAnnouncements();
        Click("LG_Btn_Exchange");
        Active("LG_Go_InputActivationCode").GetComponent<UIInput>().value = "WELCOME2T1Y";
        Click("InputActivationCode/LG_Btn_OkBtn");
        Assert.True(Prompt(100049));

        LoggedInOnce(Guid.NewGuid().ToString("N"));
        Click("LG_Btn_Exchange");
        Click("InputActivationCode/LG_Btn_OkBtn");
        // An empty input is caught on the client with prompt 100037, the same text the screen's
        // info label shows when it opens.
        Assert.True(Prompt(100037));
        Click("CommonPromptUI/LG_Btn_OkBtn");
        // The server's refusal text for an unknown code is shown as it is in the prompt label.
        Active("LG_Go_InputActivationCode").GetComponent<UIInput>().value = "NOSUCHCODE";
        Click("InputActivationCode/LG_Btn_OkBtn");
        Until(() => Active("LG_Lbl_PromptInfo") != null && Label("LG_Lbl_PromptInfo") == "Unknown activation code.");
    }

    [Fact]
    public void LuckyDrawOpensTheChestPagesThePuzzlesAndShares()
    {
        LoggedInOnce(Guid.NewGuid().ToString("N"));
        Click("LG_Btn_Luckydraw");
        // Opening the draw screen first shows prompt 200050 with the day's count; a new player
        // starts at 4/4.
        Until(() => Prompt(200050));
        Assert.Equal("4/4", Label("LG_Lbl_OpenCount"));
        Click("CommonPromptUI/LG_Btn_OkBtn");

        Click("LG_Btn_OpenBtn");
        Until(() => Label("LG_Lbl_OpenCount") == "3/4");
        // One open spends one draw and gives the player exactly one chip summed over all pages on
        // the server.
        Assert.Equal(1, Player().Chips.Sum(c => c.Count));
        Wait(0.6f);
        // The chip sprite appears partway through the chest animation; the longer wait that
        // follows lets the animation finish before the pages are read.
        Assert.NotNull(Active("LG_Spr_GetDebris"));
        Wait(1.5f);
        LuckyDrawManage draw = Active("LuckyDrawUI").GetComponent<LuckyDrawManage>();
        // The page index found on the client is used to index the server's Chips, so the assertion
        // checks that both sides agree on the page and the chip id.
        int page = draw.m_list_puzzles.FindIndex(p => p.m_list_Debris.Count == 1);
        int chip = Player().Chips[page][0];
        Assert.Equal(chip, draw.m_list_puzzles[page].m_list_Debris[0]);

        Wait(1f);
        Click("LG_Btn_PuzzleBtn");
        Until(() => Active("LG_Btn_LuckyDrawBtn") != null);
        Assert.NotNull(Active("LG_Go_PuzzleOne" + page + "/LG_Spr_PuzzleDebris" + chip));
        Wait(0.5f);
        // The list moves left by 960 per page, so page 2 sits at x = -1920; the last argument is
        // the number of decimal places compared.
        Assert.Equal(-960f * page, Active("LG_Go_PuzzleList").transform.localPosition.x, 1);
        // Swipes to a neighbouring page: a left drag (-30) moves forward from pages below 5, and a
        // right drag moves back from page 5. For example, page 2 goes to page 3 at x = -2880.
        int next = page < 5 ? page + 1 : page - 1;
        UICamera.Drag(Active("LG_Go_PuzzleOne" + page), new Vector2(page < 5 ? -30 : 30, 0));
        Wait(0.5f);
        Assert.Equal(-960f * next, Active("LG_Go_PuzzleList").transform.localPosition.x, 1);
        UICamera.Click(Active("LG_Go_PuzzleOne" + next));     // a plain tap after the swipe pages nothing
        Wait(0.5f);
        Assert.Equal(-960f * next, Active("LG_Go_PuzzleList").transform.localPosition.x, 1);

        // Sharing writes a screenshot under the data path and shows prompt 100017; the server's
        // share flag is awaited separately because it may be set after the prompt.
        Click("LG_Btn_ShareBtn");
        Until(() => Prompt(100017));
        Assert.True(File.Exists(Application.persistentDataPath + "!/assets/Screenshot.png"));
        Until(() => Player().ShareClaimed);
    }

    [Fact]
    public void ASecondOpenDuringTheChestAnimationSpendsNoDraw()
    {
        LoggedInOnce(Guid.NewGuid().ToString("N"));
        Click("LG_Btn_Luckydraw");
        Until(() => Prompt(200050));
        Click("CommonPromptUI/LG_Btn_OkBtn");
        Click("LG_Btn_OpenBtn");
        Until(() => Label("LG_Lbl_OpenCount") == "3/4");
        // A second tap while the first chest animation is still running; neither the count label
        // nor the server's used draws may move past one.
        Click("LG_Btn_OpenBtn");
        Wait(1f);
        Assert.Equal("3/4", Label("LG_Lbl_OpenCount"));
        Assert.Equal(1, Player().LotteryUsed);
    }

    [Fact]
    public void WithNoDrawsLeftTheDrawIsRefused()
    {
        LoggedInOnce(Guid.NewGuid().ToString("N"));
        // Both the date and the used count are set on the server record, so the screen opens at
        // 0/4 without spending draws through the UI.
        Player().LotteryDate = DateTime.Today;
        Player().LotteryUsed = GameServer.Game.LotteryDraws;
        Click("LG_Btn_Luckydraw");
        Until(() => Label("LG_Lbl_OpenCount") == "0/4");
        Click("LG_Btn_OpenBtn");
        Until(() => Prompt(100052));
        // A refused draw must not start the chip animation.
        Assert.Null(Active("LG_Spr_GetDebris"));
    }

    [Fact]
    public void LuckyDrawNeedsAPlayerIdAndTheServersLeave()
    {
        Boot();
        CloseAnnouncements();
        Click("LG_Btn_Luckydraw");
        // As with the activation code, a start with no login stops at prompt 100049 at once.
        Assert.True(Prompt(100049));

        // The lottery switch is shared by every later test, so it is turned back on in finally
        // even if an assertion fails.
        Server.Game.LotteryEnabled = false;
        try
        {
            LoggedInOnce(Guid.NewGuid().ToString("N"));
            Click("LG_Btn_Luckydraw");
            // With the draw disabled on the server, prompt 200013 is shown and the draw screen
            // never opens.
            Assert.True(Prompt(200013));
            Assert.Null(Active("LuckyDrawUI"));
        }
        finally
        {
            Server.Game.LotteryEnabled = true;
        }
    }

    [Fact]
    public void SettingsCloseOnATapAndActivityIsNotOpen()
    {
        Boot();
        CloseAnnouncements();
        Click("LG_Btn_Set");
        Assert.NotNull(Active("SettingUI"));
        // A tap on the settings window's root object closes it.
        Click("SettingUI");
        Assert.Null(Active("SettingUI"));
        Click("LG_Btn_Activity");
        // The activity button only answers with prompt 100010, the same prompt the main menu's pet
        // button gives.
        Assert.True(Prompt(100010));
    }

    [Fact]
    public void ANewerAssetBundleIsDecodedOnceAndKept()
    {
        // Whether the zip exists in this folder shows whether a start downloaded the bundle.
        string bundle = GameAssetManager.PathURL + GameAssetManager.FileName, zip = GameAssetManager.PathURL + "ResourceBundle.zip";
        string device = Guid.NewGuid().ToString("N"), dir = Directory.CreateTempSubdirectory("game").FullName;
        Boot(device, dataDir: dir);
        CloseAnnouncements();
        Click("LG_Btn_PlayGame");
        // The first login with no saved version downloads version 1, writes the decoded bundle and
        // records the version in PlayerPrefs; the bundle bytes must match the server's file
        // exactly.
        Until(() => PlayerPrefs.GetInt("AssetBundleVersion") == 1);
        Assert.Equal(GameServer.AssetBundleFile.Content, File.ReadAllBytes(bundle));
        Assert.NotNull(GameAssetManager.GetResourceBundle());

        // The zip is deleted so that a second start at the same version can be shown not to fetch
        // it again.
        File.Delete(zip);
        Boot(device, dataDir: dir);
        CloseAnnouncements();
        Click("LG_Btn_PlayGame");
        Until(() => CommonData.m_haveLogin);
        // The extra second after login gives any download time to appear; none may appear.
        Wait(1f);
        Assert.False(File.Exists(zip));

        // Raising the server's version makes the saved 1 stale, so the next start must download
        // again; the version is reset in finally for the other tests.
        Server.AssetBundleVer = 2;
        try
        {
            Boot(device, dataDir: dir);
            CloseAnnouncements();
            Click("LG_Btn_PlayGame");
            Until(() => PlayerPrefs.GetInt("AssetBundleVersion") == 2);
            Assert.True(File.Exists(zip));
        }
        finally
        {
            Server.AssetBundleVer = 1;
        }
    }

    [Fact]
    public void TheLzmaDecoderReadsTheServersBundleFile()
    {
        byte[] file = Server.AssetBundleLzma;
        MemoryStream input = new MemoryStream(file), output = new MemoryStream();
        SevenZip.Compression.LZMA.Decoder decoder = new SevenZip.Compression.LZMA.Decoder();
        // The file starts with five bytes of coder properties, followed by an eight-byte
        // uncompressed length that BitConverter reads at offset 5, and the compressed data begins
        // at offset 13.
        decoder.SetDecoderProperties(file.Take(5).ToArray());
        input.Position = 13;
        decoder.Code(input, output, input.Length, BitConverter.ToInt64(file, 5), null);
        Assert.Equal(GameServer.AssetBundleFile.Content, output.ToArray());
    }

    [Fact]
    public void ANewerClientVersionDownloadsWithABarAndHandsOverTheInstall()
    {
        // This variable makes the server report client version 1.0.2, newer than the game's own;
        // it is cleared in finally so that later boots see no update.
        Environment.SetEnvironmentVariable("GAME_SERVER_VERSION", "1.0.2");
        try
        {
            Boot();
            Until(() => Prompt(200001));
            Assert.NotNull(Active("LG_Go_LoginBar"));
            // Prompt 200001 starts the download, with the login bar showing progress; prompt
            // 200005 comes once the package file has been written under the data path.
            Until(() => Prompt(200005));
            Assert.True(File.Exists(Application.persistentDataPath + "!/assets/LTYY.apk"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_VERSION", null);
        }
    }
}
