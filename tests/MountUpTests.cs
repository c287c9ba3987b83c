using System.IO;
using System.Linq;
using HarmonyLib;
using MountUp;
using UnityEngine;
using Xunit;

public class MountUpTests : World
{
    private static readonly Vector3 loxPoint = new Vector3(0f, 2.989f, 1.27f);

    private Humanoid MountedOn(string prefab)
    {
        Humanoid creature = Host.NewCreature(prefab, new Vector3(0f, 0f, 3f));
        Input.heldKeys.Add(KeyCode.LeftShift);
        rider.Interact(creature.gameObject, false);
        return creature;
    }

    private static ZDO Zdo(Character character) => ZDOMan.instance.GetZDO(character.GetZDOID());

    private static Transform Point(Character character, string name) => character.GetVisual().transform.Find(name);

    [Fact]
    public void Load_BindsItsSettingsAndPatches_OnDestroyUnpatchesAndResetsTheRider()
    {
        LoadMountUp("[General]\nCanMountWolf = False\n");
        string file = File.ReadAllText(Path.Combine(configDir, "Ralnelor.MountUp.cfg"));
        Assert.Contains("[Stamina]", file);
        Assert.Contains("CustomMountCount = 0", file);
        MountedOn("Wolf");
        Assert.False(rider.IsAttached());

        MountedOn("Lox");
        Assert.True(Mount.isMounted);
        UnityEngine.Object.Destroy(mountUp);
        Assert.False(Mount.isMounted);
        Assert.Null(Mount.mount);
        Assert.False(Harmony.HasAnyPatches("Ralnelor.MountUp"));
        Assert.Null(Point(Host.NewCreature("Lox", Vector3.zero), "MountPoint"));
    }

    [Fact]
    public void GameStart_RegistersMountControlMountAndUnmount()
    {
        Humanoid lox = Host.NewCreature("Lox", Vector3.zero);
        ZRoutedRpc.instance.InvokeRoutedRPC(lox.GetOwner(), "Mount", lox.GetZDOID());
        Assert.False(lox.GetBaseAI().enabled);
        ZRoutedRpc.instance.InvokeRoutedRPC(lox.GetOwner(), "MountControl", lox.GetZDOID(), Vector3.forward, true);
        Assert.Equal(Vector3.forward, lox.m_moveDir);
        Assert.True(lox.m_run);
        ZRoutedRpc.instance.InvokeRoutedRPC(lox.GetOwner(), "MountControl", lox.GetZDOID(), Vector3.zero, false);
        Assert.Equal(Vector3.zero, lox.m_moveDir);
        ZRoutedRpc.instance.InvokeRoutedRPC(lox.GetOwner(), "Unmount", lox.GetZDOID());
        Assert.True(lox.GetBaseAI().enabled);
        Assert.True(lox.GetBaseAI().m_patrol);
    }

    [Fact]
    public void MountPoints_UnderTheVisualAtTheirOffsetScaledByLevel_OnlyALoxCarriesAPassenger()
    {
        Humanoid lox = Host.NewCreature("Lox", Vector3.zero, level: 2);
        Assert.Equal(new[] { "PassengerMountPoint", "MountPoint" }, Enumerable.Range(0, 2).Select(i => lox.GetVisual().transform.GetChild(i).name));
        Assert.Equal(loxPoint * 1.1f, Point(lox, "MountPoint").localPosition);
        Assert.Equal(new Vector3(0f, 2.54f, -0.36f) * 1.1f, Point(lox, "PassengerMountPoint").localPosition);
        Humanoid boar = Host.NewCreature("Boar", Vector3.zero, level: 5);
        Assert.Equal(new Vector3(0f, 0.406f, 0f) * 1.2f, Point(boar, "MountPoint").localPosition);
        Assert.Equal(1, Host.NewCreature("Wolf", Vector3.zero).GetVisual().transform.childCount);
        Assert.Equal(0, Host.NewCreature("Deer", Vector3.zero).GetVisual().transform.childCount);
    }

