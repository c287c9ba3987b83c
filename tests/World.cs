using System;
using System.IO;
using BetterWards;
using HarmonyLib;
using MountUp;
using UnityEngine;
using Xunit;

// The patches and the game's singletons are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads both plug-ins as the loader does, into a new world with two players, and unloads
// them at the end; the plug-ins' log is kept for the test to read.
public abstract class World : IDisposable
{
    private static readonly TextWriter s_stderr = Console.Error;
    private readonly StringWriter m_log = new StringWriter();
    protected readonly string configDir = Directory.CreateTempSubdirectory().FullName;
    protected Mount mountUp;
    protected readonly Player rider;
    protected readonly Player friend;

    protected World()
    {
        Console.SetError(m_log);
        Input.heldKeys.Clear();
        LoadMountUp("");
        Host.LoadPlugin<BetterWardsPlugin>(configDir);
        Host.NewWorld();
        rider = Host.NewPlayer("Rider", 1001, Vector3.zero);
        rider.SetLookDir(Vector3.forward);
        friend = Host.NewPlayer("Friend", 1002, new Vector3(0f, 0f, 20f));
        Player.m_localPlayer = rider;
        Game.instance.m_playerProfile.m_playerID = rider.GetPlayerID();
        Game.instance.Start();
    }

    // The log since the last call.
    protected string TakeLog()
    {
        string log = m_log.ToString();
        m_log.GetStringBuilder().Clear();
        return log;
    }

    // Loads Mount Up again with this text as its config file.
    protected void LoadMountUp(string config)
    {
        if (mountUp)
        {
            UnityEngine.Object.Destroy(mountUp);
        }
        File.WriteAllText(Path.Combine(configDir, "Ralnelor.MountUp.cfg"), config);
        mountUp = Host.LoadPlugin<Mount>(configDir);
    }

    public void Dispose()
    {
        if (mountUp)
        {
            UnityEngine.Object.Destroy(mountUp);
        }
        new Harmony("BetterWards").UnpatchAll("BetterWards");
        Console.SetError(s_stderr);
    }
}
