using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game through the Player's scene set-up with a new save folder, and collects what it
/// prints.
/// </summary>
public abstract class PlayerFixture : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-player-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter m_Console = Console.Out;
    StringWriter m_Output = new StringWriter();

    protected PlayerFixture()
    {
        Console.SetOut(m_Output);
    }

    public void Dispose()
    {
        Console.SetOut(m_Console);
        if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
    }

    /// <summary>
    /// The game's process-wide state as a new process has it: the billing service and analytics
    /// are made anew, and the purchase events hold no handler of an earlier game.
    /// </summary>
    protected static void NewProcessState()
    {
        System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
        CIAPBase billing = (CIAPBase)typeof(CIAP).GetField("m_Inst", flags).GetValue(null);
        if (billing != null) billing.Destroy();
        typeof(CIAP).GetField("m_Inst", flags).SetValue(null, null);
        typeof(CAndroidIAP).GetField("m_OnBuySucceed", flags).SetValue(null, null);
        typeof(CAndroidIAP).GetField("m_OnBuyCanceled", flags).SetValue(null, null);
        typeof(CFlurry).GetField("m_Flurry", flags).SetValue(null, null);
    }

    protected void StartGame()
    {
        m_Output.GetStringBuilder().Clear();
        NewProcessState();
        Host.Start(SaveFolder);
        Host.Frames(1);
    }

    /// <summary>Starts the game and goes through the logo and the opening to the start menu.</summary>
    protected void StartToMenu()
    {
        StartGame();
        Run("frames 190", "click UIOpening/Click", "frames 40");
    }

    /// <summary>Writes a save file with the game's own code before the game starts.</summary>
    protected void WriteSave(System.Action<CGameInfo> fill)
    {
        Directory.CreateDirectory(SaveFolder);
        UnityEngine.Application.persistentDataPath = SaveFolder;
        CGameInfo info = new CGameInfo();
        info.Weapons.Add(1);
        info.DefaultWeapon = 1;
        fill(info);
        info.Save();
    }

    protected CGameInfo ReadSave()
    {
        CGameInfo info = new CGameInfo();
        info.Init();
        return info;
    }

    /// <summary>Runs Player commands and returns what was printed meanwhile.</summary>
    protected string Run(params string[] lines)
    {
        int start = m_Output.GetStringBuilder().Length;
        foreach (string line in lines) Host.Run(line);
        return m_Output.ToString().Substring(start);
    }

    /// <summary>All that was printed since the game last started.</summary>
    protected string Output { get { return m_Output.ToString(); } }

    protected void StartFight()
    {
        StartToMenu();
        Run("click UIStart/StartBt1", "frames 300", "click UITutorial/SkipBt", "frames 2", "press UIFight/Background");
    }

    protected static List<Transform> Mobs()
    {
        List<Transform> mobs = new List<Transform>();
        foreach (Transform t in GameObject.Find("GameApp/Mob").transform)
            if (t.gameObject.activeSelf) mobs.Add(t);
        return mobs;
    }

    protected static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>Aims finger 1 at the monster nearest to the player, frame by frame, until done says so.</summary>
    protected void Shoot(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Transform target = null;
            foreach (Transform mob in Mobs())
                if (mob.position.x < 940 && (target == null || mob.position.x < target.position.x)) target = mob;
            if (target != null) Input.SetTouch(1, new Vector2(Math.Max(260, target.position.x + 30), target.position.y + 30));
            else Input.ReleaseTouch(1);
            Host.Frames(1);
        }
        Input.ReleaseTouch(1);
        Host.Frames(1);
    }

    protected static void RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !done(); i++) Host.Frames(1);
    }


    /// <summary>Continues a saved run at levelCount with score, and plays until the clear screen.</summary>
    protected void ClearAt(int levelCount, int score, Action<CGameInfo> fill)
    {
        WriteSave(info => { info.ContinueLevel = 2; info.ContinueLevelCount = levelCount; info.ContinueScore = score; fill(info); });
        StartToMenu();
        Run("click UIStart/ContinueBt", "frames 300", "click UITutorial/SkipBt", "frames 2");
        RunUntil(() => GameObject.Find("UIClear") != null, 60 * 200);
    }

    /// <summary>Runs the clear screen's sequence until a stage shows, answering the new weapon and save dialogs on the way.</summary>
    protected void ProceedTo(string stage)
    {
        for (int i = 0; i < 60 * 20 && GameObject.Find(stage) == null; i++)
        {
            if (stage != "UINewWeapon" && GameObject.Find("UINewWeapon") != null) Run("click UINewWeapon/OK");
            if (stage != "UISaveDialog" && GameObject.Find("UISaveDialog") != null) Run("click UISaveDialog/Cancel1");
            Host.Frames(1);
        }
        Host.Frames(2);
    }
}
