/*
 * Prefix on ChangeLog.Start that, when the _ChangelogOn setting is on, puts a BetterWards block in
 * front of the game's changelog text. Because it runs before Start, the original method works with
 * the replaced asset.
 */
using HarmonyLib;
using UnityEngine;

namespace BetterWards.Util
{
    [HarmonyPatch]
    public static class Changelog
    {
        [HarmonyPrefix]
        [HarmonyPatch(typeof(ChangeLog), "Start")]
        private static void ChangeLog__Start(ref TextAsset ___m_changeLog)
        {
            if (!BetterWards.ConfigSync.Config._ChangelogOn.Value)
            {
                return;
            }
            // The block uses Unity rich-text size and color tags and inserts
            // BetterWardsPlugin.Version into two headings. The later sections list local changes
            // and the notes of one earlier release.
            string newchangelog =
                "\n<color=#DF7400>------------------------</color>" +
                "\n<size=20><color=yellow>BetterWards v" + BetterWardsPlugin.Version + "</color></size>" +
                "\n<color=#DF7400>------------------------</color>" +
                "\nFixed bug that caused wards to be in low level areas.\nCleaned up Code" +
                "\nThe Config file will be generated on first time start of the game." +
                "\nEdit the config file to set Better Wards to your liking. Have fun" +
                "\n<color=#DF7400>------------------------</color>\n" +
                "<size=20><color=yellow>Local Changelog = " + BetterWardsPlugin.Version + "</color></size>" +
                "\n<color=#DF7400>------------------------</color>" +

                "\n- No Food Drain when inside areas that require upkeep" +
                "\n" +
                "\n- Players can walk on the roof" +
                "\n" +
                "\nAll values can be configured :)" +
                "\n" +
                "<size=20><color=yellow>Github Changelog = " + "1.5.2.2" + "</color></size>" +
                "\n<color=#DF7400>------------------------</color>" +

                "\n" +
                "\n- Added the disable upkeep option. You are no longer required to be inside the are of a ward to have max health and stamina." +
                "\n" +
                "<color=#DF7400>------------------------</color>\n";
            // A new TextAsset is built from the block followed by the previous text, so the
            // existing entries still appear below it. With the setting off, the field is left
            // untouched.
            ___m_changeLog = new TextAsset(newchangelog + ___m_changeLog.text);
        }
    }
}
