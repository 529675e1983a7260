/*
 * Which inventory a restock cell is in: player's, GearSlots Quick or ammo.
 */
namespace ChestFlow.Core;

internal enum RestockInventoryKind
{
    Player,
    GearSlotsQuick,
    GearSlotsAmmo
}
