using HarmonyLib;

namespace ChestFlow.Runtime;

/// <summary>
/// Runs the Grausten layout after each frame's update of the inventory GUI.
/// </summary>
[HarmonyPatch(typeof(InventoryGui), "Update")]
internal static class InventoryGuiPatch
{
    private static void Postfix(InventoryGui __instance) => GraustenInventoryLayout.Update(__instance);
}
