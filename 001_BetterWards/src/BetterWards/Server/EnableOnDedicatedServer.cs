/*
 * Prefix on ZNet.Awake that writes a single warning line only when the instance reports itself as
 * the server.
 */
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;

namespace BetterWards.Server
{
    [HarmonyPatch(typeof(ZNet), "Awake")]
    public static class EnableOnDedicatedServer
    {
        static void Prefix(ref ZNet __instance)
        {
            if (__instance.IsServer())
            {
                Debug.LogWarning("BetterWards -> Configuration is written");
            }
        }
    }
}
