/*
 * Reads the mod's settings when the mod loader wakes the plug-in, then patches the game. Awake
 * binds each setting from the plug-in's config file. Three features are kept as ConfigEntry
 * objects and read live through .Value. The other settings are copied once into static fields of
 * ConfigSync.Config and ClientConfigs, so later edits to those settings do not reach them.
 * harmony.PatchAll runs last, after every setting and CostConfig.Current are in place, so the
 * patches take effect only once the values they read are set.
 */
using BepInEx;
using BepInEx.Configuration;
using BetterWards.PatchClasses;
using HarmonyLib;

namespace BetterWards
{
    [BepInPlugin("BetterWards", "BetterWards", Version)]
    public class BetterWardsPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// Also given to the BepInPlugin attribute above as the plug-in's version.
        /// </summary>
        public const string Version = "1.5.3";

        /// <summary>
        /// The release feed that Settings.isNewVersionAvailable reads; the caller points it at the server.
        /// </summary>
        public static string ApiRepository = "";

        public static string newestVersion;

        public static ConfigEntry<bool> wardEnabled;
        public static ConfigEntry<bool> wardCostIncreaseEnabled;
        public static ConfigEntry<bool> noTerrain;

        public static class ClientConfigs
        {
            public static bool FeastEffect;
            public static bool FeastInRange;
            public static float FeastValue;
        }

        private readonly Harmony harmony = new Harmony("BetterWards");

        private void Awake()
        {
            wardEnabled = Config.Bind("General", "WardEnabled", true, "Enable the ward features");
            // Kept as an entry, unlike the other ConfigSync.Config settings, which hold plain
            // copied values.
            ConfigSync.Config._ChangelogOn = Config.Bind("General", "ChangelogOn", true, "Show the BetterWards changes in the changelog");

            wardCostIncreaseEnabled = Config.Bind("Ward", "WardCostIncreaseEnabled", true, "Crafting stations cost what CostConfig sets");
            noTerrain = Config.Bind("Ward", "NoTerrain", true, "No ground changes inside a ward without access");
            // Only the value is kept and the entry is dropped, so this field holds what the file
            // said at load time.
            ConfigSync.Config.NoUpkeep_Requirement = Config.Bind("Ward", "NoUpkeepRequirement", true, "No food drain inside a ward").Value;
            ConfigSync.Config.Ward_Increased_Creature_Damage_Value = Config.Bind("Ward", "IncreasedCreatureDamage", 25f, "Percent more damage dealt to creatures").Value;

            ClientConfigs.FeastEffect = Config.Bind("Feast", "FeastEffect", true, "Feast stamina bonus inside a ward").Value;
            ClientConfigs.FeastInRange = Config.Bind("Feast", "FeastInRange", true, "Feast bonus applies in the ward's range").Value;
            ClientConfigs.FeastValue = Config.Bind("Feast", "FeastValue", 10f, "Stamina added by the feast").Value;

            ConfigSync.Config.Death_Player_Enabled = Config.Bind("Death", "DeathPlayerEnabled", true, "Ward rules apply to a player's death").Value;
            ConfigSync.Config.Death_Player_SkipSkillLoss = Config.Bind("Death", "SkipSkillLoss", true, "No skill loss on death inside a ward").Value;

            CostConfig.Current = new CostConfig();
            // Harmony applies every patch class in this assembly.
            harmony.PatchAll();
        }
    }
}
