/*
 * Describes per-piece overrides that UpdateReqs applies to a Piece: placement flags plus changes
 * to its item requirements. One instance is reached through the static Current property, which
 * UpdateReqs.UpdatePiece reads without a null check, so it must be assigned before any piece is
 * updated. Each optional value is a property whose setter also raises a matching IsSet flag. That
 * lets the applier tell a value left at its default from one deliberately set to false or zero.
 */
using BepInEx;
using UnityEngine;
using Configuration = BepInEx.Configuration;

namespace BetterWards.PatchClasses
{
    public class CostConfig
    {
        /// <summary>
        /// Starts null; within this class it is only assigned through the Current setter.
        /// </summary>
        private static CostConfig _Current;

        public static CostConfig Current
        {
            get { return CostConfig._Current; }
            set { CostConfig._Current = value; }
        }

        public bool IsEnabled
        {
            get { return this._IsEnabled; }
            set { this._IsEnabled = value; }
        }

        /// <summary>
        /// Builds the default override set: five pieces, each given the same ordered requirement
        /// list.
        /// </summary>
        public CostConfig()
        {
            this._IsEnabled = true;

            // Order inside each Requirements array matters, because UpdateReqs.Update matches each
            // existing requirement against only the first entry with the same name. If the piece's
            // original Wood requirement has the shared name "Wood", the Remove entry is that first
            // match, so it is dropped. The later Wood entry with Amount 30 then stays unmatched
            // and is appended as a new requirement, provided ObjectDB finds a prefab called
            // "Wood".
            this.PieceOverrides = new PieceOverride[]
            {
                new PieceOverride()
                {
                    Name = "$piece_workbench",
                    Requirements = new OverrideReq[]
                    {
                        // remove resources 
                        new OverrideReq() { Name = "LeatherScraps", Remove = true },
                        new OverrideReq() { Name = "Wood", Remove = true },

                        // add `Resin` to recipe
                        new OverrideReq() { Name = "Resin", Amount = 25, Recover = true },

                        new OverrideReq() { Name = "UnknownItem", Amount = 2 },

                        // add `Wood` back to recipe
                        new OverrideReq() { Name = "Wood", Amount = 30, Recover = true },
                    },
                },
                new PieceOverride()
                {
                    Name = "$piece_cookingstation",
                    Requirements = new OverrideReq[]
                    {
                        // remove resources 
                        new OverrideReq() { Name = "LeatherScraps", Remove = true },
                        new OverrideReq() { Name = "Wood", Remove = true },

                        // add `Resin` to recipe
                        new OverrideReq() { Name = "Resin", Amount = 25, Recover = true },

                        new OverrideReq() { Name = "UnknownItem", Amount = 2 },

                        // add `Wood` back to recipe
                        new OverrideReq() { Name = "Wood", Amount = 30, Recover = true },
                    },
                },
                new PieceOverride()
                {
                    Name = "$piece_forge",
                    Requirements = new OverrideReq[]
                    {
                        // remove resources 
                        new OverrideReq() { Name = "LeatherScraps", Remove = true },
                        new OverrideReq() { Name = "Wood", Remove = true },

                        // add `Resin` to recipe
                        new OverrideReq() { Name = "Resin", Amount = 25, Recover = true },

                        new OverrideReq() { Name = "UnknownItem", Amount = 2 },

                        // add `Wood` back to recipe
                        new OverrideReq() { Name = "Wood", Amount = 30, Recover = true },
                    },
                },
                new PieceOverride()
                {
                    Name = "$piece_stonecutter",
                    Requirements = new OverrideReq[]
                    {
                        // remove resources 
                        new OverrideReq() { Name = "LeatherScraps", Remove = true },
                        new OverrideReq() { Name = "Wood", Remove = true },

                        // add `Resin` to recipe
                        new OverrideReq() { Name = "Resin", Amount = 25, Recover = true },

                        new OverrideReq() { Name = "UnknownItem", Amount = 2 },

                        // add `Wood` back to recipe
                        new OverrideReq() { Name = "Wood", Amount = 30, Recover = true },
                    },
                },
                new PieceOverride()
                {
                    Name = "$piece_artisanstation",
                    Requirements = new OverrideReq[]
                    {
                        // remove resources 
                        new OverrideReq() { Name = "LeatherScraps", Remove = true },
                        new OverrideReq() { Name = "Wood", Remove = true },

                        // add `Resin` to recipe
                        new OverrideReq() { Name = "Resin", Amount = 25, Recover = true },

                        new OverrideReq() { Name = "UnknownItem", Amount = 2 },

                        // add `Wood` back to recipe
                        new OverrideReq() { Name = "Wood", Amount = 30, Recover = true },
                    },
                },
            };
        }
        private bool _IsEnabled;

