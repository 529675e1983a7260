namespace ChestFlow.Runtime;

internal static class ChestUpgradeService
{
    /// <summary>
    /// Hashed once, the same way as in ContainerCompatibility.
    /// </summary>
    private static readonly int GraustenChestPrefab = "piece_chest_grausten".GetStableHashCode();

    internal static bool IsGraustenChest(Container? container)
    {
        if (container == null) return false;
        ZNetView view = container.GetComponent<ZNetView>();
        return view != null && view.IsValid() && view.GetZDO().GetPrefab() == GraustenChestPrefab;
    }
}
