/*
 * Holds the mod's settings as public static BepInEx ConfigEntry fields and exposes them to callers
 * through instance properties and Get methods on a ModConfig object. Each wrapper reads the
 * entry's Value at the moment it is called, so a later change to an entry shows up on the next
 * read. The entry fields and the static instance field are shared by every ModConfig object.
 * Nothing in this class assigns them, so they must be bound and set before any wrapper or the
 * GetInstance result is used. Callers can check IsInstanceMissing before calling GetInstance so
 * they do not work with a null object.
 */
using BepInEx.Configuration;
using UnityEngine;

namespace BetterWards.ConfigSync
{
    /// <summary>
    /// The wrappers are instance members but touch only static state, so every ModConfig object
    /// returns the same values. The instance field picks out the object that callers reach through
    /// GetInstance.
    /// </summary>
    public class ModConfig
    {
        /// <summary>
        /// Public and static, so any code can read or replace an entry. Each entry stays null until
        /// it is bound, and a wrapper that reads a null entry throws a NullReferenceException.
        /// </summary>
        public static ConfigEntry<bool> wardEnabled;

        public static ConfigEntry<int> nexusID;

        /// <summary>
        /// Holds a UnityEngine KeyCode, so the value is a Unity key identifier rather than a text
        /// name.
        /// </summary>
        public static ConfigEntry<KeyCode> wardHotKey;

        public static ConfigEntry<bool> wardRangeEnabled;

        /// <summary>
        /// No bounds are applied to this float here; whatever the entry holds reaches callers of
        /// WardRange unchanged.
        /// </summary>
        public static ConfigEntry<float> wardRange;

        public static ConfigEntry<bool> wardHealthBoost;

        public static ConfigEntry<float> wardHealthBoostValue;

        public static ConfigEntry<bool> wardStaminaBoost;

        public static ConfigEntry<float> wardStaminaBoostValue;

        public static ConfigEntry<bool> wardPvEOnlyPerm;

        public static ConfigEntry<bool> pvpNotPerm;

        public static ConfigEntry<string> ctaMessage;

        public static ConfigEntry<bool> wardPvP;

        public static ConfigEntry<bool> showMarker;

        public static ConfigEntry<bool> wardStructures;

        public static ConfigEntry<bool> noTerrain;

        public static ConfigEntry<bool> noWeatherDmg;

        /// <summary>
        /// Kept as one raw string; GetItemNames does no splitting or trimming, so any list format
        /// is read by the caller.
        /// </summary>
        public static ConfigEntry<string> itemNames;

        public static ConfigEntry<bool> autoClose;

        public static ConfigEntry<bool> wardNotify;

        public static ConfigEntry<string> wardNotifyMessageEntry;

        public static ConfigEntry<string> wardNotifyMessageExit;

        /// <summary>
        /// These three counts go out through GetSilverReq, GetEggReq and GetCoreReq with no check
        /// here, so zero or negative values pass through as they are.
        /// </summary>
        public static ConfigEntry<int> silverReq;

        public static ConfigEntry<int> eggReq;

        public static ConfigEntry<int> coreReq;

        public static ConfigEntry<bool> wardCostIncreaseEnabled;

        public static ConfigEntry<bool> wardNoDeathPen;

        public static ConfigEntry<bool> fireplaceUnlimited;

        public static ConfigEntry<string> fireSources;

        public static ConfigEntry<bool> wardHeal;

        public static ConfigEntry<int> wardHealAmount;

        public static ConfigEntry<bool> disablePickup;

        public static ConfigEntry<bool> pushout;

        public static ConfigEntry<bool> adminAutoPerm;

        public static ConfigEntry<bool> itemStandInteraction;

        public static ConfigEntry<bool> portalInteraction;

        public static ConfigEntry<bool> noTeleport;

        public static ConfigEntry<bool> pickableInteraction;

        public static ConfigEntry<bool> itemInteraction;

        public static ConfigEntry<bool> enableBubble;

        public static ConfigEntry<float> wardDamageReduction;

        public static ConfigEntry<float> wardDamageIncrease;

        public static ConfigEntry<int> raidablePlayersNeeded;

        public static ConfigEntry<bool> raidProtection;

        public static ConfigEntry<bool> autoRepair;

