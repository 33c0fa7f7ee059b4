using System;
using System.IO;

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

    protected void StartGame()
    {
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
        m_Output.GetStringBuilder().Clear();
        foreach (string line in lines) Host.Run(line);
        return m_Output.ToString();
    }

    protected string Output { get { return m_Output.ToString(); } }
}
