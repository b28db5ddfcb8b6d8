/*
 * The RunScene's roots, as the Unity player would load them from the scene file: the game's
 * components that the scene holds and that nothing else creates, with the serialized fields that
 * the run's jobs read. Everything else the code looks up (HUD panels, containers, models) is a
 * blank placeholder that the engine stand-in makes when it is asked for; art stays blank.
 */
using System.Collections.Generic;
using Devdog.InventorySystem.UI;
using PathologicalGames;
using SolbeTro;
using UnityEngine;
using static RunPrefabs;

public static class RunScene
{
    /* The roles of RoleData, each with its intro path. */
    private const int RoleCount = 5;

    public static void Build()
    {
        new GameObject("GameController").AddComponent<GameController>();
        Camera();
        Hud();
        PopWins();
        Role();
        Partner();
        new GameObject("SectionMgr").AddComponent<SectionMgr>();
        new GameObject("DropItemMgr").AddComponent<DropItemMgr>();
        new GameObject("PickupItemMgr").AddComponent<PickupItemMgr>();
        Scenery();
        Space<BossSpace>("BossSpace");
        Space<EnlargeSpace>("EnlargeSpace");
        Space<RewardSpace>("RewardSpace");
        Particles();
        // Shows the role's model on the death panel (PanelDeathControl.Show).
        new GameObject("To2DManager1").AddComponent<To2DManager1>();
    }

    /* The particle pool lists its prefabs in the scene; RoleParticle.InitParticle takes only the
       listed ones (and plays some of them unchecked, e.g. PlayDustParticle). */
    private static void Particles()
    {
        SpawnPool pool = new GameObject("ParticlePool").AddComponent<SpawnPool>();
        List<string> names = new List<string>
        {
            "ATM3_HuDun(xg)", "Js_FuHuo", "C_JB", "C_JF", "XiFu", "HuiChen_FX", "JiaSu_Chan", "JiaXue",
            "Role_Death_FX", "JN_chonchi_FX", "BianShen_C", "JN_tianshenxiafang_zhuantai",
            "JN_public_honghuangzhili", "JN_leidi_zhuantai", "JN_leidi_xuqi", "JN_leidi_guiji", "JN_chongci_huaban"
        };
        foreach (RoleInfo role in Singleton<RoleModel>.Instance.RoleList)
        {
            names.Add(role.AttackEffectName + "1");
            names.Add(role.AttackEffectName + "2");
            names.Add(role.AttackEffectName + "3");
            names.Add(role.StartGameEffectName);
        }
        foreach (string name in names)
        {
            pool.prefabPools[name] = new PrefabPool();
        }
    }

    /* CameraMgr flies its child MainCamera along Path<roleId> (CameraMgr.PlayStartGameCameraAni)
       and hands it to NavigationFollow's place, then CameraFollow follows the role at the offset
       the camera starts at (CameraFollow.Awake). */
    private static void Camera()
    {
        GameObject mgr = new GameObject("CameraMgr");
        Vector3 offset = new Vector3(2f, 2.5f, -9f);
        GameObject camera = Child(mgr, "MainCamera", offset);
        camera.tag = "MainCamera";
        camera.AddComponent<UnityEngine.Camera>();
        camera.AddComponent<CameraFollow>().posFollowSpeed = new Vector3(10f, 3f, 10f);
        for (int roleId = 1; roleId <= RoleCount; roleId++)
        {
            GameObject path = Child(mgr, "Path" + roleId, Vector3.zero);
            path.AddComponent<CameraPaths>();
            Child(path, "Waypoint0", new Vector3(6f, 1.5f, -3f));
            Child(path, "Waypoint1", new Vector3(4f, 2f, -6f));
            Child(path, "Waypoint2", offset);
        }
        mgr.AddComponent<CameraMgr>();
        GameObject navigation = new GameObject("NavigationFollow");
        navigation.transform.position = offset;
        navigation.AddComponent<NavigationFollow>().posFollowSpeed = new Vector3(10f, 3f, 10f);
    }

