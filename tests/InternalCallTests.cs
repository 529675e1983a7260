/*
 * Tests the calls into other mods: GearSlotsBridge classifies restock cells, hands back the
 * matching inventory and marks GearSlots changes, and ContainerCompatibility tells a private NPC
 * inventory apart. The GearSlots tests share static state in SlotStateManager and
 * Player.m_localPlayer, which each constructor sets again after starting the plug-in, so a test
 * that clears the local player does not affect the next one.
 */
using ChestFlow.Core;
using ChestFlow.Runtime;
using GearSlots.Runtime;
using UnityEngine;
using Xunit;

namespace ChestFlow.Tests;

public class GearSlotsBridgeTests
{
    private readonly Inventory _quick = new(4, 1), _gear = new(6, 1);

    public GearSlotsBridgeTests()
    {
        Host.Start();
        Player.m_localPlayer = new GameObject("Player").AddComponent<Player>();
        SlotStateManager.quickInventory = _quick;
        SlotStateManager.gearInventory = _gear;
    }

    [Fact]
    public void TryClassifyTellsPlayerQuickAndAmmoCellsAndGetInventoryHandsThemBack()
    {
        Player player = Player.m_localPlayer;
        Inventory own = player.GetInventory();
        // Any cell of the player's inventory counts, here the far corner of its 8 by 4 grid.
        Assert.Equal((true, RestockInventoryKind.Player), Classify(own, 7, 3));
        Assert.Equal((true, RestockInventoryKind.GearSlotsQuick), Classify(_quick, 3, 0));
        // Cells outside the 4 by 1 Quick inventory, a row below or a column right, give false,
        // though the kind is still GearSlotsQuick.
        Assert.Equal((false, RestockInventoryKind.GearSlotsQuick), Classify(_quick, 0, 1));
        Assert.Equal((false, RestockInventoryKind.GearSlotsQuick), Classify(_quick, 4, 0));
        // The gear row's cell at AmmoSlotX counts; column 4 gives false.
        Assert.Equal((true, RestockInventoryKind.GearSlotsAmmo), Classify(_gear, GearSlotsBridge.AmmoSlotX, 0));
        Assert.False(Classify(_gear, 4, 0).Item1);

        Assert.Same(own, GearSlotsBridge.GetInventory(player, RestockInventoryKind.Player));
        Assert.Same(_quick, GearSlotsBridge.GetInventory(player, RestockInventoryKind.GearSlotsQuick));
        Assert.Same(_gear, GearSlotsBridge.GetInventory(player, RestockInventoryKind.GearSlotsAmmo));
    }

    [Fact]
    public void NotifyChangedMarksOnlyGearSlotsInventoriesAndLogsAFailure()
    {
        // pendingSaves is static and may carry counts from earlier tests, so the check is
        // relative.
        int before = SlotStateManager.pendingSaves;
        GearSlotsBridge.NotifyChanged(_quick);
        GearSlotsBridge.NotifyChanged(_gear);
        // An inventory that is neither Quick nor gear is not marked, so three calls add 2.
        GearSlotsBridge.NotifyChanged(new Inventory(6, 2));
        Assert.Equal(before + 2, SlotStateManager.pendingSaves);

        // With no local player, MarkChanged throws; the test requires NotifyChanged to log a
        // warning under the plug-in's name instead of letting the throw escape.
        Player.m_localPlayer = null;
        string log = Host.CaptureConsole(() => GearSlotsBridge.NotifyChanged(_gear));
        Assert.Contains("[Warning:ChestFlow] Could not notify GearSlots about a restock change", log);
    }

    /// <summary>
    /// Pairs TryClassify's result with its out kind so one Assert.Equal checks both.
    /// </summary>
    private static (bool, RestockInventoryKind) Classify(Inventory inventory, int x, int y) =>
        (GearSlotsBridge.TryClassify(inventory, new Vector2i(x, y), out RestockInventoryKind kind), kind);
}

public class ContainerCompatibilityTests
{
    [Fact]
    public void OnlyTheFarmerToolsContainerIsAPrivateNpcInventory()
    {
        Assert.True(ContainerCompatibility.IsPrivateNpcInventory(Host.Chest("DynamicNPC_FarmerTools", 2)));
        Assert.False(ContainerCompatibility.IsPrivateNpcInventory(Host.Chest("piece_chest_wood", 2)));
        // The right name without a ZNetView is not matched, so the check rests on the network
        // view's prefab, not the object name.
        Assert.False(ContainerCompatibility.IsPrivateNpcInventory(new GameObject("DynamicNPC_FarmerTools").AddComponent<Container>()));
    }
}
