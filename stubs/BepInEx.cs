// Stand-in for the mod loader (BepInEx): the plug-in attributes, the plug-in base class, a plain
// config file and a log source, with only the members that the plug-ins, the example and the tests call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        /// <summary>
        /// Version is dropped in this stub, whereas BepInEx keeps it on the attribute as a Version
        /// property.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version)
        {
            this.GUID = GUID;
            this.Name = Name;
        }

        public string GUID { get; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInProcess : Attribute
    {
        public BepInProcess(string ProcessName)
        {
        }
    }

    // The folder that plug-in config files are read from; the host sets it before loading plug-ins.
    public static class Paths
    {
        /// <summary>
        /// A plain field that the host sets; in BepInEx, Paths.ConfigPath is a read-only property
        /// that the loader fills from its own folder.
        /// </summary>
        public static string ConfigPath = "config";
    }

    // Each plug-in gets its config file <GUID>.cfg in Paths.ConfigPath and a log source of its name.
    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            BepInPlugin info = (BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin));
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, info.GUID + ".cfg"), true);
            Logger = new ManualLogSource(info.Name);
        }

        public ConfigFile Config { get; }
        protected ManualLogSource Logger { get; }
    }
}

namespace BepInEx.Configuration
{
    // A plain "[Section]" / "key = value" file; "#" starts a comment line.
    public class ConfigFile
    {
        private readonly Dictionary<(string, string), string> m_read = new Dictionary<(string, string), string>();
        private readonly List<ConfigEntryBase> m_entries = new List<ConfigEntryBase>();

        private readonly string m_path;
        private readonly bool m_saveOnInit;

        public ConfigFile(string configPath, bool saveOnInit)
        {
            m_path = configPath;
            m_saveOnInit = saveOnInit;
            if (!File.Exists(configPath))
            {
                return;
            }
            string section = "";
            foreach (string raw in File.ReadAllLines(configPath))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2);
                }
                else if (!line.StartsWith("#") && equals > 0)
                {
                    m_read[(section, line.Substring(0, equals).Trim())] = line.Substring(equals + 1).Trim();
                }
            }
        }

        // Returns the file's value when the key is there, else the default.
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            ConfigEntry<T> entry = new ConfigEntry<T>(this, section, key, description, defaultValue);
            if (m_read.TryGetValue((section, key), out string text))
            {
                // A value that cannot be parsed throws here, whereas BepInEx logs a warning and
                // keeps the default.
                entry.BoxedValue = ConfigEntryBase.Parse(typeof(T), text);
            }
            // Binding the same section and key twice adds a second entry here, which Save then
            // writes twice; BepInEx returns the entry already bound.
            m_entries.Add(entry);
            if (m_saveOnInit)
            {
                Save();
            }
            return entry;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_path)));
            using StreamWriter writer = new StreamWriter(m_path);
            foreach (IGrouping<string, ConfigEntryBase> section in m_entries.GroupBy(e => e.Section))
            {
                writer.WriteLine("[" + section.Key + "]");
                foreach (ConfigEntryBase entry in section)
                {
                    writer.WriteLine();
                    writer.WriteLine("## " + entry.Description);
                    writer.WriteLine(entry.Key + " = " + ConfigEntryBase.Format(entry.BoxedValue));
                }
                writer.WriteLine();
            }
        }
    }

    public abstract class ConfigEntryBase
    {
        protected ConfigEntryBase(ConfigFile file, string section, string key, string description)
        {
            ConfigFile = file;
            Section = section;
            Key = key;
            Description = description;
        }

        public ConfigFile ConfigFile { get; }
        public string Section { get; }
        public string Key { get; }
        public string Description { get; }
        public abstract object BoxedValue { get; set; }

        // A Vector3 is written "x, y, z"; other values in their invariant text form.
        internal static string Format(object value) => value switch
        {
            Vector3 v => FormattableString.Invariant($"{v.x}, {v.y}, {v.z}"),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString()
        };

        internal static object Parse(Type type, string text)
        {
            if (type == typeof(Vector3))
            {
                float[] xyz = text.Split(',').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                return new Vector3(xyz[0], xyz[1], xyz[2]);
            }
            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        private T m_value;

        internal ConfigEntry(ConfigFile file, string section, string key, string description, T defaultValue)
            : base(file, section, key, description)
        {
            m_value = defaultValue;
        }

        // Setting the value writes the file.
        public T Value
        {
            get => m_value;
            // Every set writes the file, even for an unchanged value, and raises no SettingChanged
            // event; BepInEx saves only on a change and raises that event.
            set
            {
                m_value = value;
                ConfigFile.Save();
            }
        }

        public override object BoxedValue { get => m_value; set => m_value = (T)value; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public ManualLogSource(string sourceName)
        {
            SourceName = sourceName;
        }

        public string SourceName { get; }

        public void LogInfo(object data) => Console.Error.WriteLine("[Info   :" + SourceName + "] " + data);
        public void LogWarning(object data) => Console.Error.WriteLine("[Warning:" + SourceName + "] " + data);
    }
}
