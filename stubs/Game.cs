// Stand-in for the game's own classes (global namespace, as the game's assembly has them), with only
// the members that the plug-ins, the example and the tests call. A method that a plug-in patches keeps
// the parameter and field names the patch binds, is not inlined, and does its plain work.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class StringExtensionMethods
{
    // A hash that stays the same across runs (FNV-1a), so saved keys match.
    public static int GetStableHashCode(this string str)
    {
        // FNV-1a here, so these hashes differ from the game's own GetStableHashCode, which uses
        // another string hash. They match only within this program.
        uint hash = 2166136261;
        foreach (char c in str)
        {
            hash = (hash ^ c) * 16777619;
        }
        return (int)hash;
    }
}

public class PlayerProfile
{
    public long m_playerID;
}

public class Game
{
    public static Game instance;
    public PlayerProfile m_playerProfile = new PlayerProfile();

    // The world is loaded; the host spawns what the session needs.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Start()
    {
    }
}

public class Hud
{
    public static Hud instance;
    public int m_noStaminaFlashes;

    public void StaminaBarNoStaminaFlash() => m_noStaminaFlashes++;
}

public class MessageHud
{
    public enum MessageType
    {
        Center = 2
    }
}

public class Localization
{
    public static readonly Localization instance = new Localization();
    private readonly Dictionary<string, string> m_words = new Dictionary<string, string>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetupLanguage(string language) => m_words.Clear();

    private void AddWord(string key, string text) => m_words[key] = text;

    // A word that no language added is shown in brackets.
    public string Localize(string text) => m_words.TryGetValue(text, out string word) ? word : "[" + text + "]";
}

public class ChangeLog
{
    public TextAsset m_changeLog;
    public string m_shownText;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Start() => m_shownText = m_changeLog.text;
}

public class ObjectDB
{
    public static ObjectDB instance;
    public List<GameObject> m_items = new List<GameObject>();

    public GameObject GetItemPrefab(string name) => m_items.Find(item => item.name == name);
}

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new ItemData();

    public class ItemData
    {
        public SharedData m_shared = new SharedData();

        public class SharedData
        {
            public string m_name;
            public float m_food;
            public float m_foodStamina;
            public float m_foodBurnTime;
        }
    }
}

public class Piece : MonoBehaviour
{
    public string m_name;
    public bool m_enabled = true;
    public bool m_groundOnly;
    public bool m_notOnWood;
    public Requirement[] m_resources = new Requirement[0];

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
    }

    public class Requirement
    {
        public ItemDrop m_resItem;
        public int m_amount;
        public int m_amountPerLevel;
        public bool m_recover;
    }
}

// The game's ward: an enabled area of a radius round its position, where its creator and the
// players it permits have access.
public class PrivateArea : MonoBehaviour
{
    public static List<PrivateArea> m_allAreas = new List<PrivateArea>();
    public float m_radius;
    public bool m_enabled = true;
    public long m_creator;
    public List<long> m_permitted = new List<long>();

    private void Awake() => m_allAreas.Add(this);

    private void OnDestroy() => m_allAreas.Remove(this);

    public bool IsEnabled() => m_enabled;

    /// <summary>
    /// Full 3D distance in this stub, whereas the game measures ward range on the ground plane and
    /// ignores height.
    /// </summary>
    public bool IsInside(Vector3 point, float radius) => Vector3.Distance(transform.position, point) < m_radius + radius;

    public bool IsPermitted(long playerID) => playerID == m_creator || m_permitted.Contains(playerID);

    /// <summary>
    /// flash is ignored in this stub; the game flashes the ward's shield when asked.
    /// </summary>
    public static bool CheckInPrivateArea(Vector3 point, bool flash = false) => m_allAreas.Any(area => area.IsEnabled() && area.IsInside(point, 0f));
}

public class HitData
{
    public DamageTypes m_damage;

    public struct DamageTypes
    {
        public float m_blunt;
        public float m_slash;
        public float m_pierce;
        public float m_chop;
        public float m_pickaxe;
        public float m_fire;
        public float m_frost;
        public float m_lightning;
        public float m_poison;
        public float m_spirit;

        public float GetTotal() => m_blunt + m_slash + m_pierce + m_chop + m_pickaxe + m_fire + m_frost + m_lightning + m_poison + m_spirit;
    }
}

public class Attack
{
    public List<Vector3> m_groundChanges = new List<Vector3>();

    // Changes the ground where the hit landed.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SpawnOnHitTerrain(Vector3 hitPoint) => m_groundChanges.Add(hitPoint);
}

public class Skills
{
    public List<Skill> m_skills = new List<Skill>();
    public float m_deathLowerFactor = 0.05f;

    // Dying lowers every skill's level.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnDeath()
    {
        foreach (Skill skill in m_skills)
        {
            skill.m_level -= skill.m_level * m_deathLowerFactor;
        }
    }

    public class Skill
    {
        public float m_level;
    }
}

public class SEMan
{
    // No status effect is active here, so the drain stays as it is.
    public void ModifyRunStaminaDrain(float baseDrain, ref float drain)
    {
    }
}

public class LevelEffects : MonoBehaviour
{
    public List<LevelSetup> m_levelSetups = new List<LevelSetup>();

    public class LevelSetup
    {
        public float m_scale;
    }
}

public class BaseAI : MonoBehaviour
{
    public bool m_smoothMovement = true;
    public float m_moveMinAngle = 10f;
    public float m_jumpInterval;
    public bool m_patrol;
    public Vector3 m_patrolPoint;

    public void SetPatrolPoint()
    {
        m_patrol = true;
        m_patrolPoint = transform.position;
    }
}

