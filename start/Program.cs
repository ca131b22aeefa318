/*
 * Drives the game from the console. A background thread queues typed lines, while the main thread
 * loads UIScene and then alternates between taking at most one command and stepping the engine in
 * fixed 1/30 s frames paced by a stopwatch. Commands find objects through FindActive and read the
 * scene through Show. Touch puts a run item onto the player. End of input or quit stops the loop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: opens UIScene, runs frames in real time and carries out typed commands, one a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Also sets the command wait in the loop: (int)(FrameTime * 1000) is 33 ms.
    /// </summary>
    const float FrameTime = 1f / 30f;

    static BlockingCollection<string> s_commands = new BlockingCollection<string>();
    static Stopwatch s_clock = Stopwatch.StartNew();
    static double s_lastFrame;

    public static void Main(string[] args)
    {
        Thread reader = new Thread(ReadInput);
        // A background thread does not keep the process alive while ReadLine blocks.
        reader.IsBackground = true;
        reader.Start();

        Scenes.Register();
        Application.LoadLevel("UIScene");

        while (true)
        {
            string line;
            // When no line arrives within 33 ms the loop still runs the due frames, so the game
            // keeps moving without input.
            if (s_commands.TryTake(out line, (int)(FrameTime * 1000)))
            {
                if (line == null)
                    break;
                if (!Execute(line.Trim()))
                    break;
            }
            RunFrames();
        }
    }

    static void ReadInput()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
            s_commands.Add(line);
        s_commands.Add(null);
    }

    // the frames due since the last one, in real time
    static void RunFrames()
    {
        double now = s_clock.Elapsed.TotalSeconds;
        // Frames catch up in fixed steps: 0.11 s after s_lastFrame 0 gives three steps, leaving it
        // at 0.1 and carrying 0.01 s on.
        while (now - s_lastFrame >= FrameTime)
        {
            EngineHost.Step(FrameTime);
            s_lastFrame += FrameTime;
        }
    }

    public static bool Execute(string line)
    {
        // Runs of spaces count as one separator.
        string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return true;
        GameObject go;
        switch (parts[0])
        {
            case "quit":
                return false;
            case "wait":
                // Frames keep running in real time during the wait, but queued commands are not
                // taken until it ends.
                double until = s_clock.Elapsed.TotalSeconds + double.Parse(parts[1], CultureInfo.InvariantCulture);
                while (s_clock.Elapsed.TotalSeconds < until)
                {
                    RunFrames();
                    Thread.Sleep(5);
                }
                break;
            case "net":
                EngineHost.NetworkReachable = parts[1] == "on";
                break;
            case "show":
                foreach (string shown in Show())
                    Console.WriteLine(shown);
                break;
            case "click":
                if ((go = FindActive(parts[1])) != null && !UICamera.Click(go))
                    Console.WriteLine(parts[1] + " takes no tap (collider off)");
                break;
            case "type":
                if ((go = FindActive(parts[1])) != null)
                    go.GetComponent<UIInput>().value = line.Substring(line.IndexOf(parts[1]) + parts[1].Length).Trim();
                break;
            case "drag":
                if ((go = FindActive(parts[1])) != null && !UICamera.Drag(go, new Vector2(float.Parse(parts[2], CultureInfo.InvariantCulture), float.Parse(parts[3], CultureInfo.InvariantCulture))))
                    Console.WriteLine(parts[1] + " takes no tap (collider off)");
                break;
            case "touch":
                Touch(parts[1]);
                break;
            default:
                Console.WriteLine("unknown command " + parts[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// In a run, an item of that ItemType meets the player: it is made a little ahead (inside the
    /// player's ranges, as an item on the road comes into them), and a frame later moved onto the
    /// player, so the trigger box test delivers OnTriggerEnter.
    /// </summary>
    public static void Touch(string itemType)
    {
        ItemType type;
        // Outside a run both instances are null. Enum.TryParse is case-sensitive here and also
        // accepts a number string.
        if (PlayerController.instance == null || ItemCreateController.instance == null || !Enum.TryParse(itemType, out type))
        {
            Console.WriteLine("no item " + itemType + " in a run");
            return;
        }
        Transform player = PlayerController.instance.transform;
        CreateItemData data = new CreateItemData();
        data.m_ItemType = type;
        data.m_position = player.position + new Vector3(0, 0, 3);
        data.m_rotation = Quaternion.identity;
        ItemCreateController.instance.AddItem(data);
        // The new item is found by its exact position among active scene objects; if none is
        // there, nothing more happens.
        ItemSingleScript item = EngineHost.SceneObjects.Select(go => go.GetComponent<ItemSingleScript>()).LastOrDefault(i => i != null && i.gameObject.activeInHierarchy && i.transform.position == data.m_position);
        if (item == null)
            return;
        // This step is outside RunFrames and does not move s_lastFrame.
        EngineHost.Step(FrameTime);
        item.transform.position = player.position;
    }

    /// <summary>The active object NAME or PATH/NAME; the newest when several match, or with NAME#N the Nth match in the order `show` prints.</summary>
    public static GameObject FindActive(string name)
    {
        int hash = name.LastIndexOf('#'), n = 0;
        // Only a # after the first character followed by an integer splits the name. Label#2 gives
        // path Label and n 2, while #2 or Label#x stay whole with n 0.
        string path = hash > 0 && int.TryParse(name.Substring(hash + 1), out n) ? name.Substring(0, hash) : name;
        // A path matches only at a / boundary, so MainUI/Start matches UI Root/MainUI/Start but
        // not UI Root/XMainUI/Start.
        List<GameObject> matches = EngineHost.SceneObjects.Where(go => go.activeInHierarchy && (go.name == path || ("/" + Path(go)).EndsWith("/" + path))).ToList();
        // An n of 0 or below takes the last match; an n past the count gives null.
        GameObject found = n > 0 ? matches.ElementAtOrDefault(n - 1) : matches.LastOrDefault();
        if (found == null)
            Console.WriteLine("no active object " + name);
        return found;
    }

    /// <summary>Every active label and sprite, with its path.</summary>
    public static List<string> Show()
    {
        List<string> lines = new List<string>();
        // Same order as FindActive. An object with both a label and a sprite prints two lines, so
        // NAME#N counts objects, not lines.
        foreach (GameObject go in EngineHost.SceneObjects.Where(o => o.activeInHierarchy))
        {
            UILabel label = go.GetComponent<UILabel>();
            if (label != null)
                lines.Add("label " + Path(go) + ": " + label.text);
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null)
                lines.Add("sprite " + Path(go) + ": " + sprite.spriteName);
        }
        return lines;
    }

    static string Path(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            path = t.name + "/" + path;
        return path;
    }
}
