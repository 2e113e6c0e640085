// Stand-in for BepInEx, the mod loader (not served by NuGet): the plug-in attribute, the plug-in base class and its config file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// Name and Version are dropped here, while BepInEx keeps them as properties of the
        /// attribute.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version) => this.GUID = GUID;

        public string GUID { get; }
    }

    public class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin() =>
            Config = new ConfigFile(Path.Combine("BepInEx", "config", GetType().GetCustomAttribute<BepInPlugin>().GUID + ".cfg"));

        public ConfigFile Config { get; }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly Dictionary<string, string> values = new();
        private readonly Dictionary<string, object> entries = new();

        public ConfigFile(string path)
        {
            if (!File.Exists(path)) return;
            string section = "";
            foreach (string text in File.ReadAllLines(path))
            {
                string line = text.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith('[') && line.EndsWith(']')) section = line[1..^1];
                else if (!line.StartsWith('#') && equals > 0) values[section + "/" + line[..equals].Trim()] = line[(equals + 1)..].Trim();
            }
        }

        /// <summary>
        /// This stub never writes the file, while BepInEx saves bound entries to it.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue)
        {
            string id = section + "/" + key;
            if (!entries.TryGetValue(id, out object entry))
                entries[id] = entry = new ConfigEntry<T> { Value = values.TryGetValue(id, out string text) ? (T)Convert.ChangeType(text, typeof(T)) : defaultValue };
            return (ConfigEntry<T>)entry;
        }
    }

    public class ConfigEntry<T>
    {
        public T Value { get; set; }
    }
}
