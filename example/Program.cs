// The start: does the Unity player's part. It loads the first scene, "Login", whose objects (like
// those of every level) are described in the files of Assets/Resources/Levels/<level>/, steps frames,
// and takes the host's input as typed lines:
//   type <object> <text>   the text of the UIInput on that object (the value of a UIPopupList)
//   click <object>         an NGUI click on that object
//   key <KeyCode> [seconds] presses and releases a key (holding it for the seconds given)
//   wait <seconds>         lets the game run
//   show                   prints the labels on screen and the popup lists (value and items)
//   resume                 the app comes back to the front: the activity tells the controller
//                          manager (UnitySendMessage to GameController, no controller connected)
//   quit                   destroys the objects (their OnDestroy runs), as the player does
// Each level that loads is printed as "level <name>".
// <object> is the name of an active object, or the end of its path ("LoginPanel/OK").
// Optional arguments: the folder to use as StreamingAssets (the settings live there), and the
// folder for the player's own files (PlayerPrefs, downloads), and the level to start in instead of
// "Login" (DressTool: the dress tools, which need no game server).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    const float FrameTime = 1f / 30f;

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        if (args.Length > 0)
        {
            Application.streamingAssetsPath = args[0];
        }
        if (args.Length > 1)
        {
            Application.persistentDataPath = args[1];
        }
        Application.populateLevel += CreateLevelObjects;
        // The build settings' levels whose number a script holds (TOFB.LevelIndex); others are numbered as they load.
        Application.levelNames.AddRange(new[] { "LoadScene_01", "CJ_SiMingPaiGC_001", "CJ_SiMingPaiGC_002" });
        Application.LoadLevel(args.Length > 2 ? args[2] : "Login");

        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.Add("quit");
        });
        reader.IsBackground = true;
        reader.Start();

        float waiting = 0;
        KeyCode held = KeyCode.None;
        double heldUntil = 0;
        while (!Application.quitRequested)
        {
            string line;
            if (held != KeyCode.None && Clock.Elapsed.TotalMilliseconds >= heldUntil)
            {
                Input.SetKey(held, false);
                held = KeyCode.None;
                waiting = 0;
                // The release is seen in a frame of its own before the next line presses a key.
                Frame();
            }
            if (waiting <= 0 && held == KeyCode.None && lines.TryTake(out line))
            {
                Console.WriteLine("> " + line);
                string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                string command = words.Length > 0 ? words[0] : "";
                try
                {
                    switch (command)
                    {
                        case "type":
                            GameObject field = Find(words[1]);
                            string text = words.Length > 2 ? words[2] : "";
                            if (field.GetComponent<UIPopupList>() != null)
                            {
                                field.GetComponent<UIPopupList>().value = text;
                                break;
                            }
                            field.GetComponent<UIInput>().value = text;
                            break;
                        case "click":
                            UICamera.Notify(Find(words[1]), "OnClick", null);
                            break;
                        case "key":
                            KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                            Input.SetKey(key, true);
                            Frame();
                            if (words.Length > 2)
                            {
                                held = key;
                                waiting = float.Parse(words[2], CultureInfo.InvariantCulture);
                                heldUntil = Clock.Elapsed.TotalMilliseconds + waiting * 1000;
                                break;
                            }
                            Input.SetKey(key, false);
                            break;
                        case "wait":
                            waiting = float.Parse(words[1], CultureInfo.InvariantCulture);
                            break;
                        case "show":
                            Show();
                            break;
                        case "resume":
                            GameObject.Find("GameController").SendMessage("onResume_IsVelneLor", "false");
                            break;
                        case "quit":
                            Application.Quit();
                            break;
                        case "":
                            break;
                        default:
                            Console.WriteLine("unknown command: " + command);
                            break;
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("cannot " + line + ": " + e.Message);
                }
            }
            Frame();
            waiting -= FrameTime;
        }
        // Quitting the player destroys the objects (their OnDestroy runs) and ends its threads (the
        // game's network threads are not background ones).
        PlayerLoop.Reset();
        Environment.Exit(0);
        return 0;
    }

    static readonly Stopwatch Clock = Stopwatch.StartNew();
    static double frameDue;

    static void Frame()
    {
        PlayerLoop.Step(FrameTime);
        // Frames keep the clock's pace, one every 1/30 s (a long frame is caught up on for at most
        // 0.1 s), as in the player, so game time and the clock go together.
        frameDue = Math.Max(frameDue + 1000.0 / 30, Clock.Elapsed.TotalMilliseconds - 100);
        Thread.Sleep(Math.Max((int)Math.Round(frameDue - Clock.Elapsed.TotalMilliseconds), 1));
    }

    static void CreateLevelObjects(string levelName)
    {
        Console.WriteLine("level " + levelName);
        foreach (Object template in Resources.LoadAll("Levels/" + levelName, typeof(GameObject)))
        {
            // The root of each file holds root objects of the level.
            GameObject level = (GameObject)Object.Instantiate(template);
            while (level.transform.childCount > 0)
            {
                level.transform.GetChild(0).parent = null;
            }
            Object.DestroyImmediate(level);
        }
    }

    static GameObject Find(string name)
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
        {
            if (t.name == name || Path(t).EndsWith("/" + name))
            {
                return t.gameObject;
            }
        }
        throw new ArgumentException("no active object " + name);
    }

    static string Path(Transform t)
    {
        return t.parent == null ? "/" + t.name : Path(t.parent) + "/" + t.name;
    }

    static void Show()
    {
        foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
        {
            if (label.enabled && !string.IsNullOrEmpty(label.text))
            {
                Console.WriteLine("[" + Path(label.transform) + "] " + label.text);
            }
        }
        foreach (UIPopupList list in Object.FindObjectsOfType<UIPopupList>())
        {
            if (list.enabled)
            {
                Console.WriteLine("[" + Path(list.transform) + "] " + list.value + " (" + string.Join(", ", list.items) + ")");
            }
        }
        foreach (string text in GUI.labels)
        {
            Console.WriteLine("[GUI] " + text);
        }
    }
}
