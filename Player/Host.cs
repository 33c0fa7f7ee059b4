// The host's part, which Unity plays for the game: an Android player with a 960 x 640 screen and a
// save folder, the objects the game's scene holds, the frame loop, and the commands read from
// standard input, one a line:
//   frames N            run N frames (1/60 s each)
//   click PATH          an NGUI click on the object at PATH, such as UIStart/StartBt1; name[i]
//                       in a path picks the i-th active object of that name (from 0)
//   press PATH          an NGUI press on it; release PATH lets it go
//   touch N X Y         finger N goes down, or moves, at screen point X Y; lift N lifts it
//                       a fight takes fingers only while its background is pressed, so
//                       press UIFight/Background once in each fight (release it when done)
//   key NAME            the key is down for one frame (Escape, Z, W, S)
//   type TEXT           a line into the debug console, while it is open
//   dump [PATH]         the active objects under PATH, with their labels' text and sprites' names
//   quit
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>Sets the device up and creates the scene's objects, as the game's scene holds them.</summary>
    public static void Start(string saveFolder)
    {
        EngineLoop.Reset();
        CUniverse.DeInit();
        DebugConsole.IsOpen = false;
        tk2dAnimatedSprite.g_paused = false;
        Application.platform = RuntimePlatform.Android;
        Application.isQuitting = false;
        Screen.width = 960;
        Screen.height = 640;
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = Path.GetFullPath(saveFolder);

        GameObject app = new GameObject("GameApp");
        GameObject cameraRoot = new GameObject("tk2dCameraRoot");
        cameraRoot.transform.parent = app.transform;
        GameObject tk2d = new GameObject("tk2dCamera");
        tk2d.transform.parent = cameraRoot.transform;
        tk2d.AddComponent<Camera>();
        tk2d.AddComponent<tk2dCamera>();
        foreach (string name in new[] { "Scene", "Sfx", "Bullet", "Mob", "DynamicTextRoot" })
            new GameObject(name).transform.parent = app.transform;
        new GameObject("NGUICamera").AddComponent<Camera>();
        new GameObject("FPS").AddComponent<GUIText>();
        app.AddComponent<LanguageHandle>();
        app.AddComponent<CGameApp>();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.isQuitting; i++)
            EngineLoop.Step();
    }

    /// <summary>Runs one command; false once the game or the command has quit.</summary>
    public static bool Run(string line)
    {
        try
        {
            return RunCommand(line);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return !Application.isQuitting;
        }
    }

    static bool RunCommand(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return !Application.isQuitting;
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "click":
            case "press":
            case "release":
                GameObject go = Find(arg);
                BoxCollider box = go != null ? go.GetComponent<BoxCollider>() : null;
                if (box == null || !box.enabled)
                {
                    Console.WriteLine("cannot " + words[0] + " " + arg);
                    break;
                }
                if (words[0] != "release") go.SendMessage("OnPress", true);
                if (words[0] != "press") go.SendMessage("OnPress", false);
                if (words[0] == "click") go.SendMessage("OnClick");
                break;
            case "touch":
                string[] t = arg.Split(' ');
                Input.SetTouch(int.Parse(t[0]), new Vector2(float.Parse(t[1], CultureInfo.InvariantCulture), float.Parse(t[2], CultureInfo.InvariantCulture)));
                break;
            case "lift":
                Input.ReleaseTouch(int.Parse(arg));
                break;
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
                Input.SetKey(key, true);
                Frames(1);
                Input.SetKey(key, false);
                Frames(1);
                break;
            case "type":
                if (DebugConsole.IsOpen) Console.WriteLine("> " + DebugConsole.Execute(arg));
                else Console.WriteLine("the console is closed");
                break;
            case "dump":
                StringBuilder text = new StringBuilder();
                foreach (GameObject root in arg.Length == 0 ? EngineLoop.Roots : new[] { Find(arg) })
                    Dump(root, 0, text);
                Console.Write(text);
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
        return !Application.isQuitting;
    }

    /// <summary>The active object at a path from a root object; a segment name[i] is the i-th of that name.</summary>
    public static GameObject Find(string path)
    {
        GameObject[] level = EngineLoop.Roots;
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            string name = part;
            int index = 0;
            int bracket = part.IndexOf('[');
            if (bracket > 0)
            {
                name = part.Substring(0, bracket);
                index = int.Parse(part.Substring(bracket + 1).TrimEnd(']'));
            }
            found = null;
            foreach (GameObject go in level)
            {
                if (go.name != name || !go.activeSelf) continue;
                if (index-- == 0)
                {
                    found = go;
                    break;
                }
            }
            if (found == null) return null;
            System.Collections.Generic.List<GameObject> children = new System.Collections.Generic.List<GameObject>();
            foreach (Transform child in found.transform) children.Add(child.gameObject);
            level = children.ToArray();
        }
        return found;
    }

    static void Dump(GameObject go, int depth, StringBuilder text)
    {
        if (go == null || !go.activeSelf) return;
        text.Append(' ', depth * 2).Append(go.name);
        UISprite sprite = go.GetComponent<UISprite>();
        if (sprite != null) text.Append(" [").Append(sprite.spriteName).Append(']');
        UILabel label = go.GetComponent<UILabel>();
        if (label != null) text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box != null && box.enabled && go.GetComponent<UIButtonMessage>() != null) text.Append(" (button)");
        text.AppendLine();
        foreach (Transform child in go.transform) Dump(child.gameObject, depth + 1, text);
    }

    static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "save");
        Frames(1);
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            if (!Run(line)) break;
        }
    }
}