    [Fact]
    public void CustomMounts_ReadNamePointTypeAndStaminaModifierFromTheConfig()
    {
        LoadMountUp("[Stamina]\nRunningMountsUseStamina = True\n[CustomMounts]\nEnableCustomMounts = True\nCustomMountCount = 2\n" +
            "[CustomMount 1]\nName = Deer\nMountPoint = 0, 1.1, 0.3\nStaminaModifier = 0.8\n[CustomMount 2]\nName = Troll\nMountPointType = Lox\nMountPoint = 1, 1, 1\n");
        Assert.Equal(loxPoint, Point(Host.NewCreature("Troll", Vector3.zero), "MountPoint").localPosition);
        Input.heldKeys.Add(KeyCode.LeftShift);
        rider.Interact(Host.NewCreature("Deer", new Vector3(0f, 0f, 3f), tamed: false).gameObject, false);
        Assert.False(rider.IsAttached());
        Humanoid deer = MountedOn("Deer");
        Assert.Equal(new Vector3(0f, 1.1f, 0.3f), Point(deer, "MountPoint").localPosition);
        Host.Controls(rider, Vector3.forward, run: true);
        rider.CheckRun(Vector3.forward, 1f);
        Assert.Equal(46f, rider.m_stamina);
    }

    [Fact]
    public void Mount_ModifierAndInteractAttachesTheRiderAndTurnsTheAIOff_WithoutTheKeyItIsPetted()
    {
        Humanoid lox = Host.NewCreature("Lox", new Vector3(0f, 0f, 3f));
        rider.Interact(lox.gameObject, false);
        Assert.False(rider.IsAttached());
        Assert.NotEqual(-1f, lox.GetComponent<Tameable>().m_lastPetTime);

        Input.heldKeys.Add(KeyCode.LeftShift);
        rider.Interact(lox.gameObject, false);
        Assert.Same(Point(lox, "MountPoint"), rider.m_attachPoint);
        Assert.Equal(rider.GetZDOID(), Zdo(lox).GetZDOID("rider"));
        Assert.False(lox.GetBaseAI().enabled);
        Assert.Same(lox, Mount.mount);
    }

    [Fact]
    public void SecondRider_RefusedWhileTheFirstSitsNear_AllowedWhenFarOrOffline()
    {
        Humanoid[] wolves = new Humanoid[3];
        for (int i = 0; i < 3; i++)
        {
            wolves[i] = Host.NewCreature("Wolf", new Vector3(0f, 0f, 3f));
            Zdo(wolves[i]).Set("rider", friend.GetZDOID());
        }
        friend.transform.position = new Vector3(0f, 0f, 3f);
        Input.heldKeys.Add(KeyCode.LeftShift);
        rider.Interact(wolves[0].gameObject, false);
        Assert.False(rider.IsAttached());

        friend.transform.position = new Vector3(0f, 0f, 8f);
        rider.Interact(wolves[1].gameObject, false);
        Assert.Same(wolves[1], Mount.mount);
        Host.Controls(rider, Vector3.zero, jump: true);

        friend.transform.position = new Vector3(0f, 0f, 3f);
        UnityEngine.Object.Destroy(friend.gameObject);
        rider.Interact(wolves[2].gameObject, false);
        Assert.Same(wolves[2], Mount.mount);
    }

    [Fact]
    public void Passenger_RidesBehindTheRider_RefusedWhileAnotherPassengerSitsNear()
    {
        Humanoid lox = Host.NewCreature("Lox", new Vector3(0f, 0f, 3f));
        Humanoid second = Host.NewCreature("Lox", new Vector3(0f, 0f, 3f));
        Player third = Host.NewPlayer("Third", 1003, new Vector3(0f, 0f, 3f));
        friend.AttachStart(Point(lox, "MountPoint"), false, false, "attach_chair", Vector3.zero);
        Zdo(lox).Set("rider", friend.GetZDOID());
        Zdo(second).Set("rider", friend.GetZDOID());
        Zdo(second).Set("passenger", third.GetZDOID());
        Input.heldKeys.Add(KeyCode.LeftShift);

        rider.Interact(second.gameObject, false);
        Assert.False(rider.IsAttached());
        rider.Interact(lox.gameObject, false);
        Assert.Same(Point(lox, "PassengerMountPoint"), rider.m_attachPoint);
        Assert.Equal(rider.GetZDOID(), Zdo(lox).GetZDOID("passenger"));
        Assert.True(Mount.isPassenger);
    }

