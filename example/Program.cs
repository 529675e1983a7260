// The host's part, as the game with BepInEx does it: load the plug-in, then open and close a chest.
using System;
using BepInEx;
using ChestFlow.Runtime;
using UnityEngine;

if (args.Length < 2 || !int.TryParse(args[1], out int rows))
{
    Console.WriteLine("usage: dotnet run --project example -- <config folder> <rows> [prefab]");
    return 1;
}

Paths.ConfigPath = args[0];
new GameObject("BepInEx_Manager").AddComponent<Plugin>();
InventoryGui gui = new GameObject("InventoryGui").AddComponent<InventoryGui>();
var chest = new GameObject(args.Length > 2 ? args[2] : "piece_chest_grausten");
chest.AddComponent<ZNetView>();
Container container = chest.AddComponent<Container>();
container.m_inventory = new Inventory(6, rows);

Frame("closed");
gui.Show(container);
Frame("open");
gui.Hide();
Frame("hidden");
return 0;

void Frame(string state)
{
    gui.Update();
    Console.WriteLine($"{state}: panel height {gui.m_container.rect.height}, scrollbar " +
        (gui.ContainerGrid.m_scrollbar.gameObject.activeSelf ? "shown" : "hidden"));
}
