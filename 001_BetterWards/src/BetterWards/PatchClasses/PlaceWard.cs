/*
 * Patches that log piece lookups and redirect ward results. Postfixes on Player.GetPiece and
 * GetSelectedPiece replace any result named like ZoneManager.WARD_PIECE with that object's own
 * Piece component. The Piece.Awake postfix only logs. A prefix on ZNet.RPC_CharacterID counts this
 * profile's wards and logs the total.
 */
using HarmonyLib;
using UnityEngine;

namespace BetterWards.PatchClasses
{
    [HarmonyPatch]
    public class PlaceWard
    {
        [HarmonyPatch(typeof(Player), "GetPiece")]
        [HarmonyPostfix]
        static void GetPiece(ref Player __instance, ref Piece __result)
        {
            Debug.LogError("GetPiece called");
            // A null result returns before the closing log, which would otherwise dereference it.
            if (__result == null)
            {
                return;
            }
            // Matching uses only the name string, so any piece sharing the ward's name is swapped
            // as well.
            if (ZoneManager.WARD_PIECE.name.Equals(__result.name))
            {
                __result = ZoneManager.WARD_PIECE.GetComponent<Piece>();
            }
            Debug.LogWarning($"GetPiece changed to <color=yellow>{__result.name}</color>");
        }

        [HarmonyPostfix]
        [HarmonyPatch(typeof(Player), "GetSelectedPiece")]
        static void GetSPiece(ref Player __instance, ref Piece __result)
        {
            Debug.LogError("GetSelectedPiece called");
            if (__result == null)
            {
                return;
            }
            if (ZoneManager.WARD_PIECE.name.Equals(__result.name))
            {
                __result = ZoneManager.WARD_PIECE.GetComponent<Piece>();
            }
            Debug.LogWarning($"GetSelectedPiece changed to <color=yellow>{__result.name}</color>");
        }

        [HarmonyPatch(typeof(Piece), "Awake")]
        public static class OverwritePieceResourcesOnAwake
        {
            private static void Postfix(ref Piece __instance)
            {
                Debug.LogWarning(__instance.name);
                Debug.LogWarning($"Awake: Overwrite Piecetable for {__instance.name}");
            }
        }

        [HarmonyPatch]
        public static class RPC_WardCount
        {
            [HarmonyPatch(typeof(ZNet), "RPC_CharacterID")]
            [HarmonyPrefix]
            static void Prefix(ref ZNet __instance)
            {
                // Keys are hashed with GetStableHashCode to match the ints each ZDO stores. A ZDO
                // is counted when its prefab hash equals that of piece_ward and its long under
                // wardedAreaSetting equals this profile's player ID. A missing value reads as 0.
                long playerID = Game.instance.m_playerProfile.m_playerID;
                int playerWards = 0;
                int wardPrefab = "piece_ward".GetStableHashCode();
                int ownerKey = "wardedAreaSetting".GetStableHashCode();
                foreach (ZDO zdo in ZDOMan.instance.m_objectsByID.Values)
                {
                    if (zdo.m_prefab != wardPrefab)
                    {
                        continue;
                    }
                    if (zdo.GetLong(ownerKey, 0L) != playerID)
                    {
                        continue;
                    }
                    playerWards++;
                }
                Debug.LogWarning("Wards Found of Player: " + playerWards);
            }
        }
    }
}
