/*
 * The prefab content that the game's code reads, by prefab name: the engine stand-in hands each new
 * blank prefab or pool instance here (EngineHost.PrefabBuilder) before its scripts wake. Only the
 * child structure, colliders, tags and serialized values that the jobs read are filled in; the art
 * stays blank.
 */
using System.Collections.Generic;
using SolbeTro;
using UnityEngine;

public static class RunPrefabs
{
    /* Road pieces are 20 long (RoadGroupData places them 20 apart), with the road's top at y 0. */
    private const float RoadLength = 20f;

    public static void Build(GameObject prefab)
    {
        switch (prefab.name)
        {
            case "BoxEffect":
                // EffectMgr.ShowBoxEffect shows the box's sprite, ShowAwards each award's icon and name.
                UiScene.Fill(prefab.AddComponent<BoxEffect>(), 1);
                break;
            case "BoxEffect02":
                UiScene.Fill(prefab.AddComponent<BoxEffect2>(), 1);
                break;
            case "AwardsSpecailItem":
                // AwardsSpecialMono.Show lists each award's name and icon.
                UiScene.Fill(prefab.AddComponent<AwardSpecialItemMono>(), 1);
                break;
            case "WorldWindowDressItem":
                // WorldWindowDressMono lists a cell per free costume; a click on the cell places it.
                WorldWindowDressItemMono cell = UiScene.Fill(prefab.AddComponent<WorldWindowDressItemMono>(), 1);
                prefab.AddComponent<UnityEngine.UI.Button>();
                ButtonCall place = prefab.AddComponent<ButtonCall>();
                place.Target = cell;
                place.Method = "Click";
                break;
            case "PowerShopItem":
                // PowerShopItem.Init shows the full or the half price and the item's art.
                PowerShopItem shopItem = UiScene.Fill(prefab.AddComponent<PowerShopItem>(), 1);
                ButtonCall buy = Child(prefab, "BuyBtn", Vector3.zero).AddComponent<ButtonCall>();
                buy.gameObject.AddComponent<UnityEngine.UI.Button>();
                buy.Target = shopItem;
                buy.Method = "ClickBuyBtn";
                break;
            case "ImageLoad":
                // ImageLoad.Init indexes its sprite list, the atlas: a blank sprite for each icon the
                // items name (Item.Icon, a small and a full one split by '|'), whose pixels the
                // partner skill copies (PartnerSkill.PlayPegtopSkill); the rest of the art is left out.
                List<Sprite> sprites = new List<Sprite>();
                foreach (Dictionary<string, string> item in Singleton<DBMgr>.Instance.GetConfigDic("Item").Values)
                {
                    foreach (string icon in item["Icon"].Split('|'))
                    {
                        Sprite sprite = Resources.Load<Sprite>(icon);
                        if (icon.Length > 0 && !sprites.Contains(sprite))
                        {
                            sprites.Add(sprite);
                        }
                    }
                }
                prefab.AddComponent<ImageLoad>().SpriteList = sprites;
                break;
            case "Hero1":
            case "Hero2":
            case "Hero3":
            case "Hero4":
            case "Hero5":
                // RoleController.Init reads the model under child 0 (RoleDressManager.InitRoleDress),
                // CameraMgr.Start looks at the bone Bip001.
                Child(Child(prefab, "Model", Vector3.zero), "Bip001", new Vector3(0f, 1f, 0f));
                break;
            case "Partner1":
            case "Partner2":
            case "Partner3":
            case "Partner4":
            case "Partner5":
                // The partner's own skill, which PartnerSkill.PlaySkill raises (its serialized
                // SkillEvent), as the partner bonuses name them (PropertyAddType.Partner_spear1,
                // _firebird1, _prop_sm1, _prop_lx1, _gold_wave1): the spear, the fire bird, a shield
                // magnet or power, a lightning, storm or sky god, the gold wave.
                PartnerSkill skill = prefab.AddComponent<PartnerSkill>();
                UnityEngine.Events.UnityAction[] skills = { skill.SkillThrowSpear, skill.SkillAttackMonster,
                    skill.SkillCreateShieldOrMagnet, skill.SkillCreateLeidOrXiep, skill.SkillGoldWave };
                PartnerSkillEvent skillEvent = new PartnerSkillEvent();
                skillEvent.AddListener(skills[prefab.name[7] - '1']);
                typeof(PartnerSkill).GetField("SkillEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(skill, skillEvent);
                break;
            case "Skateboard":
                // RoleController.Init shows and hides the board's mesh (SkateboardSkin).
                Child(prefab, "Skin", Vector3.zero).AddComponent<SkinnedMeshRenderer>();
                break;
            case "StraightRoad":
                Road(prefab, false);
                break;
            case "InterruptedRoad":
                Road(prefab, true);
                break;
            case "RopeRoad":
                // A rope over the road, above a running role's head: a jump reaches it and the role
                // hangs from it (HangTriggerPoint) until it jumps off ahead or has passed it.
                Road(prefab, false);
                GameObject rope = Child(prefab, "Rope", new Vector3(10f, 0f, 0f));
                Trigger(rope, "RoadTriggerPoint", new Vector3(0f, 4.5f, 0f), new Vector3(8f, 3f, 4f));
                HangTriggerPoint hang = rope.AddComponent<HangTriggerPoint>();
                hang.jumpDelta = new Vector3(6f, 8f, 0f);
                break;
            case "SlingRoad":
                // A sling from a pivot high above the road: the role that runs into it is taken up to
                // hang 8 below the pivot, clear of the trigger (SlingTriggerPoint), until a jump
                // flings it ahead.
                Road(prefab, false);
                GameObject sling = Child(prefab, "Sling", new Vector3(10f, 0f, 0f));
                Trigger(sling, "RoadTriggerPoint", new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 4f));
                SlingTriggerPoint slingPoint = sling.AddComponent<SlingTriggerPoint>();
                slingPoint.slingObj = Child(sling, "Pivot", new Vector3(2f, 9f, 0f)).transform;
                slingPoint.jumpDelta = new Vector3(6f, 10f, 0f);
                break;
            case "CoinProp":
            case "SmallCoinProp":
                Coin(prefab, CoinProp.CoinPropType.SmallCoin, 1);
                break;
            case "MiddleCoinProp":
                Coin(prefab, CoinProp.CoinPropType.MiddleCoin, 2);
                break;
            case "ScoreProp":
                Score(prefab, ScoreProp.ScorePropType.Small_StarIce, 11);
                break;
            case "MiddleLoveScoreProp":
                Score(prefab, ScoreProp.ScorePropType.Middle_ColorfulCube, 12);
                break;
            case "ColorfulStarScoreProp":
                Score(prefab, ScoreProp.ScorePropType.Large_ColorfulStar, 14);
                break;
            case "CollectionProp":
                // CollectionProp.GetItem counts its Type toward the part's targets (PartLevel 1: 1010).
                Collectable<CollectionProp>(prefab).Type = CollectionProp.PropType.Basketball;
                break;
            case "GiftBagProp":
                // GiftBagProp.GetItem offers a pack only for the Leishen type.
                Pickup<GiftBagProp>(prefab).Type = GiftBagProp.GiftType.Leishen;
                break;
            case "ChangeRoleProp":
                // RoleSkill.ChangeToOtherRole takes the role to change into.
                Pickup<ChangeRoleProp>(prefab).roleName = RoleSkill.ChangeRoleName.Quanji;
                break;
            case "SpringProp":
                // SpringProp.Init animates the model's first child; GetItem springs the role to the
                // target ahead, on the road.
                Model(Pickup<SpringProp>(prefab));
                prefab.GetComponent<SpringProp>().targetPosition = Child(prefab, "TargetPosition", new Vector3(8f, -1f, 0f)).transform;
                break;
            case "SilkProp":
                // The silk hangs from above: a jump more while the role, in the air, holds it
                // (RoleController.Jump while SilkProp.GetItem's state lasts, until ExitItem).
                Item(prefab.AddComponent<SilkProp>(), new Vector3(0f, 2.5f, 0f), new Vector3(3f, 6f, 2f), false);
                break;
            case "FlyPathProp":
                Path(Pickup<FlyPathProp>(prefab));
                break;
            case "HangPathProp":
                Path(Pickup<HangPathProp>(prefab));
                break;
            case "TengPathProp":
                // A vine to slide along, a plain PathProp (GoPathTriggerPoint slides the role on
                // it): the vine spreads when the role reaches its start and folds back at its end
                // (TengPathProp on both triggers, with the model's animator).
                Path(prefab.AddComponent<PathProp>());
                Animator vine = Child(prefab.transform.Find("Model").gameObject, "Mesh", Vector3.zero).AddComponent<Animator>();
                prefab.transform.Find("StartPathTriggerPoint").gameObject.AddComponent<TengPathProp>().anim = vine;
                GameObject end = prefab.transform.Find("PathEndTriggerPoint").gameObject;
                Trigger(end, "Untagged", Vector3.zero, new Vector3(0.5f, 4f, 4f));
                TengPathProp fold = end.AddComponent<TengPathProp>();
                fold.anim = vine;
                fold.enter = false;
                break;
            case "SpecialSpaceItem":
                // SpecialSpaceItem.Init shakes its model.
                Item(prefab.AddComponent<SpecialSpaceItem>(), new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 2f));
                prefab.GetComponent<SpecialSpaceItem>().model = Child(prefab, "Model", Vector3.zero).transform;
                break;
            case "HeiXiongMonsterObs":
            case "XiongmaoJJMonsterObs":
            case "BeijiXiongMonsterObs":
                // The monster kinds that the kill missions count (MonsterObs.BeKill), by name.
                MonsterObs monster = Obstacle<MonsterObs>(prefab, 1);
                Monster(monster);
                monster.monsterType = (MonsterType)System.Enum.Parse(typeof(MonsterType), prefab.name.Replace("MonsterObs", ""));
                break;
            case "JumpNewPlayerGuideProp":
            case "AttackNewPlayerGuideProp":
            case "GuideEndNewPlayerGuideProp":
                // The tutorial's stops (NewPlayerGuideProp.GetItem), each named after its Type.
                Pickup<NewPlayerGuideProp>(prefab).Type =
                    (NewPlayerGuideProp.GuideType)System.Enum.Parse(typeof(NewPlayerGuideProp.GuideType), prefab.name.Replace("NewPlayerGuideProp", ""));
                break;
            case "StandMonsObs":
                // A monster to tread on: SpringMonsObs.BeTread bounces the role to its target.
                StandMonsObs stand = Obstacle<StandMonsObs>(prefab, 2);
                Monster(stand);
                stand.isCanTread = true;
                stand.targetPosition = Child(prefab, "TargetPosition", new Vector3(4f, 1f, 0f)).transform;
                break;
            case "Monster_big_boss":
                // The boss takes a hit when a perfectly killed monster flies into it
                // (MonsterBossObs.OnTriggerEnter).
                BoxCollider body = prefab.AddComponent<BoxCollider>();
                body.isTrigger = true;
                body.center = new Vector3(0f, 1.5f, 0f);
                body.size = new Vector3(2f, 3f, 2f);
                prefab.AddComponent<MonsterBossObs>();
                break;
            case "JingjiObs":
                Model(Obstacle<JingjiObs>(prefab, 3));
                break;
            case "ZhuziObs":
                Model(Obstacle<ZhuziObs>(prefab, 4));
                break;
            case "DiciObs":
                Obstacle<DiciObs>(prefab, 10);
                break;
            default:
                System.Type pickup = typeof(PropsBase).Assembly.GetType("SolbeTro." + prefab.name);
                if (prefab.name.StartsWith("EnvPart"))
                {
                    // EnvironmentControllor joins each part's StartPoint to the last part's EndPoint.
                    Child(prefab, "StartPoint", Vector3.zero);
                    Child(prefab, "EndPoint", new Vector3(100f, 0f, 0f));
                }
                else if (typeof(PropsBase).IsAssignableFrom(pickup))
                {
                    // Any other pickup named after its class: only its touch collider.
                    Item((ItemBase)prefab.AddComponent(pickup), Vector3.zero, Vector3.one, false);
                }
                break;
        }
    }

    /* The touch collider of an item, tagged Item (RoleController.OnTriggerEnter and the checks find
       the item above it): a direct child named BoxCollider (CoinProp.Init, MonsterObs.BeKill),
       which the magnet also pulls in when the item is a pickup (MagnetCheck: the collider's
       parent); the other pickups hold it on themselves, out of the magnet's reach. */
    private static T Item<T>(T item, Vector3 center, Vector3 size, bool onChild = true) where T : ItemBase
    {
        Trigger(onChild ? Child(item.gameObject, "BoxCollider", Vector3.zero) : item.gameObject, "Item", center, size);
        return item;
    }

    /* Pickups float at the role's middle (ItemGroupData places them at y 1). */
    private static T Pickup<T>(GameObject prefab) where T : PropsBase
    {
        return Item(prefab.AddComponent<T>(), Vector3.zero, Vector3.one, false);
    }

    /* Coins, score and collectables: the magnet pulls them in; a coin's or score's count is
       CollectionPropData[propertyId] (CoinProp/ScoreProp.GetItem). */
    private static T Collectable<T>(GameObject prefab) where T : PropsBase
    {
        return Item(prefab.AddComponent<T>(), Vector3.zero, Vector3.one);
    }

    private static void Coin(GameObject prefab, CoinProp.CoinPropType type, int propertyId)
    {
        CoinProp coin = Collectable<CoinProp>(prefab);
        coin.coinPropType = type;
        coin.propertyId = propertyId;
    }

    private static void Score(GameObject prefab, ScoreProp.ScorePropType type, int propertyId)
    {
        ScoreProp score = Collectable<ScoreProp>(prefab);
        score.scorePropType = type;
        score.propertyId = propertyId;
    }

    /* Obstacles stand on the road; their ObstacleData row is propertyId (ObstacleBase.SetData).
       The role entering the zone ahead of one makes it react (RoleController: ItemOutside ->
       FindCollider). */
    private static T Obstacle<T>(GameObject prefab, int propertyId) where T : ObstacleBase
    {
        T obstacle = Item(prefab.AddComponent<T>(), new Vector3(0f, 0.75f, 0f), new Vector3(1f, 1.5f, 1f));
        obstacle.propertyId = propertyId;
        Trigger(Child(prefab, "FindCollider", Vector3.zero), "ItemOutside", new Vector3(-4f, 1f, 0f), new Vector3(4f, 4f, 2f));
        return obstacle;
    }

    /* A monster: its animated model (MonsterObs.Init finds the MonsterAnimator below it), the body
       its death effects play at, and the zone close ahead where it attacks (RoleController:
       ItemAttack -> AttackCollider). */
    private static void Monster(MonsterObs monster)
    {
        GameObject model = Child(monster.gameObject, "Model", Vector3.zero);
        model.AddComponent<Animator>();
        model.AddComponent<MonsterAnimator>();
        monster.monsterBody = Child(monster.gameObject, "Body", new Vector3(0f, 0.75f, 0f)).transform;
        Trigger(Child(monster.gameObject, "AttackCollider", Vector3.zero), "ItemAttack", new Vector3(-1.5f, 1f, 0f), new Vector3(1f, 2f, 2f));
    }

    /* Props whose Init animates the first child of their Model (JingjiObs, ZhuziObs, SpringProp). */
    private static void Model(Component item)
    {
        Child(Child(item.gameObject, "Model", Vector3.zero), "Mesh", Vector3.zero);
    }

    /* A path prop (PathProp.InitPathInfo): the start trigger that sends the role along the path
       (GoPathTriggerPoint, tagged RoadTriggerPoint), the end point and the model. */
    private static void Path(PathProp prop)
    {
        GameObject start = Child(prop.gameObject, "StartPathTriggerPoint", Vector3.zero);
        Trigger(start, "RoadTriggerPoint", Vector3.zero, new Vector3(0.5f, 4f, 4f));
        start.AddComponent<GoPathTriggerPoint>();
        Child(prop.gameObject, "PathEndTriggerPoint", Vector3.zero);
        Child(prop.gameObject, "Model", Vector3.zero);
    }

    /* A road piece (RoadBase.Init, RunSceneElementMgr.DealRaod): start and end markers, the
       section's entry and exit triggers, points to set the role down after a fall, and the ground;
       an interrupted piece has a pit in the middle with its sign and its dead line below. */
    private static void Road(GameObject road, bool pit)
    {
        road.AddComponent<RoadBase>();
        Sign(road, "StartPoint", 0f, ObjSign.SignType.StartOrEndPostion);
        Sign(road, "EndPoint", RoadLength, ObjSign.SignType.StartOrEndPostion);
        Trigger(Child(road, "EnterCollider", Vector3.zero), "RoadStart", Vector3.zero, new Vector3(0.4f, 25f, 40f));
        Trigger(Child(road, "LeaveCollider", new Vector3(RoadLength, 0f, 0f)), "RoadEnd", Vector3.zero, new Vector3(0.5f, 25f, 40f));
        Sign(road, "RoadSafeRebornPoint", 2f, ObjSign.SignType.RoadSafeRebornPoint);
        Sign(road, "RoadSafeRebornPoint", pit ? 14f : 12f, ObjSign.SignType.RoadSafeRebornPoint);
        if (pit)
        {
            Ground(road, 0f, 8f);
            Ground(road, 12f, RoadLength);
            Trigger(Child(road, "RoadPitSign", Vector3.zero), "RoadPitSign", new Vector3(10f, 2f, 0f), new Vector3(4f, 8f, 4f));
            Trigger(Child(road, "RoadDeadLine", Vector3.zero), "RoadDeadLine", new Vector3(RoadLength / 2f, -3f, 0f), new Vector3(RoadLength, 2f, 4f));
        }
        else
        {
            Ground(road, 0f, RoadLength);
        }
    }

    private static void Sign(GameObject road, string name, float x, ObjSign.SignType type)
    {
        Child(road, name, new Vector3(x, 0f, 0f)).AddComponent<ObjSign>().Type = type;
    }

    private static void Ground(GameObject road, float from, float to)
    {
        BoxCollider box = Child(road, "Ground", Vector3.zero).AddComponent<BoxCollider>();
        box.center = new Vector3((from + to) / 2f, -0.5f, 0f);
        box.size = new Vector3(to - from, 1f, 4f);
    }

    internal static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    internal static void Trigger(GameObject go, string tag, Vector3 center, Vector3 size)
    {
        go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = center;
        box.size = size;
    }
}
