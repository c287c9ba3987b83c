/*
 * Exchanges BetterWards settings over routed RPCs. Handlers are registered at Game.Start, before a
 * non-server instance sends its request, so the reply has a handler waiting. The answer comes
 * either on RPC_EventAdminSync, whose handler does nothing, or on RPC_EventSync, whose handler
 * passes the package to UnpackWardSyncData.
 */
using HarmonyLib;
using UnityEngine;

namespace BetterWards.Server
{
    [HarmonyPatch]
    public class ServerAdminSystem
    {
        /// <summary>
        /// Registers the sync handlers when the game starts; a client then asks the server once.
        /// </summary>
        [HarmonyPostfix]
        [HarmonyPatch(typeof(Game), "Start")]
        static void RegisterRPCs()
        {
            ZRoutedRpc.instance.Register<ZPackage>(BetterWards.ConfigSync.RPC_RequestSync, RPC_RequestSync);
            ZRoutedRpc.instance.Register<ZPackage>(BetterWards.ConfigSync.RPC_EventAdminSync, RPC_EventAdminSync);
            ZRoutedRpc.instance.Register<ZPackage>(BetterWards.ConfigSync.RPC_EventSync, RPC_EventSync);
            if (!ZNet.instance.IsServer())
            {
                ZRoutedRpc.instance.InvokeRoutedRPC(BetterWards.ConfigSync.RPC_RequestSync, new object[] { new ZPackage() });
            }
        }

        public static void RPC_RequestSync(long sender, ZPackage pkg)
        {
            // When ZNet knows a peer for the sender, the handler logs an error and replies with an
            // empty package on the admin event. Only a sender with no known peer gets the mod
            // package.
            if (ZNet.instance.GetPeer(sender) != null)
            {
                ZPackage timePackage = new ZPackage();
                timePackage.Write(BetterWards.ConfigSync.Config.m_debugTime);
                ZPackage envPackage = new ZPackage();
                envPackage.Write(BetterWards.ConfigSync.Config.m_debugEnv);
                Debug.LogError("BetterWards: A client with different debug environment variables tried to connect to the server. For a correct sync all debug env variables need to match!");
                ZRoutedRpc.instance.InvokeRoutedRPC(sender, BetterWards.ConfigSync.RPC_EventAdminSync, new object[]
                {
                    new ZPackage()
                });
                return;
            }
            ZPackage modPackage = new ZPackage();
            // The reply package holds just the string BetterWards, and that package is what the
            // receiving RPC_EventSync hands to UnpackWardSyncData.
            modPackage.Write("BetterWards");
            ZRoutedRpc.instance.InvokeRoutedRPC(sender, BetterWards.ConfigSync.RPC_EventSync, new object[]
            {
                modPackage
            });
        }
        public static void RPC_EventAdminSync(long sender, ZPackage pkg)
        {
        }
        public static void RPC_EventSync(long sender, ZPackage pkg)
        {
            BetterWards.ConfigSync.Config.UnpackWardSyncData(pkg);
        }
    }
}
