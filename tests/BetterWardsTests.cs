using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BetterWards;
using BetterWards.PatchClasses;
using HarmonyLib;
using UnityEngine;
using Xunit;

public class BetterWardsTests : World
{
    private static readonly Vector3 inside = new Vector3(100f, 0f, 100f);
    private static readonly Vector3 outside = new Vector3(50f, 0f, 50f);
    private readonly PrivateArea ward;

    public BetterWardsTests()
    {
        ward = Host.Ward(inside, 10f, 2002);
    }

    private static ItemDrop Item(string name) => ObjectDB.instance.GetItemPrefab(name).GetComponent<ItemDrop>();

    private static Piece.Requirement Req(string name, int amount) => new Piece.Requirement { m_resItem = Item(name), m_amount = amount };

    private static string Costs(Piece.Requirement[] reqs) => string.Join(", ", reqs.Select(r => r.m_resItem.name + " x" + r.m_amount));

    private bool GroundChangedAt(Vector3 position)
    {
        rider.transform.position = position;
        rider.m_lastMessage = null;
        Attack attack = new Attack();
        attack.SpawnOnHitTerrain(position);
        return attack.m_groundChanges.Count == 1;
    }

    [Fact]
    public void Load_BindsTheSettingsSetsTheCostConfigAndPatches()
    {
        new Harmony("BetterWards").UnpatchAll("BetterWards");
        CostConfig.Current = null;
        File.WriteAllText(Path.Combine(configDir, "BetterWards.cfg"), "[Feast]\nFeastValue = 4\n");
        Host.LoadPlugin<BetterWardsPlugin>(configDir);
        Assert.Equal(4f, BetterWardsPlugin.ClientConfigs.FeastValue);
        Assert.Contains("[Death]", File.ReadAllText(Path.Combine(configDir, "BetterWards.cfg")));
        Assert.Equal(5, CostConfig.Current.PieceOverrides.Length);
        Assert.True(Harmony.HasAnyPatches("BetterWards"));
    }

    [Fact]
    public void CraftingStationCost_OverriddenWhenThePieceIsSelected_NotWhenSwitchedOff()
    {
        Piece workbench = new GameObject("piece_workbench").AddComponent<Piece>();
        workbench.m_name = "$piece_workbench";
        workbench.m_resources = new[] { Req("Wood", 10) };
        rider.m_selectedPiece = workbench;
        BetterWardsPlugin.wardCostIncreaseEnabled.Value = false;
        rider.GetPiece();
        Assert.Equal("Wood x10", Costs(workbench.m_resources));
        BetterWardsPlugin.wardCostIncreaseEnabled.Value = true;
        rider.GetPiece();
        Assert.Equal("Resin x25, Wood x30", Costs(workbench.m_resources));
        rider.GetPiece();
        Assert.Equal("Resin x25, Wood x30", Costs(workbench.m_resources));
    }

    [Fact]
    public void UpdateReqs_EditsRemovesAndAdds_AnUnknownItemIsSkipped_NoRequirementsLeaveTheCosts()
    {
        Host.Item("Stone");
        Item("Wood").m_itemData.m_shared.m_name = "$item_wood";
        Piece.Requirement[] reqs = UpdateReqs.Update(new[] { Req("Wood", 10), Req("Stone", 5) }, new[]
        {
            new CostConfig.OverrideReq { Name = "$item_wood", Amount = 3 },
            new CostConfig.OverrideReq { Name = "Stone", Remove = true },
            new CostConfig.OverrideReq { Name = "Resin", Amount = 2 },
            new CostConfig.OverrideReq { Name = "UnknownItem", Amount = 1 },
            new CostConfig.OverrideReq { Name = "LeatherScraps", Amount = 4 },
        });
        Assert.Equal("Wood x3, Resin x2, LeatherScraps x4", Costs(reqs));
        Assert.DoesNotContain("[$item_wood]", TakeLog());

        Piece forge = new GameObject("forge").AddComponent<Piece>();
        forge.m_name = "$piece_forge";
        forge.m_resources = new[] { Req("Stone", 5) };
        CostConfig.Current.PieceOverrides = new[] { new CostConfig.PieceOverride { Name = "$piece_forge", GroundOnly = true } };
        UpdateReqs.UpdatePiece(forge);
        Assert.True(forge.m_groundOnly);
        Assert.Equal("Stone x5", Costs(forge.m_resources));
    }