    [Fact]
    public void Steering_SendsMountControlThatTurnsAndMovesTheMount_TheRiderStaysOn()
    {
        Humanoid lox = MountedOn("Lox");
        Host.Controls(rider, Vector3.forward, run: true);
        Assert.Equal(Vector3.forward, lox.m_moveDir);
        Assert.True(lox.m_run);
        Assert.True(rider.IsAttached());

        rider.SetLookDir(new Vector3(1f, 0f, 0f));
        Host.Controls(rider, Vector3.forward);
        Assert.Equal(new Vector3(1f, 0f, 0f), lox.m_lookDir);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    public void EachDismountCause_UnmountsAndHandsTheMountBackToItsAI(int cause)
    {
        Humanoid lox = MountedOn("Lox");
        bool[] c = new bool[6];
        c[cause] = true;
        Time.time += 1f;
        rider.SetControls(Vector3.zero, c[0], false, c[1], c[2], c[3], c[4], c[5], false, false);
        Assert.False(rider.IsAttached());
        Assert.False(Mount.isMounted);
        Assert.True(lox.GetBaseAI().enabled);
        Assert.Equal(lox.transform.position, lox.GetBaseAI().m_patrolPoint);
    }

    [Fact]
    public void PassengerMove_EndsTheRide()
    {
        Humanoid lox = Host.NewCreature("Lox", new Vector3(0f, 0f, 3f));
        friend.transform.position = new Vector3(0f, 0f, 3f);
        Zdo(lox).Set("rider", friend.GetZDOID());
        Input.heldKeys.Add(KeyCode.LeftShift);
        rider.Interact(lox.gameObject, false);
        Host.Controls(rider, Vector3.forward);
        Assert.False(rider.IsAttached());
        Assert.False(Mount.isPassenger);
        Assert.Equal(ZDOID.None, Zdo(lox).GetZDOID("passenger"));
    }

    [Fact]
    public void RunningMount_UsesStaminaByItsModifier_WithNoneLeftTheBarFlashesAndRunningStops()
    {
        LoadMountUp("[Stamina]\nRunningMountsUseStamina = True\n");
        Humanoid wolf = MountedOn("Wolf");
        Host.Controls(rider, Vector3.forward, run: true);
        rider.CheckRun(Vector3.forward, 2f);
        Assert.Equal(42.5f, rider.m_stamina);

        rider.m_stamina = 0f;
        Host.Controls(rider, Vector3.forward, run: true);
        Assert.Equal(1, Hud.instance.m_noStaminaFlashes);
        Assert.False(wolf.m_run);
        Assert.False(rider.m_run);
    }

    [Fact]
    public void PlayerMount_AttachesToANewMountPointOnTheOtherPlayer_OnlyWhenSet()
    {
        friend.transform.position = new Vector3(0f, 0f, 2f);
        Input.heldKeys.Add(KeyCode.LeftShift);
        rider.Interact(friend.gameObject, false);
        Assert.False(rider.IsAttached());

        LoadMountUp("[General]\nCanMountPlayer = True\n");
        rider.Interact(friend.gameObject, false);
        rider.Interact(friend.gameObject, false);
        Transform visual = friend.GetVisual().transform;
        Assert.Equal(2, visual.childCount);
        Assert.Same(visual.GetChild(1), rider.m_attachPoint);
        Assert.Equal(new Vector3(0f, 0.6997871f, -0.2250879f), rider.m_attachPoint.localPosition);
    }

    [Fact]
    public void Death_ClearsTheRiderOrThePassenger()
    {
        Humanoid wolf = MountedOn("Wolf");
        rider.OnDeath();
        Assert.Equal(ZDOID.None, Zdo(wolf).GetZDOID("rider"));
        Assert.False(Mount.isMounted);
        Assert.True(wolf.GetBaseAI().enabled);
        Assert.Equal(wolf.transform.position, wolf.GetBaseAI().m_patrolPoint);

        Host.Controls(rider, Vector3.forward);
        Humanoid lox = Host.NewCreature("Lox", new Vector3(0f, 0f, 3f));
        friend.transform.position = new Vector3(0f, 0f, 3f);
        Zdo(lox).Set("rider", friend.GetZDOID());
        rider.Interact(lox.gameObject, false);
        rider.OnDeath();
        Assert.Equal(ZDOID.None, Zdo(lox).GetZDOID("passenger"));
        Assert.False(Mount.isPassenger);
    }

    [Fact]
    public void Collider_ShrinksOnAttachWhileMounted_RestoredOnDetach()
    {
        MountedOn("Lox");
        Assert.Equal(0.75f, rider.m_collider.height);
        Assert.Equal(new Vector3(0f, 1.475f, 0f), rider.m_collider.center);
        Host.Controls(rider, Vector3.zero, jump: true);
        Assert.Equal(1.85f, rider.m_collider.height);
        Assert.Equal(new Vector3(0f, 0.925f, 0f), rider.m_collider.center);
    }
}
