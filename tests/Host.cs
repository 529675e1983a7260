using System;
using System.IO;
using BepInEx;
using ChestFlow.Runtime;
using UnityEngine;
using Xunit;

// The plug-in keeps static state, as it does in the game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ChestFlow.Tests;

/// <summary>Does the host's part: loads the plug-in as the mod loader does and builds chests.</summary>
internal static class Host
{
    internal static string NewFolder() => Directory.CreateTempSubdirectory("chestflow").FullName;

    internal static void Start(string? configFolder = null)
    {
        Paths.ConfigPath = configFolder ?? NewFolder();
        new GameObject("BepInEx_Manager").AddComponent<Plugin>();
    }

    internal static Container Chest(string prefab, int rows)
    {
        var chest = new GameObject(prefab);
        chest.AddComponent<ZNetView>();
        Container container = chest.AddComponent<Container>();
        container.m_inventory = new Inventory(6, rows);
        return container;
    }

    internal static string CaptureConsole(Action action)
    {
        TextWriter original = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(original); }
        return output.ToString();
    }
}
