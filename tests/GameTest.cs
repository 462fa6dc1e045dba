using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The engine stand-in is one world per process, so tests run one at a time; each reads what the
/// game printed, and keeps its saved values in a file of its own.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.file = Path.GetTempFileName();
        File.Delete(PlayerPrefs.file);
        UnityEngine.Random.InitState(7);
    }

    protected static GameObject Find(string name) => Host.objects.First(o => o.name == name);

    /// <summary>How many lines the game has printed that match the pattern.</summary>
    protected int Printed(string pattern) => Regex.Matches(output.ToString(), pattern, RegexOptions.Multiline).Count;

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.file);
    }
}
