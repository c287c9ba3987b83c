/*
 * Searches ObjectDB's item prefabs in order and returns the first ItemDrop whose shared m_name
 * equals the given name exactly, or null when none matches.
 */
using HarmonyLib;
using UnityEngine;

namespace BetterWards.PatchClasses
{
    [HarmonyPatch]
    public static class ObjectDBWrapper
    {
        public static ItemDrop GetItem(string name)
        {
            foreach (GameObject item in ObjectDB.instance.m_items)
            {
                ItemDrop itemDrop = item.GetComponent<ItemDrop>();
                if (itemDrop.m_itemData.m_shared.m_name == name)
                {
                    return itemDrop;
                }
            }
            return null;
        }
    }
}
