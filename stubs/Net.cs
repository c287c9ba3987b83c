// Stand-in for the game's network layer: peers, routed RPCs delivered in this process, and the
// world objects (ZDOs) with their ids, owners and values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public readonly record struct ZDOID(long UserID, uint ID)
{
    public static readonly ZDOID None = default;

    public override string ToString() => UserID + ":" + ID;
}

public class ZDO
{
    private readonly Dictionary<int, object> m_values = new Dictionary<int, object>();
    public ZDOID m_uid;
    public int m_prefab;
    public long m_owner;

    public long GetOwner() => m_owner;
    public void Set(string name, ZDOID id) => m_values[name.GetStableHashCode()] = id;
    public void Set(string name, long value) => m_values[name.GetStableHashCode()] = value;
    public ZDOID GetZDOID(string name) => m_values.TryGetValue(name.GetStableHashCode(), out object id) ? (ZDOID)id : ZDOID.None;
    public long GetLong(int hash, long defaultValue) => m_values.TryGetValue(hash, out object value) ? (long)value : defaultValue;
}

public class ZDOMan
{
    public static ZDOMan instance;
    public Dictionary<ZDOID, ZDO> m_objectsByID = new Dictionary<ZDOID, ZDO>();
    private readonly long m_sessionID;
    private uint m_nextUid;

    public ZDOMan(long sessionID)
    {
        m_sessionID = sessionID;
    }

    // A new object is owned by this session.
    public ZDO CreateNewZDO()
    {
        ZDO zdo = new ZDO { m_uid = new ZDOID(m_sessionID, ++m_nextUid), m_owner = m_sessionID };
        m_objectsByID[zdo.m_uid] = zdo;
        return zdo;
    }

    public ZDO GetZDO(ZDOID id) => m_objectsByID.TryGetValue(id, out ZDO zdo) ? zdo : null;
}

public class ZNetView : MonoBehaviour
{
    private ZDO m_zdo;

    private void Awake()
    {
        m_zdo = ZDOMan.instance.CreateNewZDO();
        ZNetScene.instance.m_instances[m_zdo.m_uid] = this;
    }

    public bool IsValid() => m_zdo != null;
    public ZDO GetZDO() => m_zdo;
}

public class ZNetScene
{
    public static ZNetScene instance;
    public Dictionary<ZDOID, ZNetView> m_instances = new Dictionary<ZDOID, ZNetView>();

    public GameObject FindInstance(ZDOID id) => m_instances.TryGetValue(id, out ZNetView view) && view ? view.gameObject : null;
}

public class ZNetPeer
{
    public long m_uid;
    public ZDOID m_characterID;
}

public class ZNet : MonoBehaviour
{
    public static ZNet instance;
    // Whether this process is the server; the host sets it before the world loads.
    public static bool m_isServer;
    public List<ZNetPeer> m_peers = new List<ZNetPeer>();

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake() => instance = this;

    public bool IsServer() => m_isServer;
    public ZNetPeer GetPeer(long uid) => m_peers.Find(peer => peer.m_uid == uid);

    // A peer tells which character it plays.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RPC_CharacterID(long sender, ZDOID characterID)
    {
        ZNetPeer peer = GetPeer(sender);
        if (peer != null)
        {
            peer.m_characterID = characterID;
        }
    }
}

public class ZPackage
{
    private readonly List<string> m_strings = new List<string>();
    private int m_readPos;

    public void Write(string data) => m_strings.Add(data);
    public string ReadString() => m_strings[m_readPos++];
}

// Delivers an invoked RPC to the handler registered under its name, in this process, with the
// local peer's id as sender.
public class ZRoutedRpc
{
    public static ZRoutedRpc instance;
    public readonly long m_id;
    private readonly Dictionary<string, Delegate> m_functions = new Dictionary<string, Delegate>();

    public ZRoutedRpc(long id)
    {
        m_id = id;
    }

    public void Register<T>(string name, Action<long, T> f) => m_functions[name] = f;
    public void Register<T, U, V>(string name, Action<long, T, U, V> f) => m_functions[name] = f;

    // Sent to the server, which is this process.
    public void InvokeRoutedRPC(string methodName, params object[] parameters) => InvokeRoutedRPC(0L, methodName, parameters);

    public void InvokeRoutedRPC(long targetPeerID, string methodName, params object[] parameters)
    {
        if (m_functions.TryGetValue(methodName, out Delegate function))
        {
            function.DynamicInvoke(parameters.Prepend(m_id).ToArray());
        }
    }
}
