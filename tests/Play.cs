// Drives the game as the start does: a fresh save folder, scene 0, typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static string SaveDir;

    /// <summary>Starts the game in a new save folder (or the given one, to read back a save).</summary>
    public static void Start(string saveDir = null, int seed = 1)
    {
        SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Commands.Boot(SaveDir, seed);
        Host.Frame();
    }

    /// <summary>Starts the game and goes from the menu through the map into that level's battle.</summary>
    public static void Battle(int level = 1, int seed = 1)
    {
        Start(seed: seed);
        Do("click MainGame OnClickBeginAdventureMode", $"click Level{level} OnClickIcon", "click PlaceInfo OnClickBeginBattle");
    }

    /// <summary>Runs typed commands, one a line; returns what they print.</summary>
    public static string Do(params string[] lines) => string.Concat(lines.Select(Commands.Run));

    public static T Find<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();
}
