/*
 * Harmony prefix on Attack.SpawnOnHitTerrain. When either config flag is on, it lets terrain hits
 * go ahead outside private areas or where the local player is permitted. Otherwise it shows a
 * centered message and skips the original.
 */
using HarmonyLib;

namespace BetterWards.PatchClasses
{
	[HarmonyPatch]
	public abstract class Terrain
	{
		private static Terrain instance;

		[HarmonyPrefix]
		[HarmonyPatch(typeof(Attack), "SpawnOnHitTerrain")]
		static bool Prefix(Player __instance)
		{
			if (!BetterWardsPlugin.wardEnabled.Value && !BetterWardsPlugin.noTerrain.Value)
			{
				return true;
			}
			if (!PrivateArea.CheckInPrivateArea(Player.m_localPlayer.transform.position, false))
			{
				return true;
			}
			if (zGF.yG(Player.m_localPlayer.GetPlayerID(), Player.m_localPlayer.transform.position, 0f, true, zGF.NGU))
			{
				return true;
			}
			Player.m_localPlayer.Message(MessageHud.MessageType.Center, iS.yG(11344, iS.Pn), 0, null);
			// Returning false from a Harmony prefix skips SpawnOnHitTerrain itself.
			return false;
		}

		internal static bool IsNull()
		{
			return instance == null;
		}

		/// <summary>
		/// May return null, so callers should test IsNull first.
		/// </summary>
		internal static Terrain Instance()
		{
			return instance;
		}
	}
}
