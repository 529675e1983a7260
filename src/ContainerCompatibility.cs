/*
 * Detects containers whose network object came from the DynamicNPC_FarmerTools prefab; containers
 * without a valid ZNetView never match.
 */
using HarmonyLib;
using UnityEngine;

namespace ChestFlow.Runtime;

internal static class ContainerCompatibility
{
    private static readonly int FarmerToolsPrefab = "DynamicNPC_FarmerTools".GetStableHashCode();

    internal static bool IsPrivateNpcInventory(Container container)
    {
        ZNetView view = container.GetComponent<ZNetView>();
        return view != null && view.IsValid() && view.GetZDO().GetPrefab() == FarmerToolsPrefab;
    }
}
