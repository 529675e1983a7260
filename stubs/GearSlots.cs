// Stand-in for the GearSlots mod, which ChestFlow finds at run time by name: its Quick-slot and gear
// inventories, and the notice that its gear state must be saved.
using System;

namespace GearSlots.Runtime;

public static class SlotStateManager
{
    public static Inventory gearInventory;
    public static Inventory quickInventory;

    /// <summary>The changes waiting to be saved with the local player's gear.</summary>
    public static int pendingSaves;

    public static void MarkChanged()
    {
        if (Player.m_localPlayer == null) throw new InvalidOperationException("No local player to save the gear of.");
        pendingSaves++;
    }
}
