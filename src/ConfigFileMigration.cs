/*
 * Opens the plugin's config file under its current name, first renaming a file left under the
 * legacy name if no current file exists. Open calls MoveLegacy before building the ConfigFile, so
 * settings load from the renamed file instead of fresh defaults. ExactPath gives both lookups
 * case-sensitive name matching.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using BepInEx.Logging;
using JG224.ModCore.API;

namespace ChestFlow.Runtime;

internal static class ConfigFileMigration
{
    internal const string CurrentFileName = "jg224.chestflow.cfg";
    internal const string LegacyFileName = "com.jg224.chestflow.cfg";

    internal static BepInEx.Configuration.ConfigFile Open(BaseUnityPlugin plugin, string configDirectory, ManualLogSource log)
    {
        if (MoveLegacy(configDirectory))
            log?.LogInfo("Renamed legacy config com.jg224.chestflow.cfg to jg224.chestflow.cfg.");

        return PluginConfigFiles.Attach(plugin,
            new BepInEx.Configuration.ConfigFile(Path.Combine(configDirectory, CurrentFileName), true, plugin.Info.Metadata));
    }

    internal static bool MoveLegacy(string configDirectory)
    {
        Directory.CreateDirectory(configDirectory);
        // Names are compared ordinally against the directory listing, so an existing current file
        // always wins and the legacy file is left untouched.
        if (ExactPath(configDirectory, CurrentFileName) != null) return false;

        string? legacy = ExactPath(configDirectory, LegacyFileName);
        if (legacy == null) return false;

        string current = Path.Combine(configDirectory, CurrentFileName);
        // Paths that differ by more than letter case can be moved in one step.
        if (!string.Equals(legacy, current, StringComparison.OrdinalIgnoreCase))
        {
            File.Move(legacy, current);
            return true;
        }

        // Case-only rename on case-insensitive Windows needs a temporary name.
        string temporary = current + ".rename-" + Guid.NewGuid().ToString("N") + ".tmp";
        File.Move(legacy, temporary);
        try { File.Move(temporary, current); }
        catch
        {
            // If the second move fails, the file goes back to its legacy name before the exception
            // is rethrown, so it is not stranded under the temporary name.
            if (File.Exists(temporary) && !File.Exists(legacy)) File.Move(temporary, legacy);
            throw;
        }
        return true;
    }

    private static string? ExactPath(string directory, string fileName) =>
        Directory.EnumerateFiles(directory, "*.cfg", SearchOption.TopDirectoryOnly)
            .FirstOrDefault(path => string.Equals(Path.GetFileName(path), fileName, StringComparison.Ordinal));
}
