/*
 * Awake keeps the logger in LogInstance, binds settings to the config file that
 * ConfigFileMigration.Open returns, then applies the assembly's Harmony patches under the
 * plug-in's GUID.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;

namespace ChestFlow.Runtime;

[BepInPlugin("jg224.chestflow", "ChestFlow", "1.0.0")]
public class Plugin : BaseUnityPlugin
{
    internal static ManualLogSource LogInstance = null!;

    /// <summary>True from the end of Awake until the plug-in is destroyed.</summary>
    internal static bool IsActive;

    private void Awake()
    {
        LogInstance = Logger;
        ModConfig.Bind(ConfigFileMigration.Open(this, Paths.ConfigPath, Logger));
        new Harmony(Info.Metadata.GUID).PatchAll();
        // Set last, so it stays false if binding or patching throws.
        IsActive = true;
    }

    private void OnDestroy() => IsActive = false;
}