        public static ConfigEntry<float> autoRepairAmount;

        /// <summary>
        /// Five groups of three string entries that share a naming pattern. Each getter below
        /// returns its string as stored, so any parsing is left to the caller.
        /// </summary>
        public static ConfigEntry<string> itemReqsGS;

        public static ConfigEntry<string> itemRecoGS;

        public static ConfigEntry<string> itemAmouGS;

        public static ConfigEntry<string> itemReqsW1;

        public static ConfigEntry<string> itemRecoW1;

        public static ConfigEntry<string> itemAmouW1;

        public static ConfigEntry<string> itemReqsW2;

        public static ConfigEntry<string> itemRecoW2;

        public static ConfigEntry<string> itemAmouW2;

        public static ConfigEntry<string> itemReqsW3;

        public static ConfigEntry<string> itemRecoW3;

        public static ConfigEntry<string> itemAmouW3;

        public static ConfigEntry<string> itemReqsW4;

        public static ConfigEntry<string> itemRecoW4;

        public static ConfigEntry<string> itemAmouW4;

        public static ConfigEntry<bool> shipInteraction;

        /// <summary>
        /// Each damage value is paired with one suffix and has its own getter. None of them is
        /// clamped or scaled here.
        /// </summary>
        public static ConfigEntry<float> poisonDamageW1;

        public static ConfigEntry<float> lightningDamageW2;

        public static ConfigEntry<float> fireDamageW3;

        public static ConfigEntry<float> frostDamageW4;

        public static ConfigEntry<bool> noFoodDrain;

        /// <summary>
        /// Shared reference returned by GetInstance. It is null until some other code sets it.
        /// </summary>
        internal static ModConfig instance;

        /// <summary>
        /// Expression-bodied, so each access reads the entry again instead of keeping a copy. A
        /// change to the entry's Value is therefore seen at once.
        /// </summary>
        internal bool WardEnabled => wardEnabled.Value;

        internal int NexusID => nexusID.Value;

        internal KeyCode WardHotKey => wardHotKey.Value;

        internal bool WardRangeEnabled => wardRangeEnabled.Value;

        internal float WardRange => wardRange.Value;

        internal bool WardHealthBoost => wardHealthBoost.Value;

        internal float WardHealthBoostValue => wardHealthBoostValue.Value;

        internal bool WardStaminaBoost => wardStaminaBoost.Value;

        internal float WardStaminaBoostValue => wardStaminaBoostValue.Value;

        internal bool WardPvEOnlyPerm => wardPvEOnlyPerm.Value;

        /// <summary>
        /// Settings are exposed both as properties and as Get methods. Both forms read Value the
        /// same way, so which one a caller uses does not change the result.
        /// </summary>
        internal string GetCtaMessage()
        {
            return ctaMessage.Value;
        }

        internal bool GetPvpNotPerm()
        {
            return pvpNotPerm.Value;
        }

        internal bool WardPvP => wardPvP.Value;

        internal bool ShowMarker => showMarker.Value;

        /// <summary>
        /// Reads the wardStructures entry, so the property name and the entry name differ for the
        /// same setting.
        /// </summary>
        internal bool IndestructibleItems => wardStructures.Value;

        internal bool NoWeatherDmg => noWeatherDmg.Value;

        internal string GetItemNames()
        {
            return itemNames.Value;
        }

        internal bool GetAutoClose()
        {
            return autoClose.Value;
        }

        internal bool WardNotify => wardNotify.Value;

        internal string GetWardNotifyMessageEntry()
        {
            return wardNotifyMessageEntry.Value;
        }

        internal string GetWardNotifyMessageExit()
        {
            return wardNotifyMessageExit.Value;
        }

        /// <summary>
        /// Returns the stored int without a range check. For example, an entry set to 0 comes back
        /// as 0.
        /// </summary>
        internal int GetSilverReq()
        {
            return silverReq.Value;
        }

        internal int GetEggReq()
        {
            return eggReq.Value;
        }

        internal int GetCoreReq()
        {
            return coreReq.Value;
        }

        internal bool GetWardCostIncreaseEnabled()
        {
            return wardCostIncreaseEnabled.Value;
        }

