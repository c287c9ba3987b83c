/*
 * Harmony postfix on Player.GetTotalFoodValue that raises the stamina result by FeastValue while
 * the local player stands inside a private area and both FeastEffect and FeastInRange are enabled.
 */
using BepInEx;
using static Player;
using HarmonyLib;
using UnityEngine;

namespace BetterWards.PatchClasses
{
    [HarmonyPatch]
    public abstract class Stamina
    {
        internal static Stamina _instance;

        [HarmonyPostfix]
        [HarmonyPatch(typeof(Player), nameof(Player.GetTotalFoodValue))]
        public static void Postfix(ref float stamina)
        {
            // Checks the local player's position; outside every private area the result is left
            // unchanged.
            if (!PrivateArea.CheckInPrivateArea(m_localPlayer.transform.position, false)) return;
            if (!BetterWardsPlugin.ClientConfigs.FeastEffect) return;
            // With FeastValue 10, a stamina of 50 becomes 60.
            if (BetterWardsPlugin.ClientConfigs.FeastInRange) stamina += BetterWardsPlugin.ClientConfigs.FeastValue;
        }
        internal static bool IsNull()
        {
            return _instance == null;
        }
        internal static Stamina Instance()
        {
            return _instance;
        }
    }
}
