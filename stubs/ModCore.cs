// Stand-in for the maker's ModCore library, written from ChestFlow's call alone.
using BepInEx;
using BepInEx.Configuration;

namespace JG224.ModCore.API;

public static class PluginConfigFiles
{
    /// <summary>Makes the file the plug-in's Config and hands it back.</summary>
    public static ConfigFile Attach(BaseUnityPlugin plugin, ConfigFile file) => plugin.Config = file;
}
