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

    /// <summary>Runs Player commands and returns what was printed meanwhile.</summary>
    protected string Run(params string[] lines)
    {
        m_Output.GetStringBuilder().Clear();
        foreach (string line in lines) Host.Run(line);
        return m_Output.ToString();
    }

    protected string Output { get { return m_Output.ToString(); } }
}
