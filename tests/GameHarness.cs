using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the start does, against one server stand-in for the whole run, and drives frames.
/// </summary>
public static class GameHarness
{
    public static readonly GameServer.Server Server;
    static readonly Dictionary<FieldInfo, object> s_statics = new Dictionary<FieldInfo, object>();

    static GameHarness()
    {
        Server = new GameServer.Server(0, 0);
        Server.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + Server.HttpPort);
        Scenes.Register();
        // the game's static state as a fresh process has it
        foreach (Type type in typeof(UIController).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly)
                    s_statics[field] = field.GetValue(null);
    }

    /// <summary>A fresh start of the game: new process state, the given device and data folder.</summary>
    public static void Boot(string device = null, bool network = true, string dataDir = null)
    {
        EngineHost.Reset();
        Server.Game.Refused.Clear();
        foreach (KeyValuePair<FieldInfo, object> kv in s_statics)
            kv.Key.SetValue(null, kv.Value is IList ? Activator.CreateInstance(kv.Value.GetType()) : kv.Value);
        EngineHost.DeviceId = device ?? Guid.NewGuid().ToString("N");
        EngineHost.DataPath = dataDir ?? Directory.CreateTempSubdirectory("game").FullName;
        EngineHost.NetworkReachable = network;
        Application.LoadLevel("UIScene");
    }

    /// <summary>Runs frames (with real time for the network) until the condition holds.</summary>
    public static void Until(Func<bool> condition, float seconds = 10)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "timed out");
            Frame();
        }
    }

    /// <summary>From the login screen to the main menu: Play, then each OK that comes (role choice, sign-in).</summary>
    public static void PlayToMainMenu()
    {
        Until(() => Active("LG_Btn_PlayGame") != null);
        Click("LG_Btn_PlayGame");
        for (int i = 0; i < 8 && (Active("MainUI/LG_Btn_PlayGame") == null || Active("LG_Btn_OkBtn") != null); i++)
        {
            Wait(1);
            if (Active("LG_Btn_OkBtn") != null)
                Click("LG_Btn_OkBtn");
        }
        Until(() => Active("MainUI/LG_Btn_PlayGame") != null && !LoadWaitingView.instance.gameObject.activeSelf);
    }

    /// <summary>From the login screen of a new player to the main menu, choosing the card at the right (role type 6).</summary>
    public static void PickRightCardToMainMenu()
    {
        Click("LG_Btn_PlayGame");
        Until(() => UIController.instance.m_go_ChangRoleUI.activeSelf);
        Click("LG_Go_Role3");
        Click("ChangRoleUI/LG_Btn_OkBtn");
        Until(() => UIController.instance.m_go_SignInUI.activeSelf && Prompt(100011));
        Click("CommonPromptUI/LG_Btn_OkBtn");
        Click("SignInUI/LG_Btn_OkBtn");
        Until(() => UIController.instance.m_go_MainUI.activeSelf && Label("LG_Lbl_ReloName") != "");
    }

    /// <summary>Runs frames for that much game time.</summary>
    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 30)
            Frame();
    }

    static void Frame()
    {
        EngineHost.Step(1f / 30);
        Thread.Sleep(2);
    }

    /// <summary>The active object NAME or PATH/NAME, as the start's commands find it.</summary>
    public static GameObject Active(string name)
    {
        return Program.FindActive(name);
    }

    public static void Click(string name)
    {
        Wait(0.1f);
        GameObject go = Active(name);
        Assert.True(go != null, "no active " + name);
        UICamera.Click(go);
        Wait(0.1f);
    }

    public static string Label(string name)
    {
        return Active(name).GetComponent<UILabel>().text;
    }

    public static string Text(int id)
    {
        return LanguageManager.GetInstance().Get(id);
    }

    /// <summary>The prompt is open with the text of that id.</summary>
    public static bool Prompt(int id)
    {
        return CommonPromptUIManage.instance != null && CommonPromptUIManage.instance.gameObject.activeSelf
            && Label("CommonPromptUI/LG_Lbl_PromptInfo") == Text(id);
    }
}
