/*
 * Binds the General section's Enabled switch (default true); Enabled is null until Bind runs.
 */
using BepInEx.Configuration;

namespace ChestFlow.Runtime;

internal static class ModConfig
{
    internal static ConfigEntry<bool> Enabled = null!;

    internal static void Bind(ConfigFile config) => Enabled = config.Bind("General", "Enabled", true);
}
