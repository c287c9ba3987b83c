/*
 * Wraps a BepInEx config entry so that reads can come from a value sent by the server. When the
 * entry is server-authoritative and the client enforces server configs, Value returns that
 * received value, and the local value only until one arrives. Writes always go to the local entry,
 * and its SettingChanged event is wired to the base handler.
 */
using BepInEx;
using BepInEx.Configuration;

using HarmonyLib;


namespace BetterWards.ConfigSync
{
    public class ConfigEntry<T> : ConfigBaseEntry
    {
        /// <summary>
        /// Unboxes the raw server value, so read it only after checking _serverValue is non-null,
        /// as Value does; unboxing null to a value type throws.
        /// </summary>
        public T ServerValue { get { return (T)_serverValue; } }
        private BepInEx.Configuration.ConfigEntry<T> _entry { get; set; }
        internal ConfigEntry(BepInEx.Configuration.ConfigEntry<T> configEntry, bool serverAuthoritative) : base(configEntry, serverAuthoritative)
        {
            // Subscribing here routes every local change of the entry to the inherited
            // SettingChanged handler.
            configEntry.SettingChanged += SettingChanged;
            _entry = configEntry;
        }

        public T Value
        {
            get
            {
                // When the server enforces its configs, a server-authoritative entry returns the
                // received server value; until one arrives, the local value is returned.
                if (ServerAuthoritative && BetterWardsPlugin.ClientConfigs.Enforce)
                {
                    if (_serverValue != null) return ServerValue;
                    if (!_didError)
                    {
                        _didError = true;
                    }
                }
                return _entry.Value;
            }
            set
            {
                // While a server value is enforced, a value written here is stored locally but not
                // returned by the getter.
                _entry.Value = value;
            }
        }
    }
}