    [Fact]
    public void PlaceWard_LogsTheSelectedPieceAndThePieceAwake_CountsThePlayersWardsOnTheCharacterId()
    {
        rider.m_selectedPiece = new GameObject("piece_bed").AddComponent<Piece>();
        Assert.Same(rider.m_selectedPiece, rider.GetSelectedPiece());
        string log = TakeLog();
        Assert.Contains("Awake: Overwrite Piecetable for piece_bed", log);
        Assert.Contains("GetSelectedPiece changed to <color=yellow>piece_bed</color>", log);
        rider.m_selectedPiece = new GameObject("piece_ward").AddComponent<Piece>();
        Assert.Same(ZoneManager.WARD_PIECE.GetComponent<Piece>(), rider.GetSelectedPiece());
        rider.m_selectedPiece = null;
        Assert.Null(rider.GetSelectedPiece());

        Host.SavedWards(1001, 1001, 2002);
        ZNet.instance.RPC_CharacterID(Host.LocalPeer, rider.GetZDOID());
        Assert.Contains("Wards Found of Player: 2", TakeLog());
    }

    [Fact]
    public void Terrain_GroundChangeInAWardWithoutAccessIsCancelledWithAMessage()
    {
        Assert.False(GroundChangedAt(inside));
        Assert.Equal("[11344]", rider.m_lastMessage);
    }

    [Fact]
    public void TerrainPrefix_LetsTheGroundChangeOutside_WithAccess_OrWithBothSwitchesOff()
    {
        Assert.True(GroundChangedAt(outside));
        ward.m_permitted.Add(rider.GetPlayerID());
        Assert.True(GroundChangedAt(inside));
        ward.m_permitted.Clear();
        BetterWardsPlugin.noTerrain.Value = false;
        Assert.False(GroundChangedAt(inside));
        BetterWardsPlugin.wardEnabled.Value = false;
        Assert.True(GroundChangedAt(inside));
        Assert.Null(rider.m_lastMessage);
    }

    [Fact]
    public void CreatureDamage_IncreasedByThePercent_NotForPlayersNorWhenSwitchedOff()
    {
        HitData Hit() => new HitData { m_damage = new HitData.DamageTypes { m_slash = 10f, m_fire = 10f } };
        Humanoid boar = Host.NewCreature("Boar", outside);
        boar.RPC_Damage(Host.LocalPeer, Hit());
        Assert.Equal(75f, boar.m_health);
        friend.m_health = 100f;
        friend.RPC_Damage(Host.LocalPeer, Hit());
        Assert.Equal(80f, friend.m_health);
        BetterWardsPlugin.wardEnabled.Value = false;
        boar.RPC_Damage(Host.LocalPeer, Hit());
        Assert.Equal(55f, boar.m_health);
    }

    [Fact]
    public void NoFoodDrain_InsideAWard_DrainsOutsideOrWhenUpkeepIsRequired()
    {
        ItemDrop meat = Host.Item("CookedMeat", 30f, 20f, 10f);
        Player.Food food = new Player.Food { m_item = meat.m_itemData, m_health = 30f, m_stamina = 20f };
        rider.m_foods.Add(food);
        rider.transform.position = inside;
        rider.UpdateFood(1f, false);
        Assert.Equal((30f, 20f), (food.m_health, food.m_stamina));
        rider.transform.position = outside;
        rider.UpdateFood(1f, false);
        Assert.Equal((27f, 18f), (food.m_health, food.m_stamina));
        rider.transform.position = inside;
        ConfigSync.Config.NoUpkeep_Requirement = false;
        rider.UpdateFood(1f, false);
        Assert.Equal((24f, 16f), (food.m_health, food.m_stamina));
    }

    [Fact]
    public void Death_InsideAWardKeepsTheSkills_OutsideOrSwitchedOffTheyDrop()
    {
        Skills.Skill skill = new Skills.Skill { m_level = 20f };
        rider.m_skills.m_skills.Add(skill);
        rider.transform.position = inside + new Vector3(10.5f, 0f, 0f);
        rider.OnDeath();
        Assert.Equal(20f, skill.m_level);
        rider.transform.position = outside;
        rider.OnDeath();
        Assert.Equal(19f, skill.m_level);
        rider.transform.position = inside;
        ConfigSync.Config.Death_Player_SkipSkillLoss = false;
        rider.OnDeath();
        Assert.Equal(18.05f, skill.m_level);
    }

