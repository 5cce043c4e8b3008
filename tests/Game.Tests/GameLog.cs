using System;
using System.IO;
using System.Linq;

/// <summary>
/// What the player hears: the stand-in sounds nothing, so the spoken prompt is read from the lines the
/// game logs, as the play host prints them. Captures standard output until disposed.
/// </summary>
public sealed class GameLog : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter writer = new StringWriter();

    public GameLog()
    {
        Console.SetOut(writer);
    }

    // The text after the prefix on the last line that starts with it.
    public string Last(string prefix)
    {
        return writer.ToString().Split('\n').Select(l => l.TrimEnd('\r')).Last(l => l.StartsWith(prefix)).Substring(prefix.Length);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
