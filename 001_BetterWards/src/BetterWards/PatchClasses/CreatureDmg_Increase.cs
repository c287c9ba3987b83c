/*
 * Raises the damage non-player characters take by a configured percentage. A Harmony prefix runs
 * before Character.RPC_Damage and edits the hit in place. Every path returns true, so the original
 * always runs, with the hit scaled or unchanged.
 */
using HarmonyLib;
using UnityEngine;

namespace BetterWards.PatchClasses
{
    [HarmonyPatch]
    public static class CreatureDmg_Increase
    {
        [HarmonyPrefix]
        [HarmonyPatch(typeof(Character), "RPC_Damage")]
        static bool Prefix(Character __instance, ref HitData hit, ZNetView ___m_nview)
        {
            // Hits on a character without a network view pass through unscaled.
            if (___m_nview == null)
            {
                return true;
            }
            if (!WardMonoscript.checkEnabled(__instance.gameObject.name, false))
            {
                return true;
            }
            // Players are excluded, so only creatures take the extra damage.
            if (__instance.IsPlayer())
            {
                return true;
            }
            // Each of the ten damage types gets the same factor 1 + value / 100, computed in
            // double and cast to float. A value of 50 turns 10 blunt into 15, and -100 gives zero.
            hit.m_damage.m_blunt *= (float)(1d + (BetterWards.ConfigSync.Config.Ward_Increased_Creature_Damage_Value / 100d));
            hit.m_damage.m_slash *= (float)(1d + (BetterWards.ConfigSync.Config.Ward_Increased_Creature_Damage_Value / 100d));
            hit.m_damage.m_pierce *= (float)(1d + (BetterWards.ConfigSync.Config.Ward_Increased_Creature_Damage_Value / 100d));
            hit.m_damage.m_chop *= (float)(1d + (BetterWards.ConfigSync.Config.Ward_Increased_Creature_Damage_Value / 100d));
            hit.m_damage.m_pickaxe *= (float)(1d + (BetterWards.ConfigSync.Config.Ward_Increased_Creature_Damage_Value / 100d));
            hit.m_damage.m_fire *= (float)(1d + (BetterWards.ConfigSync.Config.Ward_Increased_Creature_Damage_Value / 100d));
            hit.m_damage.m_frost *= (float)(1d + (BetterWards.ConfigSync.Config.Ward_Increased_Creature_Damage_Value / 100d));
            hit.m_damage.m_lightning *= (float)(1d + (BetterWards.ConfigSync.Config.Ward_Increased_Creature_Damage_Value / 100d));
            hit.m_damage.m_poison *= (float)(1d + (BetterWards.ConfigSync.Config.Ward_Increased_Creature_Damage_Value / 100d));
            hit.m_damage.m_spirit *= (float)(1d + (BetterWards.ConfigSync.Config.Ward_Increased_Creature_Damage_Value / 100d));
            return true;
        }
    }
}
