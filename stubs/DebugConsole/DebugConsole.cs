// Stand-in for the in-game debug console script (with this game's priority argument), its watch
// variables and the HUDFPS counter. Commands are registered with a priority and a handler; a line
// run while the console is open goes to the global command callback, then to its command's
// handler, whose answer is returned. Every log line is printed once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DebugConsole
{
    public delegate string DebugCommand(string[] args);
    public delegate bool GlobalCommand(string cmd, int priority, params string[] args);

    public enum MessageType
    {
        NORMAL,
        WARNING,
        ERROR,
    }

    static Dictionary<string, KeyValuePair<int, DebugCommand>> s_Commands = new Dictionary<string, KeyValuePair<int, DebugCommand>>();
    static Dictionary<string, object> s_Watches = new Dictionary<string, object>();
    static GlobalCommand s_Global;
    static List<string> s_Log = new List<string>();

    public static bool IsOpen { get; set; }

    public static void RegisterCommand(string name, int priority, DebugCommand callback)
    {
        s_Commands[name] = new KeyValuePair<int, DebugCommand>(priority, callback);
    }

    public static void RegisterGlobalCmd(GlobalCommand callback)
    {
        s_Global = callback;
    }

    internal static void RegisterWatchVar(string name, object watch)
    {
        s_Watches[name] = watch;
    }

    public static void UnRegisterWatchVar(string name)
    {
        s_Watches.Remove(name);
    }

    public static void Log(object message)
    {
        Log(message, MessageType.NORMAL);
    }

    public static void Log(object message, MessageType type)
    {
        string text = message == null ? "Null" : message.ToString();
        s_Log.Add(text);
        if (!UnityEngine.Debug.s_InLog)
            Console.WriteLine((type == MessageType.NORMAL ? "" : type + ": ") + text);
    }

    public static void LogWarning(object message)
    {
        Log(message, MessageType.WARNING);
    }

    public static void LogError(object message)
    {
        Log(message, MessageType.ERROR);
    }

    /// <summary>Runs a line typed into the open console and returns the answer.</summary>
    public static string Execute(string line)
    {
        if (!IsOpen) return null;
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        string[] args = new string[words.Length - 1];
        Array.Copy(words, 1, args, 0, args.Length);
        KeyValuePair<int, DebugCommand> command;
        bool known = s_Commands.TryGetValue(words[0], out command);
        string answer;
        if (s_Global != null && !s_Global(words[0], command.Key, args))
            answer = RunBuiltIn(words[0]);
        else if (known)
            answer = command.Value(args);
        else
            answer = "unknown command " + words[0];
        s_Log.Add("> " + line);
        return answer;
    }

    static string RunBuiltIn(string cmd)
    {
        if (cmd == "close")
        {
            IsOpen = false;
            return "console closed";
        }
        if (cmd == "clear")
        {
            s_Log.Clear();
            return "console cleared";
        }
        return string.Empty;
    }
}

public class WatchVarBase
{
    public string Name { get; private set; }

    public WatchVarBase(string name)
    {
        Name = name;
        DebugConsole.RegisterWatchVar(name, this);
    }
}

public class WatchVar<T> : WatchVarBase
{
    public T Value { get; set; }

    public WatchVar(string name) : base(name)
    {
    }
}

/// <summary>Shows the frames per second, measured over updateInterval seconds, in the GUIText.</summary>
public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;
    float m_Time;
    int m_Frames;

    void Update()
    {
        m_Time += Time.deltaTime;
        m_Frames++;
        if (m_Time < updateInterval) return;
        GUIText text = GetComponent<GUIText>();
        if (text != null) text.text = string.Format("{0:F2} FPS", m_Frames / m_Time);
        m_Time = 0;
        m_Frames = 0;
    }
}