    [Fact]
    public void Feast_AddsStaminaInsideAWard_NotOutsideNorSwitchedOff()
    {
        rider.m_foods.Add(new Player.Food { m_health = 30f, m_stamina = 20f });
        float Stamina()
        {
            rider.GetTotalFoodValue(out float hp, out float stamina);
            return stamina;
        }
        rider.transform.position = inside;
        Assert.Equal(30f, Stamina());
        BetterWardsPlugin.ClientConfigs.FeastInRange = false;
        Assert.Equal(20f, Stamina());
        rider.transform.position = outside;
        BetterWardsPlugin.ClientConfigs.FeastInRange = true;
        Assert.Equal(20f, Stamina());
    }

    [Fact]
    public void Localization_SetupLanguageAddsTheWords()
    {
        Assert.Equal("[Compost Barrel]", Localization.instance.Localize("Compost Barrel"));
        Localization.instance.SetupLanguage("English");
        Assert.Equal("Compost Barrel", Localization.instance.Localize("Compost Barrel"));
    }

    [Fact]
    public void Changelog_PutsTheModsChangesBeforeTheGames_UnlessSwitchedOff()
    {
        string Shown()
        {
            ChangeLog changeLog = new ChangeLog { m_changeLog = new TextAsset("game") };
            changeLog.Start();
            return changeLog.m_shownText;
        }
        Assert.Contains("BetterWards v1.5.3", Shown());
        Assert.EndsWith("</color>\ngame", Shown());
        BetterWards.ConfigSync.Config._ChangelogOn.Value = false;
        Assert.Equal("game", Shown());
    }

    [Fact]
    public void ConfigSync_TheClientAsksAtGameStart_TheServerAnswers_TheClientUnpacks()
    {
        Assert.Contains("BetterWards Received", TakeLog());
        Host.NewWorld(isServer: true);
        Game.instance.Start();
        Assert.DoesNotContain("BetterWards Received", TakeLog());
    }

    [Fact]
    public void ConfigSync_AKnownPeerGetsTheAdminEventInstead()
    {
        ZNet.instance.m_peers.Add(new ZNetPeer { m_uid = Host.LocalPeer });
        TakeLog();
        Game.instance.Start();
        string log = TakeLog();
        Assert.Contains("different debug environment", log);
        Assert.DoesNotContain("BetterWards Received", log);
    }

    [Fact]
    public void DedicatedServer_LogsThatTheConfigurationIsWritten()
    {
        Assert.DoesNotContain("Configuration is written", TakeLog());
        Host.NewWorld(isServer: true);
        Assert.Contains("Configuration is written", TakeLog());
    }

    private static string Serve(string body)
    {
        HttpListener listener = new HttpListener();
        string address = $"http://127.0.0.1:{FreePort()}/";
        listener.Prefixes.Add(address);
        listener.Start();
        Task.Run(() =>
        {
            HttpListenerContext context = listener.GetContext();
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
            context.Response.Close();
            listener.Stop();
        });
        return address + "releases/latest";
    }

    private static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [Fact]
    public void UpdateCheck_NewOnlyForAnotherVersion_FalseWhenTheAnswerIsUnreadableOrMissing()
    {
        BetterWardsPlugin.ApiRepository = Serve("{\"tag_name\":\"v1.5.3\"}");
        Assert.False(Settings.isNewVersionAvailable());
        BetterWardsPlugin.ApiRepository = Serve("{\"tag_name\":\"v1.6.0\",\"name\":\"x\"}");
        Assert.True(Settings.isNewVersionAvailable());
        Assert.Equal("1,6,0", BetterWardsPlugin.newestVersion);
        BetterWardsPlugin.ApiRepository = Serve("{}");
        Assert.False(Settings.isNewVersionAvailable());
        Assert.Equal("Error getting latest.", BetterWardsPlugin.newestVersion);
        BetterWardsPlugin.ApiRepository = $"http://127.0.0.1:{FreePort()}/";
        BetterWardsPlugin.newestVersion = null;
        Assert.False(Settings.isNewVersionAvailable());
        Assert.Equal("Error getting latest.", BetterWardsPlugin.newestVersion);
    }

    [Fact]
    public void ObjectDBWrapper_FindsAnItemByItsSharedName()
    {
        Assert.Same(Item("Resin"), ObjectDBWrapper.GetItem("Resin"));
        Assert.Null(ObjectDBWrapper.GetItem("Nothing"));
    }
}
