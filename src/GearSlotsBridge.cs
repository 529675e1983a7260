/*
 * Maps an inventory and slot position to a restock target kind and back again, finding another
 * mod's static inventories by reflection on first use. TryClassify reports whether a slot can be
 * restocked, GetInventory returns the live inventory for a kind, and NotifyChanged tells that mod
 * after one of its inventories changes. While the manager type cannot be found, its inventories
 * read as null and only the local player's inventory is recognised.
 */
using System;
using System.Reflection;
using ChestFlow.Core;
using HarmonyLib;
using UnityEngine;

namespace ChestFlow.Runtime;

/// <summary>
/// Thin, version-tolerant bridge to GearSlots' owned Quick-slot and Ammo
/// inventories. ChestFlow never persists their item references: that mod owns
/// the containers, save encoding, and authoritative gear state.
/// </summary>
internal static class GearSlotsBridge
{
    internal const int AmmoSlotX = 5;

    private static Type? _managerType;
    private static FieldInfo? _gearInventoryField;
    private static FieldInfo? _quickInventoryField;
    private static MethodInfo? _markChangedMethod;
    /// <summary>
    /// Set only once the type is found, so Resolve retries the lookup on later calls while the type
    /// is missing.
    /// </summary>
    private static bool _resolved;

    internal static bool TryClassify(Inventory inventory, Vector2i position, out RestockInventoryKind kind)
    {
        Player player = Player.m_localPlayer;
        if (player != null && inventory == player.GetInventory())
        {
            kind = RestockInventoryKind.Player;
            return true;
        }

        Resolve();
        Inventory? quick = _quickInventoryField?.GetValue(null) as Inventory;
        if (quick != null && inventory == quick)
        {
            kind = RestockInventoryKind.GearSlotsQuick;
            // Only the top row of the quick inventory counts; for any other position the kind is
            // still set, but false is returned.
            return position.y == 0 && position.x >= 0 && position.x < quick.GetWidth();
        }

        Inventory? gear = _gearInventoryField?.GetValue(null) as Inventory;
        if (gear != null && inventory == gear && position.y == 0 && position.x == AmmoSlotX)
        {
            kind = RestockInventoryKind.GearSlotsAmmo;
            return true;
        }

        kind = RestockInventoryKind.Player;
        return false;
    }

    internal static Inventory? GetInventory(Player player, RestockInventoryKind kind)
    {
        if (kind == RestockInventoryKind.Player) return player.GetInventory();

        Resolve();
        // Every kind other than Player and GearSlotsQuick reads the gear inventory, which holds
        // the ammo slot.
        return kind == RestockInventoryKind.GearSlotsQuick
            ? GetStatic(_quickInventoryField)
            : GetStatic(_gearInventoryField);
    }

    internal static void NotifyChanged(Inventory inventory)
    {
        Resolve();
        Inventory? gear = GetStatic(_gearInventoryField);
        Inventory? quick = GetStatic(_quickInventoryField);
        if (inventory != gear && inventory != quick) return;

        // Reflection errors are caught and logged, so a failure inside the other mod does not
        // reach the caller.
        try { _markChangedMethod?.Invoke(null, Array.Empty<object>()); }
        catch (Exception ex) { Plugin.LogInstance.LogWarning($"Could not notify GearSlots about a restock change: {ex.Message}"); }
    }

    private static void Resolve()
    {
        if (_resolved) return;
        _managerType = AccessTools.TypeByName("GearSlots.Runtime.SlotStateManager");
        if (_managerType == null) return;

        _gearInventoryField = AccessTools.Field(_managerType, "gearInventory");
        _quickInventoryField = AccessTools.Field(_managerType, "quickInventory");
        _markChangedMethod = AccessTools.Method(_managerType, "MarkChanged");
        _resolved = true;
    }

    private static Inventory? GetStatic(FieldInfo? field) => field?.GetValue(null) as Inventory;
}
