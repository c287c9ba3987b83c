/*
 * Lets players ride tamed creatures by patching the game with Harmony. Holding a modifier key
 * while interacting with a tamed Lox, Boar, Wolf or configured custom creature seats the local
 * player on an invisible MountPoint child, which is created when the creature wakes. A Lox can
 * also seat a second player on a PassengerMountPoint. While riding, the player's movement input is
 * turned into a world direction and sent by routed RPC to the client that owns the creature, which
 * steers it after its AI has been switched off. The static isMounted, isPassenger and mount fields
 * hold the local riding state shared by every patch, and rider and passenger ZDOIDs on the
 * creature's ZDO tell other clients a seat is taken.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using System.Collections.Generic;
using UnityEngine;

namespace MountUp
{
    [BepInPlugin("Ralnelor.MountUp", "Mount Up", "1.1.1")]
    [BepInProcess("valheim.exe")]
    public class Mount : BaseUnityPlugin
    {
        /// <summary>
        /// Shares its id with the plugin GUID, and UnpatchAll in OnDestroy passes this id so only
        /// patches made by this instance are removed.
        /// </summary>
        private readonly Harmony harmony = new Harmony("Ralnelor.MountUp");

        /// <summary>
        /// Per-species switches read by the Interact prefix; custom mounts have no switch of their
        /// own and are gated only by customMountsEnabled.
        /// </summary>
        private static ConfigEntry<bool> canMountLox;
        private static ConfigEntry<bool> canMountBoar;
        private static ConfigEntry<bool> canMountWolf;
        private static ConfigEntry<bool> canMountPlayer;
        private static ConfigEntry<bool> loxPassenger;
        /// <summary>
        /// Must be held while pressing interact; without it the game's normal interaction runs
        /// unchanged.
        /// </summary>
        private static ConfigEntry<KeyCode> mountModifierKey;

        /// <summary>
        /// When off, neither the CheckRun drain nor the no-stamina run cancel in SetControls
        /// happens.
        /// </summary>
        private static ConfigEntry<bool> runningMountsUseStamina;
        /// <summary>
        /// Multipliers on a base drain of 5 per second in CheckRun; for example 0.5 gives 2.5 per
        /// second before status effects adjust it.
        /// </summary>
        private static ConfigEntry<float> LoxStaminaModifier;
        private static ConfigEntry<float> BoarStaminaModifier;
        private static ConfigEntry<float> WolfStaminaModifier;

        private static ConfigEntry<bool> customMountsEnabled;
        /// <summary>
        /// Read only in Awake to decide how many CustomMount sections to bind, so a later change
        /// has no effect until Awake runs again.
        /// </summary>
        private static ConfigEntry<int> customMountCount;
        /// <summary>
        /// Maps a custom prefab name, without the clone suffix, to its zero-based index in the
        /// parallel custom lists below.
        /// </summary>
        private static Dictionary<string, int> mountNameDict;
        private static List<ConfigEntry<string>> customMountNames;
        /// <summary>
        /// Picks which preset seat offset a custom mount uses; Custom keeps whatever MountPoint
        /// vector is in the config.
        /// </summary>
        private enum MountPointType
        {
            Lox,
            Wolf,
            Boar,
            Custom
        }
        /// <summary>
        /// The four custom lists are parallel: index i - 1 in each holds the entries of section
        /// CustomMount i.
        /// </summary>
        private static List<ConfigEntry<MountPointType>> customMountPointTypes;
        private static List<ConfigEntry<Vector3>> customMountPoints;
        private static List<ConfigEntry<float>> customStaminaModifier;

        public static ManualLogSource logger;

        /// <summary>
        /// Local player state; Interact seats only when both flags are false, so it never sets both
        /// at once.
        /// </summary>
        public static bool isMounted = false;
        public static bool isPassenger = false;
        /// <summary>
        /// The creature the local player is on, as rider or passenger, or null when on foot.
        /// </summary>
        public static Character mount;

        /// <summary>
        /// Seat offsets in the local space of the creature's visual, multiplied by the level scale
        /// in Tameable.Awake.
        /// </summary>
        private static Vector3 loxMountPos = new Vector3(0f, 2.989f, 1.27f);
        private static Vector3 loxPassengerPos = new Vector3(0f, 2.54f, -0.36f);
        private static Vector3 boarMountPos = new Vector3(0f, 0.406f, 0f);
        private static Vector3 wolfMountPos = new Vector3(0f, 0.541f, 0.257f);

        /// <summary>
        /// Binds every config entry and builds the custom mount tables, then applies all Harmony
        /// patches in this assembly; those patches read the tables whenever a creature wakes or is
        /// interacted with.
        /// </summary>
        private void Awake()
        {
            // CONFIGURATION BINDINGS
            canMountLox = Config.Bind("General", "CanMountLox", true, "Can Lox be mounted");
            canMountWolf = Config.Bind("General", "CanMountWolf", true, "Can Wolves be mounted");
            canMountBoar = Config.Bind("General", "CanMountBoar", true, "Can Boars be mounted");
            canMountPlayer = Config.Bind("General", "CanMountPlayer", false, "Experimental: Can Players be mounted");

            loxPassenger = Config.Bind("General", "LoxPassenger", true, "Can Lox carry a second passenger");
            mountModifierKey = Config.Bind<KeyCode>("General", "MountModifierKey", KeyCode.LeftShift, "This key plus your interact key will attempt to mount");

            runningMountsUseStamina = Config.Bind("Stamina", "RunningMountsUseStamina", false, "If you run with a mount, it uses Stamina");
            LoxStaminaModifier = Config.Bind<float>("Stamina", "LoxStaminaModifier", 0.5f, "Modifier to stamina usage with running Lox");
            WolfStaminaModifier = Config.Bind<float>("Stamina", "WolfStaminaModifier", 0.75f, "Modifier to stamina usage with running Wolf");
            BoarStaminaModifier = Config.Bind<float>("Stamina", "BoarStaminaModifier", 1f, "Modifier to stamina usage with running Boar");

            customMountsEnabled = Config.Bind("CustomMounts", "EnableCustomMounts", false, "Enable Custom Mounts");
            customMountCount = Config.Bind("CustomMounts", "CustomMountCount", 0, "Number of Custom Mounts to read from config");

            mountNameDict = new Dictionary<string, int>();

            //read custom mount prefabs from config
            customMountNames = new List<ConfigEntry<string>>();
            customMountPointTypes = new List<ConfigEntry<MountPointType>>();
            customMountPoints = new List<ConfigEntry<Vector3>>();
            customStaminaModifier = new List<ConfigEntry<float>>();

            // One-based loop so sections read CustomMount 1, 2 and so on, while the lists are
            // indexed with i - 1; a count of zero or less binds nothing.
            for (int i = 1; i <= customMountCount.Value; i++)
            {
                // The default name is the section title itself, so an unedited entry only matches
                // a prefab with that literal name.
                customMountNames.Add(
                  Config.Bind(string.Format("CustomMount {0}", i), "Name", string.Format("CustomMount {0}", i), "Custom Mount Prefab Name")
                );
                // Names must be unique because Dictionary.Add rejects a key that is already
                // present.
                mountNameDict.Add(customMountNames[i - 1].Value, i - 1);

                customMountPointTypes.Add(
                    Config.Bind(string.Format("CustomMount {0}", i), "MountPointType", MountPointType.Custom, "Mount point Type")
                  );

                // Preset offset for the chosen type; it stays zero for Custom and then only serves
                // as the default of a fresh MountPoint entry.
                Vector3 newMountPoint = Vector3.zero;
                switch (customMountPointTypes[i - 1].Value)
                {
                    case MountPointType.Lox:
                        newMountPoint = loxMountPos;
                        break;
                    case MountPointType.Wolf:
                        newMountPoint = wolfMountPos;
                        break;
                    case MountPointType.Boar:
                        newMountPoint = boarMountPos;
                        break;
                }
                customMountPoints.Add(
                  Config.Bind(string.Format("CustomMount {0}", i), "MountPoint", newMountPoint, "Mount points")
                );
                customStaminaModifier.Add(
                    Config.Bind(string.Format("CustomMount {0}", i), "StaminaModifier", 1f, "Stamina Modifier (Note: Requires RunningMountsUseStamina to be true to have an effect")
                );

                // For a preset type the stored MountPoint is overwritten with the preset, so hand
                // edits to it do not last; for example type Wolf always yields (0, 0.541, 0.257).
                if (customMountPointTypes[i - 1].Value != MountPointType.Custom)
                {
                    customMountPoints[i - 1].Value = newMountPoint;
                }
            }

            // patch all dem methods
            harmony.PatchAll();
            logger = this.Logger;

        }

        /// <summary>
        /// Removes this plugin's patches and clears the riding state so no static reference to a
        /// creature remains.
        /// </summary>
        private void OnDestroy()
        {
            harmony.UnpatchAll(harmony.Id);
            isMounted = false;
            isPassenger = false;
            mount = null;
        }

        /// <summary>
        /// Registers the three routed RPCs once the game starts; senders always route them to the
        /// creature's owner, so the handlers run there.
        /// </summary>
        [HarmonyPatch(typeof(Game), "Start")]
        private static class Game_Start_Patch
        {
            private static void Postfix()
            {
                // Argument types must match the object arrays sent from SetControls: ZDOID, move
                // direction, run flag.
                ZRoutedRpc.instance.Register<ZDOID, Vector3, bool>("MountControl", Tameable_Awake_Patch.RPC_MountControl);
                ZRoutedRpc.instance.Register<ZDOID>("Mount", Tameable_Awake_Patch.RPC_Mount);
                ZRoutedRpc.instance.Register<ZDOID>("Unmount", Tameable_Awake_Patch.RPC_Unmount);
            }
        }

        /////////////////////////////////////////////////////////
        //INSTANTIATING MOUNT POINT OBJECTS WHEN CHARACTER LOADS
        /////////////////////////////////////////////////////////

        [HarmonyPatch(typeof(Tameable), "Awake")]
        private static class Tameable_Awake_Patch
        {
            /// <summary>
            /// A jump happens only once this reaches the creature AI's jump interval, and each jump
            /// resets it to zero; it is shared by every steered creature.
            /// </summary>
            private static float m_jumpTimer;

            /// <summary>
            /// Runs after each Tameable wakes and, for a rideable species, adds seat objects under
            /// the creature's visual. The passenger point is created before the MountPoint, so
            /// MountPoint is the last child and PassengerMountPoint the one before it; the Interact
            /// prefix finds both by that position.
            /// </summary>
            private static void Postfix(ref Tameable __instance, ZNetView ___m_nview)
            {

                // Only creatures with a Humanoid component get seats; others return unchanged.
                Character character = __instance.GetComponentInChildren<Humanoid>();

                if (character == null)
                {
                    return;
                }

                // Drops the seven-character "(Clone)" suffix that Unity adds to instantiated
                // prefabs, so "Lox(Clone)" becomes "Lox".
                string name = __instance.name.Substring(0, __instance.name.Length - 7);
                if (name != "Lox" && name != "Boar" && name != "Wolf")
                {
                    // A non-standard name is accepted only when custom mounts are on and the name
                    // was listed in config.
                    if (!customMountsEnabled.Value || !mountNameDict.ContainsKey(name))
                    {
                        return;
                    }
                }

                LevelEffects levelEffects = __instance.GetComponentInChildren<LevelEffects>();
                float levelScale = 1f;

                // TAMED LOX PASSENGER
                if (levelEffects && character.GetLevel() > 1)
                {
                    // Seats scale with creature size: level 1 keeps 1, and level N uses level
                    // setup N - 2, capped at the last setup. For example, with two setups level 3
                    // reads index 1, and level 5 also reads index 1.
                    int level = Mathf.Min(levelEffects.m_levelSetups.Count + 1, character.GetLevel());
                    levelScale = levelEffects.m_levelSetups[level - 2].m_scale;
                }
                // Only Lox get a passenger seat, and it is created whatever LoxPassenger says,
                // since that option is checked at interaction time.
                if (name.Equals("Lox"))
                {
                    GameObject passengerMountPoint = new GameObject("PassengerMountPoint");
                    // Parented to the visual so the seat follows the creature's model as it moves
                    // and turns.
                    passengerMountPoint.transform.parent = character.GetVisual().transform;

                    passengerMountPoint.transform.rotation = __instance.transform.rotation;
                    passengerMountPoint.transform.localPosition = loxPassengerPos * levelScale;
                }

                // MOUNTING THE MOUNT
                GameObject mountPoint = new GameObject("MountPoint");
                // Created after the passenger point, so it ends up as the visual's last child.
                mountPoint.transform.parent = character.GetVisual().transform;

                mountPoint.transform.rotation = __instance.transform.rotation;
                Vector3 vector = Vector3.zero;
                switch (name)
                {
                    case "Lox":
                        vector = loxMountPos;
                        break;
                    case "Boar":
                        vector = boarMountPos;
                        break;
                    case "Wolf":
                        vector = wolfMountPos;
                        break;
                    // Custom mounts use their configured vector; a name with no match keeps zero,
                    // placing the seat at the visual's origin.
                    default:
                        if (customMountsEnabled.Value && customMountCount.Value > 0 && mountNameDict.ContainsKey(name))
                        {
                            vector = customMountPoints[mountNameDict[name]].Value;
                        }
                        break;
                }
                mountPoint.transform.localPosition = vector * levelScale;
            }

            /// <summary>
            /// Runs on the creature's owner and turns off its BaseAI so its own AI no longer drives
            /// it and only MountControl input moves it.
            /// </summary>
            public static void RPC_Mount(long sender, ZDOID characterID)
            {

                GameObject gameObject = ZNetScene.instance.FindInstance(characterID);
                if (gameObject != null)
                {
                    Character character = gameObject.GetComponent<Character>();
                    if (character)
                    {
                        character.GetBaseAI().enabled = false;
                    }
                }
            }

            /// <summary>
            /// Reverses RPC_Mount and gives the AI a fresh patrol point before it resumes.
            /// </summary>
            public static void RPC_Unmount(long sender, ZDOID characterID)
            {

                GameObject gameObject = ZNetScene.instance.FindInstance(characterID);
                if (gameObject != null)
                {
                    Character character = gameObject.GetComponent<Character>();
                    if (character)
                    {
                        character.GetBaseAI().enabled = true;
                        character.GetBaseAI().SetPatrolPoint();
                    }
                }
            }
            /// <summary>
            /// Applies one rider input sample on the owner: a non-zero direction steers, and a zero
            /// one halts the creature.
            /// </summary>
            public static void RPC_MountControl(long sender, ZDOID characterID, Vector3 movedir, bool run)
            {
                GameObject gameObject = ZNetScene.instance.FindInstance(characterID);
                if (gameObject == null)
                {
                    return;
                }
                Character character = gameObject.GetComponent<Character>();
                if (character)
                {
                    if (movedir != Vector3.zero)
                    {
                        MoveTowards(character, movedir, run);
                        return;
                    }
                    else
                    {
                        StopMoving(character);
                    }
                }
            }

            // MOVEMENT CONTROL (NEEDED FOR MOUNTS)
            private static void MoveTowards(Character character, Vector3 dir, bool run)
            {
                // Smooth movers always move along their current forward at a speed reduced by the
                // turn angle. Other creatures move along the requested direction only when already
                // facing within m_moveMinAngle.
                dir = dir.normalized;
                LookTowards(character, dir);
                if (character.GetBaseAI().m_smoothMovement)
                {
                    float angle = Vector3.Angle(dir, character.GetVisual().transform.forward);
                    // Example: a 45 degree gap with m_moveMinAngle 90 gives speed 0.5; a gap of 90
                    // or more gives 0, so the creature only turns.
                    float speed = 1f - Mathf.Clamp01(angle / character.GetBaseAI().m_moveMinAngle);
                    Vector3 moveDir = character.GetVisual().transform.forward * speed;
                    // Keeps the requested vertical part, which matters for flying creatures whose
                    // look direction is not flattened in SetControls.
                    moveDir.y = dir.y;
                    character.SetMoveDir(moveDir);
                    character.SetRun(run);
                    if (character.GetBaseAI().m_jumpInterval > 0f && m_jumpTimer >= character.GetBaseAI().m_jumpInterval)
                    {
                        m_jumpTimer = 0f;
                        character.Jump();
                        return;
                    }
                    return;
                }
                else if (IsLookingTowards(character, dir, character.GetBaseAI().m_moveMinAngle))
                {
                    // Facing close enough, so it moves straight along the requested direction.
                    character.SetMoveDir(dir);
                    character.SetRun(run);
                    if (character.GetBaseAI().m_jumpInterval > 0f && m_jumpTimer >= character.GetBaseAI().m_jumpInterval)
                    {
                        m_jumpTimer = 0f;
                        character.Jump();
                    }
                }
                else
                {
                    StopMoving(character);
                }
            }

            /// <summary>
            /// Zeroes movement and points the look direction along the visual's current forward, so
            /// the creature holds its heading.
            /// </summary>
            private static void StopMoving(Character character)
            {
                character.SetMoveDir(Vector3.zero);
                Vector3 dir = character.GetVisual().transform.forward;
                LookTowards(character, dir);
            }

            /// <summary>
            /// Compares horizontal headings only, by flattening both vectors, so slopes do not
            /// affect the test; it is true when the gap is strictly under minAngle.
            /// </summary>
            private static bool IsLookingTowards(Character character, Vector3 dir, float minAngle)
            {
                dir.y = 0f;
                Vector3 forward = character.GetVisual().transform.forward;
                forward.y = 0f;
                float angle = Vector3.Angle(dir, forward);
                return angle < minAngle;
            }

            private static void LookTowards(Character character, Vector3 dir)
            {
                character.SetLookDir(dir);
            }
        }

        /////////////////////////////////////
        // MOUNT INTERACTION
        /////////////////////////////////////

        [HarmonyPatch(typeof(Tameable), "Interact")]
        private class Tameable_Interact_Patch
        {
            /// <summary>
            /// Returning false skips the game's Interact, which happens only after a player has
            /// been seated; every other path returns true, so the normal interaction still runs.
            /// Hold interactions are passed straight through.
            /// </summary>
            static bool Prefix(ref Humanoid user, ref bool hold, ZNetView ___m_nview, Character ___m_character)
            {
                if (hold)
                {
                    return true;
                }
                if (!___m_nview.IsValid())
                {
                    return true;
                }
                string name = ___m_character.name.Substring(0, ___m_character.name.Length - 7);
                string hoverName = ___m_character.GetHoverName();

                // A tamed creature qualifies if its species switch is on, or if it is a listed
                // custom mount while custom mounts are enabled.
                if (___m_character.IsTamed() && ((name.Equals("Lox") && canMountLox.Value) || (name.Equals("Boar") && canMountBoar.Value) || (name.Equals("Wolf") && canMountWolf.Value) || (customMountsEnabled.Value && mountNameDict.ContainsKey(name))))
                {
                    logger.LogInfo(user.GetHoverName() + " wants to interact with " + ___m_character.GetHoverName());
                    // Without the modifier key, or while already riding or a passenger, the game's
                    // normal interaction runs.
                    if (Input.GetKey(mountModifierKey.Value) && !isMounted && !isPassenger)
                    {
                        logger.LogInfo(user.GetHoverName() + " wants to mount " + ___m_character.GetHoverName());

                        GameObject visual = ___m_character.GetVisual();

                        Vector3 cameraOffset = new Vector3(0f, 0f, 0f);
                        string animTrigger = "attach_chair";

                        // Seats are found by their position among the visual's children, as laid
                        // down in Tameable.Awake; a creature without seats fails here.
                        if (visual.transform.childCount == 0)
                        {
                            logger.LogWarning("Mount Point structure not constructed correctly - Fail to mount");
                            return true;
                        }
                        Transform childMountPoint = visual.transform.GetChild(visual.transform.childCount - 1);
                        if (!childMountPoint.name.Equals("MountPoint"))
                        {
                            logger.LogWarning("Mount Point structure not constructed correctly - Fail to mount");
                            return true;
                        }

                        // Try and find a passenger mount point, if it exists
                        Transform passengerMountPoint = null;
                        // The second-to-last child is only a candidate, and its name is checked
                        // before passenger seating.
                        if (visual.transform.childCount >= 2)
                        {
                            passengerMountPoint = visual.transform.GetChild(visual.transform.childCount - 2);
                        }

                        // The driver seat is tried first; a passenger seat is offered only when
                        // the driver seat is held by someone nearby.
                        if (CanMount(user, ___m_character))
                        {
                            logger.LogInfo(user.GetHoverName() + " is mounting " + ___m_character.GetHoverName());

                            // isMounted is set before AttachStart so the AttachStart prefix sees
                            // it and shrinks the player's collider.
                            isMounted = true;
                            user.AttachStart(childMountPoint, false, false, animTrigger, cameraOffset);
                            mount = ___m_character;
                            ZDO zdo = ZDOMan.instance.GetZDO(___m_character.GetZDOID());
                            // Records the rider on the creature's ZDO so CanMount on other clients
                            // treats the seat as taken.
                            zdo.Set("rider", user.GetZDOID());
                            // Asks the owner to switch off the creature's AI; the local copy's AI
                            // is also disabled directly on the next line.
                            ZRoutedRpc.instance.InvokeRoutedRPC(___m_character.GetOwner(), "Mount", new object[]
                            {
                            mount.GetZDOID()
                            });
                            mount.GetBaseAI().enabled = false;
                            return false;
                        }
                        else
                        {
                            // Only the exact Lox clone name can take a passenger, so custom mounts
                            // using the Lox seat type cannot.
                            if (___m_character.name.Equals("Lox(Clone)") && loxPassenger.Value && CanRide(user, ___m_character))
                            {
                                logger.LogInfo(user.GetHoverName() + " is riding passenger on " + ___m_character.GetHoverName());

                                if (passengerMountPoint == null)
                                {
                                    logger.LogWarning("Mount Point structure not constructed correctly - Fail to Ride");
                                    return true;
                                }

                                if (!passengerMountPoint.name.Equals("PassengerMountPoint"))
                                {
                                    logger.LogWarning("Mount Point structure not constructed correctly - Fail to Ride");
                                    return true;
                                }

                                // No RPC is sent here because the driver, not the passenger,
                                // controls the creature, so its AI is left as it is.
                                isPassenger = true;
                                mount = ___m_character;
                                ZDO zdo = ZDOMan.instance.GetZDO(___m_character.GetZDOID());
                                zdo.Set("passenger", user.GetZDOID());

                                user.AttachStart(passengerMountPoint, false, false, animTrigger, cameraOffset);
                                return false;
                            }
                            else
                            {
                                logger.LogInfo(user.GetHoverName() + " failed to mount " + ___m_character.GetHoverName());
                            }
                            return true;
                        }
                    }
                    return true;
                }

                return true;
            }

            /// <summary>
            /// A driver seat is free when the ZDO has no rider or the rider is this player.
            /// Otherwise it still counts as free if the recorded rider is not among online players,
            /// or stands more than 4 units from the mount's last child, so seats held by players
            /// who have left can be taken.
            /// </summary>
            private static bool CanMount(Character rider, Character mount)
            {

                ZDO zdo = ZDOMan.instance.GetZDO(mount.GetZDOID());
                ZDOID riderID = rider.GetZDOID();
                ZDOID currentMounter = zdo.GetZDOID("rider");
                Transform transform2 = mount.transform.GetChild(mount.transform.childCount - 1);

                if (riderID == currentMounter || currentMounter == ZDOID.None)
                {
                    Debug.Log("Same Rider ID or Current Rider None");
                    return true;
                }

                foreach (Player player in Player.GetAllPlayers())
                {
                    if (player.GetZDOID() == currentMounter)
                    {
                        logger.LogInfo($"Distance: {Vector3.Distance(player.transform.position, transform2.transform.position)}");
                        // For example, a recorded rider 6 units away frees the seat, while one 3
                        // units away keeps it.
                        if (Vector3.Distance(player.transform.position, transform2.transform.position) > 4f)
                        {
                            logger.LogInfo("Current Rider Distant");
                            return true;
                        }
                        else
                        {
                            logger.LogInfo("Current Rider Near");
                            return false;
                        }
                    }
                }
                logger.LogInfo("Current Rider not online");
                return true;
            }

            /// <summary>
            /// Applies the same rule as CanMount to the passenger key, measuring to the mount's
            /// second-to-last child.
            /// </summary>
            private static bool CanRide(Character rider, Character mount)
            {

                ZDO zdo = ZDOMan.instance.GetZDO(mount.GetZDOID());
                ZDOID riderID = rider.GetZDOID();
                ZDOID currentPassenger = zdo.GetZDOID("passenger");
                Transform transform2 = mount.transform.GetChild(mount.transform.childCount - 2);

                if (riderID == currentPassenger || currentPassenger == ZDOID.None)
                {
                    Debug.Log("Same Passenger ID or Current Passenger None");
                    return true;
                }

                foreach (Player player in Player.GetAllPlayers())
                {
                    if (player.GetZDOID() == currentPassenger)
                    {
                        logger.LogInfo($"Distance: {Vector3.Distance(player.transform.position, transform2.transform.position)}");
                        if (Vector3.Distance(player.transform.position, transform2.transform.position) > 4f)
                        {
                            logger.LogInfo("Current Passenger Distant");
                            return true;
                        }
                        else
                        {
                            logger.LogInfo("Current Passenger Near");
                            return false;
                        }
                    }
                }
                logger.LogInfo("Current Passenger not online");
                return true;
            }
        }

        /////////////////////////////////////
        // PLAYER INTERACT-ABILITY
        /////////////////////////////////////

        [HarmonyPatch(typeof(Player), "Interact", new[] { typeof(GameObject), typeof(bool) })]
        private class PlayerInteract_Patch
        {
            // Experimental player riding: with the option on and the modifier held, interacting
            // with another player seats this player on a MountPoint built on that player's visual.
            // No ZDO key, RPC or isMounted flag is set, so the steering and stamina logic in
            // SetControls and CheckRun never applies.
            private static void Postfix(GameObject go, bool hold, ref float ___m_lastHoverInteractTime, Player __instance)
            {
                Player targetPlayer = go.GetComponentInParent<Player>();
                bool input = Input.GetKey(mountModifierKey.Value);

                if (targetPlayer != null && canMountPlayer.Value && input)
                {
                    ___m_lastHoverInteractTime = Time.time;

                    GameObject visual = targetPlayer.GetVisual();
                    Transform child = visual.transform.GetChild(visual.transform.childCount - 1);

                    // Any earlier MountPoint is removed first so repeated interactions do not
                    // stack seats. It is detached before Destroy because Destroy only takes effect
                    // at the end of the frame, and the new point must become the last child.
                    if (child.gameObject.name.Equals("MountPoint"))
                    {
                        child.parent = null;
                        UnityEngine.Object.Destroy(child.gameObject);

                    }

                    GameObject mountPoint = new GameObject("MountPoint");
                    mountPoint.transform.parent = visual.transform;

                    Vector3 vector = new Vector3(0f, 0.6997871f, -0.2250879f);
                    mountPoint.transform.rotation = visual.transform.rotation;
                    mountPoint.transform.localPosition = vector;

                    Vector3 cameraOffset = new Vector3(0f, 0f, 0f);
                    string animTrigger = "attach_chair";

                    __instance.AttachStart(mountPoint.transform, false, false, animTrigger, cameraOffset);
                }
            }
        }

        /////////////////////////////////////
        // MOUNT CONTROL
        /////////////////////////////////////

        [HarmonyPatch(typeof(Player), "CheckRun")]
        private class Player_CheckRun_patch
        {
            /// <summary>
            /// Runs on each run check while mounted, running, and with stamina use on; the rate
            /// comes from the mount's prefab name and is 1 for names not covered.
            /// </summary>
            private static void Prefix(float dt, Player __instance)
            {

                if (isMounted && runningMountsUseStamina.Value && __instance.m_run)
                {
                    string prefabName = mount.name.Substring(0, mount.name.Length - 7);
                    float staminaMod = 1f;
                    switch (prefabName)
                    {
                        case "Lox":
                            staminaMod = LoxStaminaModifier.Value;
                            break;
                        case "Wolf":
                            staminaMod = WolfStaminaModifier.Value;
                            break;
                        case "Boar":
                            staminaMod = BoarStaminaModifier.Value;
                            break;
                        default:
                            if (customMountsEnabled.Value && customMountCount.Value > 0 && mountNameDict.ContainsKey(prefabName))
                            {
                                staminaMod = customStaminaModifier[mountNameDict[prefabName]].Value;
                            }
                            break;
                    }
                    // A base of 5 per second times the modifier; for example a Boar at 1 gives 5,
                    // so a dt of 0.02 costs 0.1 stamina per call, after status effects have
                    // adjusted the rate.
                    float stamina = 5 * staminaMod;
                    // The same variable is passed as both the base and the result, so status
                    // effects adjust the value in place.
                    __instance.m_seman.ModifyRunStaminaDrain(stamina, ref stamina);
                    __instance.UseStamina(dt * stamina);

                }
            }
        }

        [HarmonyPatch(typeof(Player), "SetControls")]
        private class Player_move_patch
        {
            /// <summary>
            /// Time of the last MountControl send, used to allow at most one send every 0.2
            /// seconds.
            /// </summary>
            private static float m_sendMountControlTime;

            /// <summary>
            /// A passenger leaves on any movement or action; a rider leaves on any action, on
            /// losing the attachment, or on losing the mount. Otherwise the rider's input becomes a
            /// world direction, is sent to the mount's owner, and is then zeroed so the player does
            /// not walk on its own.
            /// </summary>
            private static void Prefix
                (
                    ref Vector3 movedir, ref bool attack, bool attackHold, bool secondaryAttack, bool block, bool blockHold, bool jump, bool crouch, bool run, bool autoRun,
                    Player __instance, Vector3 ___m_lookDir, ZNetView ___m_nview, ref bool ___m_attack
                )
            {

                // PASSENGER STUFF
                if (isPassenger)
                {
                    // Moving is allowed for a rider but ends the passenger state, as do a null
                    // mount and detachment.
                    if (movedir != Vector3.zero || mount == null || !__instance.IsAttached() || attack || secondaryAttack || block || blockHold || jump || crouch)
                    {
                        if (mount != null)
                        {
                            ZDO zdo = ZDOMan.instance.GetZDO(mount.GetZDOID());
                            // Clearing the key lets CanRide on any client offer the passenger seat
                            // again at once.
                            zdo.Set("passenger", ZDOID.None);
                        }
                        isPassenger = false;
                        mount = null;
                        return;
                    }
                }

                // RIDER STUFF
                if (!isMounted)
                {
                    return;
                }

                // Rider exit: clear the ZDO key, restore the AI locally and on the owner, then
                // drop the local state.
                if (mount == null || !__instance.IsAttached() || attack || secondaryAttack || block || blockHold || jump || crouch)
                {
                    if (mount != null)
                    {
                        ZDO zdo = ZDOMan.instance.GetZDO(mount.GetZDOID());
                        zdo.Set("rider", ZDOID.None);
                        mount.GetBaseAI().enabled = true;
                        ZRoutedRpc.instance.InvokeRoutedRPC(mount.GetOwner(), "Unmount", new object[]
                        {
                        mount.GetZDOID()
                        });
                    }
                    isMounted = false;
                    mount = null;
                    return;
                }

                // Movement is relative to the player's look direction, which is flattened for
                // ground creatures so looking up or down does not tilt the move, and kept as it is
                // for flying ones.
                Vector3 vector = ___m_lookDir;
                if (!mount.IsFlying())
                {
                    vector.y = 0f;
                }
                vector.Normalize();

                // STAMINA USE FOR RUNNING MOUNT
                if (movedir != Vector3.zero)
                {
                    if (runningMountsUseStamina.Value)
                    {
                        // With no stamina left, running is cancelled and the HUD flashes; run is a
                        // by-value parameter, so this changes only what this prefix sends and
                        // sets, not the rest of SetControls.
                        if (run && !__instance.HaveStamina(0f))
                        {
                            Hud.instance.StaminaBarNoStaminaFlash();
                            run = false;
                        }
                        __instance.m_run = run;
                    }

                    // Maps the input onto the look direction: z goes along it and x along
                    // Cross(up, look), its right. Example: with look (0,0,1) and input (1,0,0) the
                    // cross product is (1,0,0), a step to the right.
                    movedir = movedir.z * vector + movedir.x * Vector3.Cross(Vector3.up, vector);
                }
                // A zero movedir is sent as well, so releasing the keys stops the mount within one
                // throttle interval.
                if (Time.time - m_sendMountControlTime > 0.2f)
                {
                    m_sendMountControlTime = Time.time;
                    ZRoutedRpc.instance.InvokeRoutedRPC(mount.GetOwner(), "MountControl", new object[]
                    {
                    mount.GetZDOID(),
                    movedir,
                    run
                    });
                }
                // Zeroing the ref argument keeps the attached player from moving on its own input.
                movedir = Vector3.zero;
            }
        }

        [HarmonyPatch(typeof(Player), "OnDeath")]
        private class Player_OnDeath_patch
        {
            /// <summary>
            /// On death, frees whichever seat the player holds so the ZDO keys and the creature's
            /// AI do not stay in their riding state.
            /// </summary>
            private static void Prefix()
            {
                if (isMounted)
                {
                    isMounted = false;
                    ZDO zdo = ZDOMan.instance.GetZDO(mount.GetZDOID());
                    zdo.Set("rider", ZDOID.None);
                    mount.GetBaseAI().enabled = true;
                    ZRoutedRpc.instance.InvokeRoutedRPC(mount.GetOwner(), "Unmount", new object[]
                    {
                    mount.GetZDOID()
                    });
                    mount = null;
                }
                if (isPassenger)
                {
                    isPassenger = false;
                    ZDO zdo = ZDOMan.instance.GetZDO(mount.GetZDOID());
                    zdo.Set("passenger", ZDOID.None);
                    mount = null;
                }
            }
        }

        /////////////////////////////////////
        // Mount Collider
        /////////////////////////////////////
        [HarmonyPatch(typeof(Player), "AttachStart")]
        private class Player_AttachStart_patch
        {

            /// <summary>
            /// The shortened collider spans heights 1.1 to 1.85 instead of 0 to 1.85, so it keeps
            /// the same top and clears the creature beneath.
            /// </summary>
            static Vector3 smushCenter = new Vector3(0f, 1.475f, 0f);
            static float smushHeight = 0.75f;
            private static void Prefix(Player __instance)
            {
                // Only a driver is shrunk, so passengers and players riding other players keep the
                // full collider.
                if (isMounted)
                {
                    var collider = __instance.m_collider;

                    collider.height = smushHeight;
                    collider.center = smushCenter;
                }
            }

        }

        [HarmonyPatch(typeof(Player), "AttachStop")]
        private class Player_AttachStop_patch
        {

            /// <summary>
            /// Restored on every attach stop, ridden or not, to these fixed values spanning heights
            /// 0 to 1.85.
            /// </summary>
            static Vector3 origCenter = new Vector3(0f, 0.925f, 0f);
            static float origHeight = 1.85f;
            private static void Prefix(Player __instance)
            {
                var collider = __instance.m_collider;

                collider.height = origHeight;
                collider.center = origCenter;
            }

        }
    }
}
