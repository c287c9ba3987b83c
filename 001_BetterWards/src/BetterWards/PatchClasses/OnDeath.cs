/*
 * Prefix on Skills.OnDeath that skips the original, and with it the skill loss, when all of these
 * hold: checkEnabled accepts the local player, the player is warded within radius 1, and both
 * death options are on.
 */
using HarmonyLib;

namespace BetterWards.PatchClasses
{
    [HarmonyPatch]
    public static class OnDeath
    {


        [HarmonyPatch(typeof(Skills), "OnDeath")]
        [HarmonyPrefix]
        static bool Prefix(Skills __instance)
        {
            if (!WardMonoscript.checkEnabled(Player.m_localPlayer.gameObject.name, false))
            {
                return true;
            }
            if (!IsWarded.IsPlayerWarded(Player.m_localPlayer.transform.position, Player.m_localPlayer.gameObject.name, 1f, false))
            {
                return true;
            }
            if (!BetterWards.ConfigSync.Config.Death_Player_Enabled)
            {
                return true;
            }
            if (BetterWards.ConfigSync.Config.Death_Player_SkipSkillLoss)
            {
                return false;
            }
            return true;
        }
    }
}