public class Character : MonoBehaviour
{
    public ZNetView m_nview;
    public string m_name;
    public int m_level = 1;
    public bool m_tamed;
    public bool m_flying;
    public float m_health;
    public Vector3 m_moveDir;
    public Vector3 m_lookDir;
    public bool m_run;
    public bool m_jumping;

    protected virtual void Awake() => m_nview = GetComponent<ZNetView>();

    public GameObject GetVisual() => transform.Find("Visual").gameObject;
    public BaseAI GetBaseAI() => GetComponent<BaseAI>();
    public int GetLevel() => m_level;
    public bool IsTamed() => m_tamed;
    public bool IsFlying() => m_flying;
    public virtual bool IsPlayer() => false;
    public string GetHoverName() => m_name;
    public ZDOID GetZDOID() => m_nview.GetZDO().m_uid;
    public long GetOwner() => m_nview.GetZDO().GetOwner();
    public void SetMoveDir(Vector3 moveDir) => m_moveDir = moveDir;
    public void SetLookDir(Vector3 lookDir) => m_lookDir = lookDir;
    public void SetRun(bool run) => m_run = run;
    public void Jump() => m_jumping = true;

    // A hit takes its damage off the health.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RPC_Damage(long sender, HitData hit) => m_health -= hit.m_damage.GetTotal();
}

public class Humanoid : Character
{
    // Only players attach to a point.
    public virtual void AttachStart(Transform attachPoint, bool hideWeapons, bool isBed, string attachAnimation, Vector3 detachOffset)
    {
    }
}

public class Player : Humanoid
{
    public static Player m_localPlayer;
    private static readonly List<Player> s_players = new List<Player>();

    public long m_playerID;
    public float m_stamina;
    public float m_lastHoverInteractTime;
    public bool m_attack;
    public CapsuleCollider m_collider;
    public SEMan m_seman = new SEMan();
    public Skills m_skills = new Skills();
    public List<Food> m_foods = new List<Food>();
    public Piece m_selectedPiece;
    public Transform m_attachPoint;
    public string m_lastMessage;

    public class Food
    {
        public ItemDrop.ItemData m_item;
        public float m_health;
        public float m_stamina;
    }

    protected override void Awake()
    {
        base.Awake();
        m_collider = GetComponent<CapsuleCollider>();
        s_players.Add(this);
    }

    private void OnDestroy() => s_players.Remove(this);

    public static List<Player> GetAllPlayers() => s_players;

    public override bool IsPlayer() => true;
    public long GetPlayerID() => m_playerID;
    public bool IsAttached() => m_attachPoint != null;
    public bool HaveStamina(float amount = 0f) => m_stamina > amount;
    public void UseStamina(float v) => m_stamina = Math.Max(0f, m_stamina - v);
    public void Message(MessageHud.MessageType type, string msg, int amount = 0, Sprite icon = null) => m_lastMessage = msg;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Piece GetPiece() => m_selectedPiece;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public Piece GetSelectedPiece() => m_selectedPiece;

    // Interacting with a creature hands the interaction to its Tameable.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Interact(GameObject go, bool hold)
    {
        Tameable tameable = go.GetComponentInParent<Tameable>();
        if (tameable)
        {
            tameable.Interact(this, hold);
        }
    }

    // Moving, attacking, blocking, jumping or crouching lets go of the attach point.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetControls(Vector3 movedir, bool attack, bool attackHold, bool secondaryAttack, bool block, bool blockHold, bool jump, bool crouch, bool run, bool autoRun)
    {
        if (IsAttached() && (movedir != Vector3.zero || attack || secondaryAttack || block || blockHold || jump || crouch))
        {
            AttachStop();
        }
        m_moveDir = movedir;
        m_attack = attack;
    }

    /// <summary>
    /// Running drains no stamina in this stub, unlike the game's CheckRun.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool CheckRun(Vector3 moveDir, float dt) => m_run && HaveStamina();

    /// <summary>
    /// Only the skill loss happens here; the game's OnDeath also leaves a tombstone and clears the
    /// player's food.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void OnDeath() => m_skills.OnDeath();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void AttachStart(Transform attachPoint, bool hideWeapons, bool isBed, string attachAnimation, Vector3 detachOffset)
    {
        m_attachPoint = attachPoint;
        transform.position = attachPoint.position;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AttachStop() => m_attachPoint = null;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetTotalFoodValue(out float hp, out float stamina)
    {
        hp = m_foods.Sum(food => food.m_health);
        stamina = m_foods.Sum(food => food.m_stamina);
    }

    // Each food burns a share of what it gives.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UpdateFood(float dt, bool forceUpdate)
    {
        // dt and forceUpdate are ignored in this stub. Each call takes one 1/burn-time share, e.g.
        // 30/300 = 0.1 health, whereas the game burns food by the time that has passed.
        foreach (Food food in m_foods)
        {
            food.m_health -= food.m_item.m_shared.m_food / food.m_item.m_shared.m_foodBurnTime;
            food.m_stamina -= food.m_item.m_shared.m_foodStamina / food.m_item.m_shared.m_foodBurnTime;
        }
    }
}

public class Tameable : MonoBehaviour
{
    public ZNetView m_nview;
    public Character m_character;
    public float m_lastPetTime = -1f;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        m_nview = GetComponent<ZNetView>();
        m_character = GetComponent<Character>();
    }

    // A tamed creature is petted.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool Interact(Humanoid user, bool hold)
    {
        if (hold || !m_character.IsTamed())
        {
            return false;
        }
        m_lastPetTime = Time.time;
        return true;
    }
}