    /* GameUIControl and the HUD below it (GameUIControl.Init and PanelGameControl.Init find the
       panels by path, as placeholders). The mission boards of the three fight types, the mission
       tips and the combo effect start hidden: the code shows the ones the run uses
       (PanelGameControl.StartUI, ShowMissionTips, ShowPerfect). */
    private static void Hud()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<GameUIControl>();
        // The tip window (UIManager.Tip: PanelMenuControl.TouchRestart short of power).
        new GameObject("WinManager").AddComponent<WinManager>().Winss.Add(UiScene.Window(canvas, "Win/Tip", new TipContext()));
        GameObject game = Child(Child(canvas, "GameUI", Vector3.zero), "Game", Vector3.zero);
        GameObject target = Child(Child(game, "TopPanel", Vector3.zero), "BGTarget", Vector3.zero);
        foreach (GameObject hidden in new[] { Child(target, "Panel1", Vector3.zero), Child(target, "Panel2", Vector3.zero),
            Child(target, "Panel3", Vector3.zero), Child(game, "NodeMissionTips", Vector3.zero), Child(game, "NodeAttackEffect", Vector3.zero) })
        {
            hidden.SetActive(false);
        }
    }

    /* The pop-ups over the run: PopWinManager's gift packs (by GiftPack.PrefabId 1..14: GiftBagProp's,
       the boss space's half-time offer, the revive's resource offer, the endless level-up's), each
       window holding its context and its view; GiftPack9 counts down before it shows its close
       button (CountDownAndShow); the level-up pack bought opens the level-up item award. A free
       pack shows what it gives on UIControllerMono's AwardsMono. */
    private static void PopWins()
    {
        GameObject canvas = GameObject.Find("Canvas");
        PopWinManager manager = new GameObject("PopWinManager").AddComponent<PopWinManager>();
        manager.AccountLevelUpItemAward = UiScene.Window(canvas, "PopWin/AccountLevelUpItemAward", null);
        manager.GiftPacks = new List<UIWindow>();
        for (int id = 1; id <= 14; id++)
        {
            UIWindow window = UiScene.Window(canvas, "PopWin/GiftPack" + id, null);
            UiScene.Fill(Child(window.gameObject, "GiftPack", Vector3.zero).AddComponent<GiftPackMono>(), 1);
            if (id == 9)
            {
                UiScene.Fill(Child(window.gameObject, "CountDown", Vector3.zero).AddComponent<CountDownAndShow>(), 1);
            }
            manager.GiftPacks.Add(window);
        }
        GameObject awards = Child(canvas.transform.Find("PopWin").gameObject, "Awards", Vector3.zero);
        new GameObject("UIControllerMono").AddComponent<UIControllerMono>().AwardsMono = UiScene.Fill(awards.AddComponent<AwardsMono>(), 1);
        awards.SetActive(false);
    }

    /* The role (Player, tagged so for CoinRotateTrigger and TengPathProp), its root at its feet:
       RoleController moves it with its CharacterController (jump strength and gravity are its
       serialized fields) and takes its contacts (RoleController.OnTriggerEnter,
       SectionCheck.OnTriggerEnter). The checks on it find what it
       can attack: MonsterCheck's zones ahead (MonsterColliderCheck: NormakKill, and the closer
       perfect zone), ObsCheck's (RoleSkill.AutoSkillCheckObsIE), KillHelperCheck's and
       EnlargeSpaceCheck's; MagnetCheck's sphere pulls pickups in; ChangeToCheck turns what it
       sweeps into the item groups sliverCoinID and goldCoinID (ItemGroupData 11, 12). */
    private static void Role()
    {
        GameObject role = new GameObject("Player");
        role.tag = "Player";
        CharacterController character = role.AddComponent<CharacterController>();
        character.center = new Vector3(0f, 1f, 0f);
        RoleController controller = role.AddComponent<RoleController>();
        controller.HangPathBalloon = Child(role, "HangPathBalloon", Vector3.zero);
        controller.HangPathBalloon.AddComponent<HangPropAnim>();
        controller.jumpVelocity = 9f;
        controller.secondJumpVelocity = 8f;
        controller.multiJumpVelocity = 8f;
        controller.jumpGraity = 18f;
        controller.secondJumpGraity = 18f;
        controller.multiJumpGraity = 18f;
        controller.hangDownGraityChangeSpeed = 8f;
        role.AddComponent<SectionCheck>();

        GameObject monsterCheck = Child(role, "MonsterCheck", new Vector3(0f, 1f, 0f));
        MonsterCheck monsters = monsterCheck.AddComponent<MonsterCheck>();
        GameObject normalKill = Child(monsterCheck, "NormakKill", Vector3.zero);
        Trigger(normalKill, "Untagged", new Vector3(0.65f, -0.77f, 0f), new Vector3(1.9f, 1.516f, 0.4f));
        MonsterColliderCheck normal = normalKill.AddComponent<MonsterColliderCheck>();
        normal.killTypeCheck = KillType.Normal;
        normal.monsterCheck = monsters;
        GameObject perfectKill = Child(monsterCheck, "PrefectKill", Vector3.zero);
        Trigger(perfectKill, "Untagged", new Vector3(0.8f, -0.77f, 0f), new Vector3(0.8f, 1.516f, 0.4f));
        MonsterColliderCheck perfect = perfectKill.AddComponent<MonsterColliderCheck>();
        perfect.killTypeCheck = KillType.Prefect;
        perfect.monsterCheck = monsters;

        GameObject magnet = Child(role, "MagnetCheck", new Vector3(0f, 1f, 0f));
        magnet.AddComponent<SphereCollider>().isTrigger = true;
        magnet.GetComponent<SphereCollider>().radius = 0.45f;
        magnet.AddComponent<MagnetCheck>();

        GameObject obstacles = Child(role, "ObsCheck", Vector3.zero);
        Trigger(obstacles, "Untagged", new Vector3(2.5f, 1f, 0f), new Vector3(3f, 2f, 0.4f));
        obstacles.AddComponent<ObsCheck>();

        GameObject change = Child(role, "ChangeToCheck", Vector3.zero);
        Trigger(change, "Untagged", new Vector3(0f, 1f, 0f), new Vector3(1f, 4f, 4f));
        ChangeToCheck changeTo = change.AddComponent<ChangeToCheck>();
        changeTo.sliverCoinID = 11;
        changeTo.goldCoinID = 12;

        GameObject killHelper = Child(role, "KillHelperCheck", Vector3.zero);
        Trigger(killHelper, "Untagged", Vector3.zero, new Vector3(0.1f, 0.1f, 0.1f));
        killHelper.AddComponent<KillHelperCheck>();

        GameObject enlarge = Child(role, "EnlargeSpaceCheck", Vector3.zero);
        EnlargeSpaceCheck enlargeCheck = enlarge.AddComponent<EnlargeSpaceCheck>();
        GameObject enlargeCol = Child(enlarge, "EnlargeSpaceColCheck", Vector3.zero);
        Trigger(enlargeCol, "Untagged", new Vector3(1f, 1f, 0f), new Vector3(2f, 2f, 0.4f));
        enlargeCol.AddComponent<EnlargeSpaceColCheck>().check = enlargeCheck;
    }

    /* PartnerController spawns the partner under itself and finds its skill check below it
       (PartnerController.Init), and the props its skills bring to the role, each spawning its
       pickup (PartnerSkill.CreateProp, PartnerSkillProp.Init); a storm washes the screen. */
    private static void Partner()
    {
        GameObject partner = new GameObject("PartnerController");
        partner.AddComponent<PartnerController>();
        GameObject check = Child(partner, "PartnerSkillCheck", new Vector3(1f, 0f, 0f));
        Trigger(check, "Untagged", Vector3.zero, new Vector3(0.3f, 2f, 2f));
        check.AddComponent<PartnerSkillCheck>();
        string[,] props = { { "Shield", "ShieldProp" }, { "Magnet", "MagnetProp" }, { "Power", "PowerProp" },
            { "Leidian", "LeidianProp" }, { "Xieping", "StormProp" }, { "Tianshen", "ChaoShenProp" } };
        for (int i = 0; i < props.GetLength(0); i++)
        {
            Child(partner, props[i, 0], Vector3.zero).AddComponent<PartnerSkillProp>().PropPrefabName = props[i, 1];
        }
    }

    /* The scrolling scenery parts (EnvironmentControllor.envParts, indexed by LevelRoadData's
       EnvType) and the background images (BackgroundControllor.BGImageList, by BgType). */
    private static void Scenery()
    {
        GameObject environment = new GameObject("EnvironmentControllor");
        List<Transform> parts = new List<Transform>();
        for (int i = 0; i < 3; i++)
        {
            GameObject part = Child(environment, "EnvPart" + i, Vector3.zero);
            part.SetActive(false);
            parts.Add(part.transform);
        }
        environment.AddComponent<EnvironmentControllor>().envParts = parts.ToArray();

        GameObject background = new GameObject("BackgroundControllor");
        BackgroundControllor controllor = background.AddComponent<BackgroundControllor>();
        controllor.BGImageList = new List<Transform>();
        for (int i = 1; i <= 3; i++)
        {
            controllor.BGImageList.Add(Child(background, "BG" + i, Vector3.zero).transform);
        }
        GameObject special = Child(background, "SpecialSpaceBG", Vector3.zero);
        special.SetActive(false);
        controllor.SpecialSpaceBG = special.transform;
    }

    /* A special space: its background and its enter/exit effect (SpecialSpaceBase.EnterSpace). */
    private static void Space<T>(string name) where T : SpecialSpaceBase<T>
    {
        GameObject space = new GameObject(name);
        T component = space.AddComponent<T>();
        GameObject background = Child(space, "Background", Vector3.zero);
        background.SetActive(false);
        component.backgroundGO = background;
        GameObject beginEnd = Child(space, "BeginEnd", Vector3.zero);
        beginEnd.SetActive(false);
        component.beginEnd = beginEnd.AddComponent<ParticleSystem>();
    }
}