        internal bool WardNoDeathPen => wardNoDeathPen.Value;

        internal bool FireplaceUnlimited => fireplaceUnlimited.Value;

        internal string FireSources => fireSources.Value;

        /// <summary>
        /// Each of these fifteen getters returns its string unchanged, including an empty string if
        /// the entry holds one.
        /// </summary>
        internal string GetItemReqsGS()
        {
            return itemReqsGS.Value;
        }

        internal string GetItemRecoGS()
        {
            return itemRecoGS.Value;
        }

        internal string GetItemAmouGS()
        {
            return itemAmouGS.Value;
        }

        internal string GetItemReqsW1()
        {
            return itemReqsW1.Value;
        }

        internal string GetItemRecoW1()
        {
            return itemRecoW1.Value;
        }

        internal string GetItemAmouW1()
        {
            return itemAmouW1.Value;
        }

        internal string GetItemReqsW2()
        {
            return itemReqsW2.Value;
        }

        internal string GetItemRecoW2()
        {
            return itemRecoW2.Value;
        }

        internal string GetItemAmouW2()
        {
            return itemAmouW2.Value;
        }

        internal string GetItemReqsW3()
        {
            return itemReqsW3.Value;
        }

        internal string GetItemRecoW3()
        {
            return itemRecoW3.Value;
        }

        internal string GetItemAmouW3()
        {
            return itemAmouW3.Value;
        }

        internal string GetItemReqsW4()
        {
            return itemReqsW4.Value;
        }

        internal string GetItemRecoW4()
        {
            return itemRecoW4.Value;
        }

        internal string GetItemAmouW4()
        {
            return itemAmouW4.Value;
        }

        /// <summary>
        /// The four damage getters each map to exactly one entry, so changing one value affects
        /// only the getter named with the same suffix.
        /// </summary>
        internal float GetPoisonDamageW1()
        {
            return poisonDamageW1.Value;
        }

        internal float GetLightningDamageW2()
        {
            return lightningDamageW2.Value;
        }

        internal float GetFireDamageW3()
        {
            return fireDamageW3.Value;
        }

        internal float GetFrostDamageW4()
        {
            return frostDamageW4.Value;
        }

        /// <summary>
        /// Pairs with GetWardHealAmount below. The two are read independently, so the amount is
        /// returned even when this flag is false.
        /// </summary>
        internal bool GetWardHeal()
        {
            return wardHeal.Value;
        }

        internal int GetWardHealAmount()
        {
            return wardHealAmount.Value;
        }

        internal bool DisablePickup => disablePickup.Value;

        internal bool Pushout => pushout.Value;

        internal bool AdminAutoPerm => adminAutoPerm.Value;

        internal bool GetItemStandInteraction()
        {
            return itemStandInteraction.Value;
        }

        internal bool GetPortalInteraction()
        {
            return portalInteraction.Value;
        }

        internal bool NoTeleport => noTeleport.Value;

        internal bool GetPickableInteraction()
        {
            return pickableInteraction.Value;
        }

        internal bool GetItemInteraction()
        {
            return itemInteraction.Value;
        }

        internal bool EnableBubble => enableBubble.Value;

        internal float WardDamageReduction => wardDamageReduction.Value;

        internal float WardDamageIncrease => wardDamageIncrease.Value;

        /// <summary>
        /// Returns the stored count as is. Any comparison against a player count happens in the
        /// caller.
        /// </summary>
        internal int RaidablePlayersNeeded => raidablePlayersNeeded.Value;

        internal bool RaidProtection => raidProtection.Value;

        internal bool AutoRepair => autoRepair.Value;

        internal float AutoRepairAmount => autoRepairAmount.Value;

        internal bool GetShipInteraction()
        {
            return shipInteraction.Value;
        }

        internal bool NoFoodDrain => noFoodDrain.Value;

        /// <summary>
        /// Lets callers test for a null instance before calling GetInstance, which returns the
        /// field without any check.
        /// </summary>
        internal static bool IsInstanceMissing()
        {
            return instance == null;
        }

        /// <summary>
        /// Returns the shared instance directly. The result is null while IsInstanceMissing is
        /// true.
        /// </summary>
        internal static ModConfig GetInstance()
        {
            return instance;
        }
    }
}
