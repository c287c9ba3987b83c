/*
 * Rewrites a Piece's flags and resource list from its matching CostConfig.PieceOverride.
 * UpdatePiece finds the override by piece name, copies whichever flags were set, and hands
 * m_resources and the override's requirements to Update, whose result replaces m_resources. Update
 * works in two passes: it walks the existing requirements, editing or dropping each one matched by
 * shared item name, then appends the overrides that matched nothing, resolving their items through
 * ObjectDB.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx;
using UnityEngine;
using Configuration = BepInEx.Configuration;
using HarmonyLib;

namespace BetterWards.PatchClasses
{
    [HarmonyPatch]
    public abstract class UpdateReqs
    {
        /// <summary>
        /// Needs CostConfig.Current assigned; only the first override whose Name equals
        /// piece.m_name is applied, since every path after a match returns.
        /// </summary>
        public static void UpdatePiece(Piece piece)
        {
            var pieceOverrides = CostConfig.Current.PieceOverrides;

            for (int i = 0; i < pieceOverrides.Length; i++)
            {
                var pieceOverride = pieceOverrides[i];

                if (piece.m_name != pieceOverride.Name)
                    continue;

                if (pieceOverride.EnabledIsSet)
                    piece.m_enabled = pieceOverride.Enabled;

                if (pieceOverride.GroundOnlyIsSet)
                    piece.m_groundOnly = pieceOverride.GroundOnly;

                if (pieceOverride.NotOnWoodIsSet)
                    piece.m_notOnWood = pieceOverride.NotOnWood;

                if (pieceOverride.Requirements == null || pieceOverride.Requirements.Length <= 0)
                    return;

                piece.m_resources = UpdateReqs.Update(piece.m_resources, pieceOverride.Requirements);

                return;
            }
        }

        /// <summary>
        /// Builds and returns a new array rather than resizing originalReqs; surviving requirements
        /// keep their original order, with additions placed after them.
        /// </summary>
        public static Piece.Requirement[] Update(Piece.Requirement[] originalReqs, CostConfig.OverrideReq[] overrideReqs)
        {
            // Records the override entry each existing requirement consumed; Contains below
            // compares by reference, as OverrideReq defines no equality of its own.
            List<CostConfig.OverrideReq> foundReqs = new List<CostConfig.OverrideReq>();

            List<Piece.Requirement> returnValue = new List<Piece.Requirement>();

            for (int i = 0; i < originalReqs.Length; i++)
            {
                Piece.Requirement requirement = originalReqs[i];
                bool removed = false;
                // Only the first override with a matching name is used for this requirement (the
                // break below), so a Remove entry listed before an edit entry for the same item
                // wins, leaving the edit entry for the second pass.
                foreach (var overrideReq in overrideReqs)
                {
                    if (requirement.m_resItem.m_itemData.m_shared.m_name != overrideReq.Name)
                        continue;

                    if (overrideReq.Remove)
                    {
                        removed = true;
                    }
                    else
                    {
                        // Each field is overwritten only when the override set it, so unset values
                        // keep the original amount, per-level amount and recover flag.
                        if (overrideReq.AmountIsSet)
                            requirement.m_amount = overrideReq.Amount;

                        if (overrideReq.AmountPerLevelIsSet)
                            requirement.m_amountPerLevel = overrideReq.AmountPerLevel;

                        if (overrideReq.RecoverIsSet)
                            requirement.m_recover = overrideReq.Recover;
                    }

                    // Removals and edits both count as found, so neither is appended again in the
                    // second pass.
                    foundReqs.Add(overrideReq);
                    break;
                }

                if (removed)
                    continue;

                returnValue.Add(requirement);
            }

            // Equal counts let the ObjectDB lookups be skipped; with the default config, matching
            // only LeatherScraps and Wood gives 2 of 5, so the second pass runs.
            if (overrideReqs.Length == foundReqs.Count)
                return returnValue.ToArray();

            // Only entries still to be added are looked up here. Prefab lookup is by ObjectDB
            // prefab name, not the shared name used for matching above.
            foreach(var overrideReq in overrideReqs)
            {
                if (foundReqs.Contains(overrideReq))
                    continue;

                // A Remove entry with no existing match has nothing to remove and adds nothing.
                if (overrideReq.Remove)
                    continue;

                GameObject itemPrefab = ObjectDB.instance.GetItemPrefab(overrideReq.Name);
                ItemDrop itemDrop = itemPrefab == null ? null : itemPrefab.GetComponent<ItemDrop>();

                // A name with no ItemDrop is logged and skipped; the entries after it are still
                // handled.
                if (itemDrop == null)
                {
                    Debug.LogError($"Unable to find an {nameof(ItemDrop)} - nameContains:[{overrideReq.Name}]");
                    continue;
                }

                // The lookup happens before this check, so a missing prefab is logged even for an
                // entry that would not have been added.
                if (!overrideReq.AmountIsSet)
                    continue;

                // Appended entries follow the order of overrideReqs, after all surviving
                // originals.
                returnValue.Add(new Piece.Requirement()
                {
                    m_amount = overrideReq.Amount,
                    m_amountPerLevel = overrideReq.AmountPerLevel,
                    m_recover = overrideReq.Recover,
                    m_resItem = itemDrop,
                });
            }

            return returnValue.ToArray();
        }
    }
}
