// Loads both plug-ins as the mod loader does and plays one short session in which the game calls the
// patched methods, printing what each step did. The config files are read from the folder given as
// the first argument (default: example/config); the plug-ins' own log goes to the error stream.
using System;
using System.IO;
using System.Linq;
using BetterWards;
using MountUp;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// The order matters. Each plug-in's Awake binds its settings from the same folder. NewWorld
    /// must run before any player exists, because it destroys all players, clears the wards and
    /// creates the singletons that later steps read, such as Game.instance. The local player and
    /// profile id are set before Game.instance.Start so that the start-up code sees them.
    /// </summary>
    public static void Main(string[] args)
    {
        // A relative path, resolved against the working directory.
        string configDir = args.Length > 0 ? args[0] : "example/config";
        // LoadPlugin sets Paths.ConfigPath before adding the component, so Awake reads <GUID>.cfg
        // from that folder. For BetterWards this is BetterWards.cfg.
        Host.LoadPlugin<Mount>(configDir);
        Host.LoadPlugin<BetterWardsPlugin>(configDir);
        Console.WriteLine("Loaded Mount Up and BetterWards with the config files in " + Path.GetFullPath(configDir));

        Host.NewWorld();
        Player rider = Host.NewPlayer("Rider", 1001, Vector3.zero);
        Player friend = Host.NewPlayer("Friend", 1002, new Vector3(0f, 0f, 6f));
        Player.m_localPlayer = rider;
        Game.instance.m_playerProfile.m_playerID = rider.GetPlayerID();
        Console.WriteLine("Game start: the RPCs are registered, and the client asks for the config sync (the answer is logged)");
        Game.instance.Start();

        MountUpSession(rider, friend);
        BetterWardsSession(rider);
    }

    private static void MountUpSession(Player rider, Player friend)
    {
        Humanoid lox = Host.NewCreature("Lox", new Vector3(0f, 0f, 3f), level: 2);
        Humanoid wolf = Host.NewCreature("Wolf", new Vector3(10f, 0f, 0f));
        Humanoid deer = Host.NewCreature("Deer", new Vector3(-10f, 0f, 0f));
        foreach (Humanoid creature in new[] { lox, wolf, deer })
        {
            // NewCreature gives Visual no children, so any child listed here was added after the
            // creature was built.
            Console.WriteLine($"{creature.name} level {creature.GetLevel()}: " + string.Join(", ",
                Enumerable.Range(0, creature.GetVisual().transform.childCount).Select(i => creature.GetVisual().transform.GetChild(i))
                    .Select(point => point.name + " " + point.localPosition)));
        }
        ZDO loxZdo = ZDOMan.instance.GetZDO(lox.GetZDOID());

        // LeftShift stays held for every interaction below until the Clear at the end of this
        // session.
        Input.heldKeys.Add(KeyCode.LeftShift);
        // The stub's Interact only hands a tamed creature to its Tameable, which pets it, so any
        // mounting comes from the patched method.
        rider.Interact(lox.gameObject, false);
        Console.WriteLine($"Mount: attached to {rider.m_attachPoint.name} at {rider.transform.position}, rider {loxZdo.GetZDOID("rider")}, Lox AI {lox.GetBaseAI().enabled}, collider height {rider.m_collider.height}");

        rider.SetLookDir(Vector3.forward);
        // Controls advances Time.time by 1 and calls SetControls. In the stub, a non-zero movedir
        // while attached calls AttachStop, so the printed state shows what the patched SetControls
        // leaves.
        Host.Controls(rider, Vector3.forward);
        Console.WriteLine($"Steer forward: Lox move {lox.m_moveDir}, look {lox.m_lookDir}, run {lox.m_run}");

        Host.Controls(rider, Vector3.forward, run: true);
        float stamina = rider.m_stamina;
        // The stub's CheckRun uses no stamina, so any drop from the starting 50 comes from the
        // patched method.
        rider.CheckRun(Vector3.forward, 1f);
        Console.WriteLine($"Run: Lox run {lox.m_run}, stamina {stamina} -> {rider.m_stamina}");
        // A 20-second step; the next line prints the stamina left and how many times the Hud
        // flashed.
        rider.CheckRun(Vector3.forward, 20f);
        Host.Controls(rider, Vector3.forward, run: true);
        Console.WriteLine($"Out of stamina ({rider.m_stamina}): bar flashed {Hud.instance.m_noStaminaFlashes} time(s), Lox run {lox.m_run}");

        // A jump detaches the rider in the stub's SetControls.
        Host.Controls(rider, Vector3.zero, jump: true);
        Console.WriteLine($"Jump: attached {rider.IsAttached()}, rider {loxZdo.GetZDOID("rider")}, Lox AI {lox.GetBaseAI().enabled}, patrol point {lox.GetBaseAI().m_patrolPoint}, collider height {rider.m_collider.height}");

        // The friend's client mounts the Lox; this client sees the rider in the Lox's ZDO.
        friend.AttachStart(lox.GetVisual().transform.Find("MountPoint"), false, false, "attach_chair", Vector3.zero);
        loxZdo.Set("rider", friend.GetZDOID());
        // The Lox's rider slot already holds the friend, so this interaction tests the passenger
        // seat.
        rider.Interact(lox.gameObject, false);
        Console.WriteLine($"Passenger behind the friend: attached to {rider.m_attachPoint.name}, passenger {loxZdo.GetZDOID("passenger")}");
        Host.Controls(rider, Vector3.forward);
        Console.WriteLine($"Passenger moves: attached {rider.IsAttached()}, passenger {loxZdo.GetZDOID("passenger")}");

        // A Player has no Tameable, so the stub's Interact does nothing here; any attachment comes
        // from the patched method.
        rider.Interact(friend.gameObject, false);
        // parent.parent reaches the Player only when the attach point sits two levels below it, as
        // under Visual/Body from NewPlayer.
        Console.WriteLine($"Player mount: attached to {rider.m_attachPoint.name} on {rider.m_attachPoint.parent.parent.GetComponent<Player>().GetHoverName()} at {rider.transform.position}");
        Host.Controls(rider, Vector3.forward);

        rider.Interact(wolf.gameObject, false);
        ZDO wolfZdo = ZDOMan.instance.GetZDO(wolf.GetZDOID());
        Console.WriteLine($"Mount the Wolf: rider {wolfZdo.GetZDOID("rider")}");
        // Dies while mounted on the Wolf; the next line shows what was undone.
        rider.OnDeath();
        Console.WriteLine($"Death: Wolf rider {wolfZdo.GetZDOID("rider")}, mounted {Mount.isMounted}, Wolf AI {wolf.GetBaseAI().enabled}");
        Host.Controls(rider, Vector3.forward);
        Input.heldKeys.Clear();
    }

    private static void BetterWardsSession(Player rider)
    {
        // The ward sits at (100, 0, 100) with radius 10. The outside point is sqrt(50² + 50²) ≈
        // 70.7 away, well past 10.
        Vector3 inside = new Vector3(100f, 0f, 100f);
        Vector3 outside = new Vector3(50f, 0f, 50f);
        // Creator 2002 is not the rider (1001), and the permitted list is empty, so IsPermitted is
        // false for the rider.
        Host.Ward(inside, 10f, 2002);
        // Two saved wards belong to the rider and one to 2002; RPC_CharacterID at the end lets the
        // plug-in log them.
        Host.SavedWards(rider.GetPlayerID(), rider.GetPlayerID(), 2002);

        Piece workbench = new GameObject("piece_workbench").AddComponent<Piece>();
        workbench.m_name = "$piece_workbench";
        workbench.m_resources = new[] { new Piece.Requirement { m_resItem = ObjectDBItem("Wood"), m_amount = 10, m_recover = true } };
        Console.WriteLine("Workbench costs " + Costs(workbench));
        rider.m_selectedPiece = workbench;
        // The stub's GetPiece just returns the selected piece, so any change in the second cost
        // line comes from the patched method.
        rider.GetPiece();
        Console.WriteLine("Workbench selected, it costs " + Costs(workbench));

        foreach (Vector3 position in new[] { inside, outside })
        {
            rider.transform.position = position;
            Attack attack = new Attack();
            // Cleared so that a message from the previous hit is not printed again.
            rider.m_lastMessage = null;
            // The stub always records the ground change, so "false" can only come from the patched
            // method.
            attack.SpawnOnHitTerrain(position + Vector3.forward);
            Console.WriteLine($"Ground hit at {position}: message {rider.m_lastMessage ?? "none"}, ground changed {attack.m_groundChanges.Count > 0}");
        }

        Humanoid boar = Host.NewCreature("Boar", outside);
        // The stub subtracts the total damage, so without patches health goes from 100 to 90.
        boar.RPC_Damage(Host.LocalPeer, new HitData { m_damage = new HitData.DamageTypes { m_slash = 10f } });
        Console.WriteLine($"Creature hit for 10 slash: health 100 -> {boar.m_health}");

        // Food 30, stamina 10, burn time 300. Each stub UpdateFood call takes 30/300 = 0.1 health
        // and 10/300 ≈ 0.033 stamina.
        ItemDrop meat = Host.Item("CookedMeat", 30f, 10f, 300f);
        rider.m_foods.Add(new Player.Food { m_item = meat.m_itemData, m_health = 30f, m_stamina = 10f });
        // The stub's OnDeath removes 5% of each level, so 20 becomes 19, then 18.05 after a second
        // death.
        rider.m_skills.m_skills.Add(new Skills.Skill { m_level = 20f });
        foreach (Vector3 position in new[] { inside, outside })
        {
            rider.transform.position = position;
            // The second pass starts from the values the first pass left.
            rider.UpdateFood(1f, false);
            Player.Food food = rider.m_foods[0];
            Console.WriteLine($"Food at {position} after one burn: health {food.m_health}, stamina {food.m_stamina}");
            rider.OnDeath();
            Console.WriteLine($"Death at {position}: skill level {rider.m_skills.m_skills[0].m_level}");
        }
        rider.transform.position = inside;
        rider.GetTotalFoodValue(out float hp, out float stamina);
        Console.WriteLine($"Food totals inside the ward: health {hp}, stamina {stamina}");

        // The stub's SetupLanguage only clears the words; Localize returns any unmatched text in
        // brackets.
        Localization.instance.SetupLanguage("English");
        Console.WriteLine($"Words: {Localization.instance.Localize("Compost Barrel")}, {Localization.instance.Localize("$item_wood")}");

        ChangeLog changeLog = new ChangeLog { m_changeLog = new TextAsset("The game's own changes.") };
        changeLog.Start();
        Console.WriteLine("Changelog:" + changeLog.m_shownText.Replace("\n", "\n    "));

        Console.WriteLine("Character id sent: the plug-in logs the player's saved wards");
        ZNet.instance.RPC_CharacterID(Host.LocalPeer, rider.GetZDOID());
    }

    /// <summary>
    /// GetItemPrefab returns null for an unknown name, and GetComponent would then fail. Wood
    /// exists because NewWorld adds it.
    /// </summary>
    private static ItemDrop ObjectDBItem(string name) => ObjectDB.instance.GetItemPrefab(name).GetComponent<ItemDrop>();

    /// <summary>
    /// Formats each requirement as "name xamount", e.g. "Wood x10".
    /// </summary>
    private static string Costs(Piece piece) => string.Join(", ", piece.m_resources.Select(r => $"{r.m_resItem.m_itemData.m_shared.m_name} x{r.m_amount}"));
}
