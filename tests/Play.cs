// Drives the game as the start does: a fresh save folder, scene 0, typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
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
    public static string Text(string name) => Find<Text>(name)?.text;
    public static bool Shown(string name) => GameObject.Find(name) != null;
    public static List<GameObject> Kids(string parent) => GameObject.Find(parent).transform.Cast<Transform>().Select(t => t.gameObject).ToList();
    public static int Count(string parent) => GameObject.Find(parent).transform.childCount;
    public static BufferItem[] BufferItems => BufferManage.Instance.BufferItemGrid.GetComponentsInChildren<BufferItem>();

    public static Vector3 Hero => GameManage.Instance.player.transform.position;
    /// <summary>Level 1's stars with seed 1 on the win route (1, 3, 1, 1, 9: 15), from the task NPC round the holes.</summary>
    public static readonly Vector2[] Stars = { new Vector2(-2.71f, -0.71f), new Vector2(0.45f, 1.3f), new Vector2(2.35f, -1.16f), new Vector2(2.38f, -1.98f), new Vector2(2.87f, -2.62f) };

    /// <summary>From the start round the holes to level 1's altar (seed 1), taking only the first star.</summary>
    public static readonly Vector2[] ToAltar = { new Vector2(-4, -1.2f), Stars[0], new Vector2(0.45f, 0.5f), new Vector2(2, 0.3f), new Vector2(3, -0.6f), new Vector2(3.6f, -2.44f) };

    /// <summary>Holds the stick toward (x, y) for as long as the straight walk there takes (plus extra seconds).</summary>
    public static void Walk(float x, float y, float extra = 0)
    {
        var d = new Vector2(x, y) - (Vector2)Hero;
        var n = d.normalized * 50;
        Do(FormattableString.Invariant($"drag PlayerControl {n.x} {n.y}"), FormattableString.Invariant($"wait {d.magnitude + extra}"), "release PlayerControl", "wait 0.5"); // the knob springs back
    }
    public static void Walk(params Vector2[] points) { foreach (var p in points) Walk(p.x, p.y); }
    /// <summary>Aims the skill stick (and the MeteorSword with it) toward (x, y) from the hero.</summary>
    public static void Aim(float x, float y)
    {
        var n = (new Vector2(x, y) - (Vector2)Hero).normalized * 50;
        Do("release SkillControl", "wait 0.5", FormattableString.Invariant($"drag SkillControl {n.x} {n.y}"));
    }
}
