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

    /// <summary>Runs the player's commands, separated by semicolons.</summary>
    protected static void Run(Game game, string commands)
    {
        foreach (var command in commands.Split(';')) game.Command(command);
    }

    /// <summary>The cursor the game set last.</summary>
    protected string Cursor => Regex.Matches(output.ToString(), @"^\[cursor\] (?!shown|hidden)(\w+)", RegexOptions.Multiline).Last().Groups[1].Value;

    /// <summary>How many lines the game has printed that match the pattern.</summary>
    protected int Printed(string pattern) => Regex.Matches(output.ToString(), pattern, RegexOptions.Multiline).Count;

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(PlayerPrefs.file);
    }
}
