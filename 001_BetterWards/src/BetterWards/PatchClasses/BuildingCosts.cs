/*
 * Harmony postfix on Player.GetPiece that, when both the ward and ward cost increase settings are
 * on, logs the returned piece's name and rewrites that piece through UpdateReqs.UpdatePiece.
 */
using BepInEx;
using UnityEngine;
using Configuration = BepInEx.Configuration;
using HarmonyLib;

namespace BetterWards.PatchClasses
{
    [HarmonyPatch]
    public abstract class BuildingCosts
    {
        [HarmonyPostfix]
        [HarmonyPatch(typeof(Player), "GetPiece")]
        private static void Postfix(ref Player __instance, ref Piece __result)
        {
            if (!BetterWardsPlugin.wardEnabled.Value)
                return;

            // A null result is passed through untouched, before the name is read for logging.
            if (__result == null)
                return;

            if (!BetterWardsPlugin.wardCostIncreaseEnabled.Value)
                return;

            Debug.Log($"({nameof(BuildingCosts)}:Postfix) -> [{__result.m_name}]");

            UpdateReqs.UpdatePiece(__result);
        }
    }
}
