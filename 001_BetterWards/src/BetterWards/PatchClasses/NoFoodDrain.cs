/*
 * Stops food from draining while the local player is inside a ward area, when the upkeep option is
 * on. A transpiler on Player.UpdateFood inserts calls to getFoodDrainMod and multiplies values
 * already on the stack by the result: 1 leaves them unchanged, and 0 removes the drain.
 */
using HarmonyLib;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

namespace BetterWards.PatchClasses
{
    [HarmonyPatch]
    public static class NoFoodDrain
    {

        /// <summary>
        /// Returns 0 only when the NoUpkeep option is on, checkEnabled accepts the local player's
        /// name, and IsPlayerWarded finds the player's position warded with radius 0. Any failed
        /// check yields 1.
        /// </summary>
        public static float getFoodDrainMod()
        {
            if (!ConfigSync.Config.NoUpkeep_Requirement)
            {
                return 1f;
            }
            if (!WardMonoscript.checkEnabled(Player.m_localPlayer.gameObject.name, false))
            {
                return 1f;
            }
            if (!IsWarded.IsPlayerWarded(Player.m_localPlayer.transform.position, Player.m_localPlayer.gameObject.name, 0f, false))
            {
                return 1f;
            }
            return 0f;
        }
        [HarmonyPatch(typeof(Player), "UpdateFood")]
        static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
        {
            MethodInfo method = typeof(NoFoodDrain).GetMethod("getFoodDrainMod", BindingFlags.Static | BindingFlags.Public);
            List<CodeInstruction> instructionList = instructions.ToList();

            int foodConstantAdd = 0;
            int i = 0;
            while (i < instructionList.Count)
            {
                // A match is three field loads in a row ending at index i. Only the second and
                // fourth matches are patched. Call and mul are inserted two slots later, so they
                // multiply the value built there, and they never form new matches.
                if (instructionList[i].opcode == OpCodes.Ldfld && instructionList[i - 1].opcode == OpCodes.Ldfld && instructionList[i - 2].opcode == OpCodes.Ldfld)
                {
                    foodConstantAdd++;
                    if (foodConstantAdd == 2 || foodConstantAdd == 4)
                    {
                        instructionList.Insert(i + 2, new CodeInstruction(OpCodes.Call, method));
                        instructionList.Insert(i + 3, new CodeInstruction(OpCodes.Mul));
                    }
                }
                i++;
            }
            return instructionList.AsEnumerable();
        }
    }
}
