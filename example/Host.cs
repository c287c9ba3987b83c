// The host's part: what the mod loader and the game do around the plug-ins. It loads a plug-in the
// way the loader does, sets up the game's singletons and spawns players, creatures, items and wards.
using System.Linq;
using BepInEx;
using UnityEngine;

public static class Host
{
    // This process's peer id.
    public const long LocalPeer = 1;

    // The loader adds the plug-in to its manager object, so its Awake runs with its config file.
    public static T LoadPlugin<T>(string configDir) where T : BaseUnityPlugin, new()
    {
        Paths.ConfigPath = configDir;
        return new GameObject("BepInEx_Manager").AddComponent<T>();
    }

    public static void NewWorld(bool isServer = false)
    {
        foreach (Player player in Player.GetAllPlayers().ToArray())
        {
            Object.Destroy(player.gameObject);
        }
        PrivateArea.m_allAreas.Clear();
        ZNet.m_isServer = isServer;
        ZRoutedRpc.instance = new ZRoutedRpc(LocalPeer);
        ZDOMan.instance = new ZDOMan(LocalPeer);
        ZNetScene.instance = new ZNetScene();
        new GameObject("ZNet").AddComponent<ZNet>();
        Game.instance = new Game();
        Hud.instance = new Hud();
        ObjectDB.instance = new ObjectDB();
        foreach (string name in new[] { "Wood", "Resin", "LeatherScraps" })
        {
            Item(name);
        }
    }

    public static ItemDrop Item(string name, float food = 0f, float foodStamina = 0f, float burnTime = 0f)
    {
        GameObject prefab = new GameObject(name);
        ItemDrop item = prefab.AddComponent<ItemDrop>();
        ItemDrop.ItemData.SharedData shared = item.m_itemData.m_shared;
        shared.m_name = name;
        shared.m_food = food;
        shared.m_foodStamina = foodStamina;
        shared.m_foodBurnTime = burnTime;
        ObjectDB.instance.m_items.Add(prefab);
        return item;
    }

    public static Player NewPlayer(string name, long playerID, Vector3 position)
    {
        GameObject go = new GameObject("Player(Clone)");
        go.transform.position = position;
        Child(Child(go.transform, "Visual"), "Body");
        go.AddComponent<ZNetView>();
        CapsuleCollider collider = go.AddComponent<CapsuleCollider>();
        collider.height = 1.85f;
        collider.center = new Vector3(0f, 0.925f, 0f);
        Player player = go.AddComponent<Player>();
        player.m_name = name;
        player.m_playerID = playerID;
        player.m_stamina = 50f;
        return player;
    }

    // A creature as its prefab is built: a visual with level effects, then its AI, body and Tameable.
    public static Humanoid NewCreature(string prefab, Vector3 position, int level = 1, bool tamed = true)
    {
        GameObject go = new GameObject(prefab + "(Clone)");
        go.transform.position = position;
        LevelEffects levelEffects = Child(go.transform, "Visual").gameObject.AddComponent<LevelEffects>();
        levelEffects.m_levelSetups.Add(new LevelEffects.LevelSetup { m_scale = 1.1f });
        levelEffects.m_levelSetups.Add(new LevelEffects.LevelSetup { m_scale = 1.2f });
        Child(go.transform, "EffectArea");
        go.AddComponent<ZNetView>();
        go.AddComponent<BaseAI>();
        Humanoid creature = go.AddComponent<Humanoid>();
        creature.m_name = prefab;
        creature.m_level = level;
        creature.m_tamed = tamed;
        creature.m_health = 100f;
        go.AddComponent<Tameable>();
        return creature;
    }

    public static PrivateArea Ward(Vector3 position, float radius, long creator)
    {
        GameObject go = new GameObject("piece_ward");
        go.transform.position = position;
        PrivateArea area = go.AddComponent<PrivateArea>();
        area.m_radius = radius;
        area.m_creator = creator;
        return area;
    }

    // Ward objects as the world saved them, one for each owner's player id.
    public static void SavedWards(params long[] owners)
    {
        foreach (long owner in owners)
        {
            ZDO saved = ZDOMan.instance.CreateNewZDO();
            saved.m_prefab = "piece_ward".GetStableHashCode();
            saved.Set("wardedAreaSetting", owner);
        }
    }

    // One frame of the player's input, a moment after the last.
    public static void Controls(Player player, Vector3 movedir, bool run = false, bool jump = false)
    {
        Time.time += 1f;
        player.SetControls(movedir, false, false, false, false, false, jump, false, run, false);
    }

    private static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent;
        return child;
    }
}
