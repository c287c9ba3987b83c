/*
 * Harmony postfix run after each Piece.Awake; it reads the ward and ward cost increase settings
 * and leaves the piece unchanged.
 */
using BepInEx;
using HarmonyLib;

namespace BetterWards.PatchClasses
{
    [HarmonyPatch]
    public abstract class OverwritePieceResourcesOnAwake
    {
        [HarmonyPostfix]
        [HarmonyPatch(typeof(Piece), "Awake")]
        private static void Postfix(ref Piece __instance)
        {
            if (!BetterWardsPlugin.wardEnabled.Value)
                return;

            if (!BetterWardsPlugin.wardCostIncreaseEnabled.Value)
                return;
        }
    }
}