        /// <summary>
        /// One entry per piece, matched against Piece.m_name; UpdateReqs.UpdatePiece stops at the
        /// first entry whose Name matches, so a later entry with the same name has no effect.
        /// </summary>
        public PieceOverride[] PieceOverrides;

        /// <summary>
        /// Override for one piece; any flag that was never set leaves the piece's own value as it
        /// was.
        /// </summary>
        public class PieceOverride
        {
            public string Name;

            public bool Enabled
            {
                get { return this._Enabled; }
                set
                {
                    this._Enabled = value;
                    this.EnabledIsSet = true;
                }
            }
            private bool _Enabled;
            /// <summary>
            /// Raised by the Enabled setter; UpdatePiece copies Enabled onto the piece only when
            /// this is true, so an override that never sets Enabled keeps the piece's m_enabled.
            /// </summary>
            public bool EnabledIsSet;

            public bool GroundOnly
            {
                get { return this._GroundOnly; }
                set
                {
                    this._GroundOnly = value;
                    this.GroundOnlyIsSet = true;
                }
            }
            private bool _GroundOnly;
            public bool GroundOnlyIsSet;

            public bool NotOnWood
            {
                get { return this._NotOnWood; }
                set
                {
                    this._NotOnWood = value;
                    this.NotOnWoodIsSet = true;
                }
            }
            private bool _NotOnWood;
            public bool NotOnWoodIsSet;

            /// <summary>
            /// A null or empty array leaves the piece's resources unchanged and only the flags
            /// above are applied.
            /// </summary>
            public OverrideReq[] Requirements;
        }

        /// <summary>
        /// One requirement change, matched by Name: against an existing requirement's shared item
        /// name when editing or removing, and against the ObjectDB prefab name when adding.
        /// </summary>
        public class OverrideReq
        {
            public string Name;

            public int Amount
            {
                get { return this._Amount; }
                set
                {
                    this._Amount = value;
                    this.AmountIsSet = true;
                }
            }
            private int _Amount;
            /// <summary>
            /// When editing, m_amount is overwritten only if this is true; when adding, an entry
            /// without it is skipped after its prefab lookup.
            /// </summary>
            public bool AmountIsSet;

            /// <summary>
            /// For an appended requirement this value is copied even if never set, which gives 0.
            /// </summary>
            public int AmountPerLevel
            {
                get { return this._AmountPerLevel; }
                set
                {
                    this._AmountPerLevel = value;
                    this.AmountPerLevelIsSet = true;
                }
            }
            private int _AmountPerLevel;
            public bool AmountPerLevelIsSet;

            /// <summary>
            /// Like AmountPerLevel, copied unconditionally when the requirement is appended, so an
            /// unset Recover yields false there.
            /// </summary>
            public bool Recover
            {
                get { return this._Recover; }
                set
                {
                    this._Recover = value;
                    this.RecoverIsSet = true;
                }
            }
            private bool _Recover;
            public bool RecoverIsSet;

            /// <summary>
            /// Remove has no IsSet flag: true drops a matching existing requirement and is ignored
            /// when nothing matches; false means the entry edits or adds.
            /// </summary>
            public bool Remove;
        }
    }
}
