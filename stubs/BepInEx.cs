// Stand-in for the BepInEx mod loader: plug-in base, config folder, console logger, and a config file
// of "[Section]" and "Key = value" lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin(string GUID, string Name, string Version) : Attribute
    {
        public string GUID { get; } = GUID;
        public string Name { get; } = Name;
        public string Version { get; } = Version;
    }

    public class PluginInfo
    {
        public BepInPlugin Metadata { get; internal set; }
    }

    public static class Paths
    {
        /// <summary>
        /// Settable by the host here; in BepInEx the loader sets it and the setter is private.
        /// </summary>
        public static string ConfigPath { get; set; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            Info = new PluginInfo { Metadata = GetType().GetCustomAttribute<BepInPlugin>() };
            Logger = new ManualLogSource(Info.Metadata.Name);
        }

        public PluginInfo Info { get; }
        protected ManualLogSource Logger { get; }
        /// <summary>
        /// Left null by this stub's constructor until something assigns it, whereas BepInEx's
        /// constructor creates it as the GUID's .cfg file in the config folder.
        /// </summary>
        public ConfigFile Config { get; internal set; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        public void LogInfo(object data) => Console.WriteLine($"[Info   :{sourceName}] {data}");
        public void LogWarning(object data) => Console.WriteLine($"[Warning:{sourceName}] {data}");
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string _path;
        private readonly SortedDictionary<string, SortedDictionary<string, string>> _sections = new();

        public ConfigFile(string configPath, bool saveOnInit, BepInPlugin ownerMetadata)
        {
            _path = configPath;
            string section = "";
            foreach (string line in File.Exists(configPath) ? File.ReadAllLines(configPath) : [])
            {
                string text = line.Trim();
                int equals = text.IndexOf('=');
                if (text.StartsWith('[') && text.EndsWith(']')) section = text[1..^1].Trim();
                else if (equals > 0 && !text.StartsWith('#')) Set(section, text[..equals].Trim(), text[(equals + 1)..].Trim());
            }
            if (saveOnInit) Save();
        }

        /// <summary>A value already in the file wins over the default; the file is saved with the entry.</summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue)
        {
            T value = _sections.TryGetValue(section, out var keys) && keys.TryGetValue(key, out string text)
                ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture)
                : defaultValue;
            Set(section, key, Convert.ToString(value, CultureInfo.InvariantCulture));
            Save();
            return new ConfigEntry<T> { Value = value };
        }

        private void Set(string section, string key, string value)
        {
            if (!_sections.TryGetValue(section, out var keys)) _sections[section] = keys = new();
            keys[key] = value;
        }

        private void Save() => File.WriteAllLines(_path, _sections.SelectMany(section =>
            section.Value.Select(entry => $"{entry.Key} = {entry.Value}").Prepend($"[{section.Key}]")));
    }

    public class ConfigEntry<T>
    {
        /// <summary>
        /// A plain property here: setting it writes nothing, where BepInEx saves the file on each
        /// set by default.
        /// </summary>
        public T Value { get; set; }
    }
}
