/*
 * Feeds the mod's display strings into the game's Localization object whenever the game sets up a
 * language. The static constructor maps each key to itself in SourceLocalization. The
 * SetupLanguage postfix first calls init, which keeps the Localization instance, and then
 * UpdateDictionary, which pushes each entry through the private AddWord by reflection.
 */
using HarmonyLib;
using System.Collections.Generic;
using System.Reflection;

namespace BetterWards.PatchClasses
{
    [HarmonyPatch]
    public class Local
    {
        private static Localization localization;
        public static Dictionary<string, string> localizations;
        private static Dictionary<string, string> SourceLocalization;
        /// <summary>
        /// localizations is set to the SourceLocalization dictionary object itself, so a change
        /// made through one shows in the other.
        /// </summary>
        public static void init(string lang, Localization l)
        {
            localization = l;
            localizations = SourceLocalization;
        }
        /// <summary>
        /// Looks up Localization's AddWord by name on each call and invokes it on the stored
        /// instance with the array as its arguments, so element must hold the key first and the
        /// value second.
        /// </summary>
        public static void AddWord(object[] element)
        {
            MethodInfo method = AccessTools.Method(typeof(Localization), "AddWord");
            method.Invoke(localization, element);
        }
        public static void UpdateDictionary()
        {
            string missingWords = "";
            // For each source key, the value in localizations is used when the key is present, and
            // otherwise the source text is added. init must run first, or localizations is null
            // and ContainsKey throws.
            foreach (KeyValuePair<string, string> element in SourceLocalization)
            {
                if (localizations.ContainsKey(element.Key))
                {
                    AddWord(new object[]
                    {
                        element.Key,
                        localizations[element.Key]
                    });
                }
                else
                {
                    AddWord(new object[] { element.Key, element.Value });
                    missingWords += element.Key;
                }
            }
        }

        static Local()
        {
            SourceLocalization = new Dictionary<string, string>()
            {
                {"BetterWards Received","BetterWards Received"},
                {"BetterWards will be connected to other items." ,"BetterWards will be connected to other items." },
                {"Compost Barrel", "Compost Barrel" },
                {"Converts Items to Compost. Waits 5 days until finished Compost." , "Converts Items to Compost. Waits 5 days until finished Compost." },
                {"Removed Items <color=yellow> $item_certantmaterials</color>" , "Removed Items <color=yellow> $item_certantmaterials</color>" },
                {"Removed Items <color=yellow> $item_anymaterial</color>", "Removed Items <color=yellow> $item_anymaterial</color>" },
                {"Cover Range  is exceeded. This ward is disabled" , "Cover Range  is exceeded. This ward is disabled" },
                {"A player can only take ownership if he is in the ward or ward is disabled." , "A player can only take ownership if he is in the ward or ward is disabled." },
            };
        }

        [HarmonyPatch(typeof(Localization), "SetupLanguage")]
        public static class MyLocalizationPatch
        {
            public static void Postfix(Localization __instance, string language)
            {
                Local.init(language, __instance);
                Local.UpdateDictionary();
            }
        }
    }
}
