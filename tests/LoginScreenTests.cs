/*
 * Checks the login screen's start-up and connection handling and the prompt window's button rules.
 * It then checks framework pieces that every screen uses: child collection and binding, JSON
 * number types, and callbacks that run on the frame thread. Connection failures are produced by
 * stopping the shared server, making its host lookup fail, or holding its HTTP port with a
 * listener that never answers. Each of these tests restarts or restores the server in finally, so
 * later tests connect normally.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using static GameHarness;

public class LoginScreenTests
{
    [Fact]
    public void OpensOnTheLoginScreenAndConnects()
    {
        Boot();
        // Right after Boot the background music plays and the waiting view covers the screen; Play
        // appears only after the connection is made.
        Assert.Equal("background1", AudioController.instance.m_audioSource.clip.name);
        Assert.True(LoadWaitingView.instance.gameObject.activeSelf);
        Assert.Null(Active("LG_Btn_PlayGame"));

        Until(() => Active("LG_Btn_PlayGame") != null);
        Assert.False(LoadWaitingView.instance.gameObject.activeSelf);
        Assert.True(CommonData.m_haveConnectBefore);
        Until(() => Label("LG_Lbl_QQLabel") != "");
        // Program.Show lists each active label with its full scene path and its current text.
        Assert.Contains("label UI Root/Login/LG_Go_UI/LG_Lbl_QQLabel: " + Label("LG_Lbl_QQLabel"), Program.Show());
    }

    [Fact]
    public void WithoutTheServerThePromptOffersToTryAgain()
    {
        // With the server stopped, the start fails at prompt 200012; the server is started again
        // before OK so the retry succeeds.
        Server.Stop();
        try
        {
            Boot();
            Until(() => Prompt(200012));
            Assert.Null(Active("LG_Btn_PlayGame"));
        }
        finally
        {
            Server.Start();
        }
        Click("LG_Btn_OkBtn");
        Until(() => Active("LG_Btn_PlayGame") != null);
    }

    [Fact]
    public void AFailedHostLookupEndsInThePromptToTryAgain()
    {
        // A 500 reply to the host lookup fails the start the same way an absent server does.
        Server.HostCode = 500;
        try
        {
            Boot();
            Until(() => Prompt(200012));
        }
        finally
        {
            Server.HostCode = 200;
        }
        Click("LG_Btn_OkBtn");
        Until(() => Active("LG_Btn_PlayGame") != null);
    }

    [Fact]
    public void TryingAgainAfterTenSecondsDropsTheFetchStillWaiting()
    {
        Server.Stop();
        // The listener accepts the two requests made at start but never answers them, so they hang
        // until the client gives up and offers a retry.
        TcpListener slow = new TcpListener(IPAddress.Loopback, Server.HttpPort);
        slow.Start();
        TcpClient config, openLog;
        try
        {
            Boot();
            config = slow.AcceptTcpClient();
            openLog = slow.AcceptTcpClient();
            Until(() => Prompt(200012));
        }
        finally
        {
            slow.Stop();
            Server.Start();
        }
        Click("LG_Btn_OkBtn");
        Until(() => Active("LG_Btn_PlayGame") != null);
        Click("AnnouncementUI/LG_Btn_OkBtn");
        // Closing the stale connections after the successful retry must not deliver late replies:
        // the announcements stay closed and no second retry prompt appears.
        config.Close();
        openLog.Close();
        Wait(2);
        Assert.False(UIController.instance.m_go_AnnouncementUI.activeSelf);
        Assert.False(Prompt(200012));
    }

    [Fact]
    public void WithoutNetworkThePromptSaysSoAndPlayShows()
    {
        Boot(network: false);
        Wait(0.1f);
        // Without network, prompt 200009 appears within one tenth of a second and Play is still
        // offered.
        Assert.True(Prompt(200009));
        Assert.NotNull(Active("LG_Btn_PlayGame"));
    }

    [Fact]
    public void PromptOkRunsTheActionAndBackDropsIt()
    {
        Boot(network: false);
        int runs = 0;
        // With back and ok buttons, OK runs the action once and closes the prompt, while Back
        // closes it without running the action.
        CommonPromptUIManage.Show("first", CommonPromptBtnType.back, CommonPromptBtnType.ok, () => runs++);
        Click("LG_Btn_OkBtn");
        Assert.Equal(1, runs);
        Assert.False(CommonPromptUIManage.instance.gameObject.activeSelf);

        CommonPromptUIManage.Show("second", CommonPromptBtnType.back, CommonPromptBtnType.ok, () => runs++);
        Click("LG_Btn_BackBtn");
        Assert.Equal(1, runs);
        Assert.False(CommonPromptUIManage.instance.gameObject.activeSelf);
    }

    [Fact]
    public void APromptWithoutAnActionDropsTheOneItReplaces()
    {
        Boot(network: false);
        int runs = 0;
        // A prompt shown with no action replaces the pending one and discards its action, so
        // neither OK runs anything and runs stays 0.
        CommonPromptUIManage.Show("first", CommonPromptBtnType.ok, () => runs++);
        CommonPromptUIManage.Show("second", CommonPromptBtnType.ok);
        Click("LG_Btn_OkBtn");
        CommonPromptUIManage.Show("third", CommonPromptBtnType.ok, () => runs++);
        CommonPromptUIManage.Show("fourth", CommonPromptBtnType.back, CommonPromptBtnType.ok);
        Click("LG_Btn_OkBtn");
        Assert.Equal(0, runs);
    }
}

public class FrameworkRuleTests
{
    /// <summary>
    /// Exposes the collected children and records a reply together with the thread it arrived on.
    /// </summary>
    class Probe : LGSocketMonoBehaviour
    {
        public GameObject bound, missing;
        public int replyThread;
        public Dictionary<string, object> reply;

        protected override void LGAwake()
        {
            Bind(ref bound, "Deep");
            // A name with no match among the descendants leaves the field null.
            Bind(ref missing, "Nowhere");
        }

        public List<GameObject> List { get { return m_list; } }
    }

    [Fact]
    public void AwakeCollectsDescendantsInHierarchyOrderAndBindFindsByName()
    {
        Boot(network: false);
        GameObject root = new GameObject("Root");
        // The root starts inactive so that Awake runs on activation, after the whole tree,
        // including the inactive B, has been built.
        root.SetActive(false);
        GameObject a = new GameObject("A"), deep = new GameObject("Deep"), b = new GameObject("B");
        a.transform.parent = root.transform;
        deep.transform.parent = a.transform;
        b.transform.parent = root.transform;
        b.SetActive(false);
        Probe probe = root.AddComponent<Probe>();
        root.SetActive(true);

        // Descendants come in depth-first order (A, then A's child Deep, then B), and inactive
        // ones are included.
        Assert.Equal(new[] { a, deep, b }, probe.List);
        Assert.Same(deep, probe.bound);
        Assert.Null(probe.missing);
    }

    [Fact]
    public void JsonGivesTheNumbersDictionaryUnityReads()
    {
        Dictionary<string, object> data = Json.Deserialize("{\"n\":7,\"big\":3000000000,\"f\":1.5,\"s\":\"x\",\"l\":[1],\"d\":{\"b\":true}}") as Dictionary<string, object>;
        Assert.Equal(7, DictionaryUnity.GetSafeIntValue(data, "n"));
        // A number too large for int comes back as a boxed long; the DictionaryUnity getters read
        // the other values by type.
        Assert.Equal(3000000000L, data["big"]);
        Assert.Equal(1.5f, DictionaryUnity.GetSafeFloatValue(data, "f"));
        Assert.Equal("x", DictionaryUnity.GetSafeStringValue(data, "s"));
        Assert.Equal(1, DictionaryUnity.GetSafeListValue(data, "l")[0]);
        Assert.Equal(true, DictionaryUnity.GetSafeDictionaryValue(data, "d")["b"]);
    }

    [Fact]
    public void AServerReplyReachesItsCallbackOnTheMainThread()
    {
        Boot();
        Until(() => CommonData.m_haveConnectBefore);
        Probe probe = new GameObject("Probe").AddComponent<Probe>();
        Dictionary<string, object> body = new Dictionary<string, object>();
        body["dev_id"] = EngineHost.DeviceId;
        probe.SendMessage("connector.entryHandler.entry", body, msg => { probe.reply = msg; probe.replyThread = Thread.CurrentThread.ManagedThreadId; });
        Until(() => probe.reply != null);
        // The reply comes over the network, yet the callback must run during a frame on the test's
        // own thread.
        Assert.Equal(Thread.CurrentThread.ManagedThreadId, probe.replyThread);
        Assert.Equal(200, DictionaryUnity.GetSafeIntValue(probe.reply, "code"));
    }
}
