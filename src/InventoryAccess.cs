/*
 * Reads InventoryGui's private m_currentContainer through one Harmony field reference, built once
 * and reused on each call.
 */
using HarmonyLib;

namespace ChestFlow.Runtime;

internal static class InventoryAccess
{
    private static readonly AccessTools.FieldRef<InventoryGui, Container?> CurrentContainerField =
        AccessTools.FieldRefAccess<InventoryGui, Container?>("m_currentContainer");

    internal static Container? CurrentContainer(InventoryGui gui) => CurrentContainerField(gui);
}
