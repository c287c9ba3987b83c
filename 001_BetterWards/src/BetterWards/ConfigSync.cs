/*
 * Holds the mod's shared settings as static fields, which the plug-in's Awake fills, and the names
 * of its RPCs. UnpackWardSyncData reads one string from a package and logs it.
 */
using BepInEx.Configuration;
using UnityEngine;

namespace BetterWards
{
    public static class ConfigSync
    {
        public const string RPC_RequestSync = "BetterWards_RequestSync";
        public const string RPC_EventAdminSync = "BetterWards_EventAdminSync";
        public const string RPC_EventSync = "BetterWards_EventSync";

        public static class Config
        {
            public static ConfigEntry<bool> _ChangelogOn;
            public static float Ward_Increased_Creature_Damage_Value;
            public static bool NoUpkeep_Requirement;
            public static bool Death_Player_Enabled;
            public static bool Death_Player_SkipSkillLoss;
            public static string m_debugTime = "";
            public static string m_debugEnv = "";

            /// <summary>
            /// Reads the mod name that ServerAdminSystem.RPC_RequestSync sends.
            /// </summary>
            public static void UnpackWardSyncData(ZPackage pkg)
            {
                // Reads only the first string; anything after it in the package stays unread.
                string modName = pkg.ReadString();
                Debug.Log(modName + " Received");
            }
        }
    }
}
