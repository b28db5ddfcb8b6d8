/*
 * The UI scene's roots, as the Unity player would load them from the scene file: the game's
 * components that the scene holds and that nothing else creates, with the serialized fields that
 * the menu jobs read. Art stays blank: a panel's art references are blank children named after
 * their fields, and what the code finds by path is a blank placeholder the engine makes on demand.
 * The contexts are created by type, as the scene's context holders do, before any Awake; each
 * page is bound to its ContextMgr field by ContextInit. The page binding shows the page object
 * that UIContext.Page names and hides the others.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Devdog.InventorySystem.UI;
using Slash.Unity.DataBind.Core.Data;
using Slash.Unity.DataBind.Core.Presentation;
using Slash.Unity.DataBind.Foundation.Providers.Formatters;
using Slash.Unity.DataBind.UI.Unity.Setters;
using SolbeTro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class UiScene
{
    /* Told of each page change (the player prints it). */
    public static Action<string> PageChanged;

    /* The pages under Canvas and the ContextMgr field each shows (ActivityUI has its own context). */
    private static readonly string[][] Pages =
    {
        new[] { "MainUI", "Main" }, new[] { "RoleUI", "Role" }, new[] { "DressUI", "Dress" },
        new[] { "PartnerUI", "Partner" }, new[] { "SkateUI", "Skate" }, new[] { "AchievementUI", "Achievement" },
        new[] { "WorldWindowUI", "WorldWindow" }, new[] { "GloryShopUI", "GloryShop" },
        new[] { "SelectLevelUI", "SelectLevel" }, new[] { "BuyPlayUI", "BuyPlayAccountSkill" },
        new[] { "FindGemUI", "FindGem" }, new[] { "DressDiceUI", "DiceDress" }, new[] { "PartnerDiceUI", "DicePartner" },
        new[] { "ShopUI", "Shop" }, new[] { "ActivityUI", null },
    };

    /* The 3D buildings of the main scene in MainSystemMgr's order (lucky time, dress, pegtop,
       skate, achievement, world window, extreme), named after the pages they open. */
    private static readonly string[] Buildings = { "DressDiceUI", "DressUI", "PartnerUI", "SkateUI", "AchievementUI", "WorldWindowUI", "BuyPlayUI" };

    public static void Build()
    {
        new GameObject("ContextMgr").AddComponent<ContextMgr>();
        GameObject canvas = new GameObject("Canvas");
        UIControllerMono controller = new GameObject("UIControllerMono").AddComponent<UIControllerMono>();
        foreach (string[] page in Pages)
        {
            GameObject go = Child(canvas, page[0]);
            go.AddComponent<ContextHolder>();
            if (page[1] != null)
            {
                go.AddComponent<ContextInit>().ContextMgrName = page[1];
            }
            else
            {
                go.GetComponent<ContextHolder>().Context = new ActivityContext();
            }
            go.SetActive(false);
        }
        Panels(canvas, controller);

        // The contexts, created by type before any Awake (ContextMgr's fields are filled by them).
        UIContext ui = new UIContext();
        new MainUIContext();
        new RoleUIContext();
        new ShopContext();
        new SelectLevelUIContext();
        new DressUIContext();
        new PartnerUIContext();
        new SkateUIContext();
        new DicePartnerUIContext();
        new DiceDressUIContext();
        new EveryDayTaskContext();
        new AchievementContext();
        new GloryShopContext();
        new BuyPlayAccountSkillContext();
        new OpenPropContext();
        new FindGemContext();
        new WorldWindowContext();
        ui.RegisterListener("Page", page => ShowPage(canvas, (string)page));
        Lists(canvas);

        GameObject manager = new GameObject("UIManager");
        ContextHolder holder = manager.AddComponent<ContextHolder>();
        manager.AddComponent<ContextInit>().ContextMgrName = "UI";
        UIManager uiManager = manager.AddComponent<UIManager>();
        uiManager.ContextHolder = holder;
        uiManager.OpenMusic = true;
        new GameObject("ModelMgr").AddComponent<ModelMgr>();
        MainScene();
        Windows(canvas);
        new GameObject("SceneInMgr").AddComponent<SceneInMgr>();
        new GameObject("TimeCountMgr").AddComponent<TimeCountMgr>();
        new GameObject("AchievementCheckManager").AddComponent<AchievementCheckManager>();
        Guide(canvas, controller);
        Displays(canvas);
        Settings(canvas);
    }

    /* The scene's page binding: hides the other pages, then shows the one named. */
    private static void ShowPage(GameObject canvas, string page)
    {
        if (PageChanged != null)
        {
            PageChanged(page);
        }
        foreach (string[] p in Pages)
        {
            if (p[0] != page)
            {
                canvas.transform.Find(p[0]).gameObject.SetActive(false);
            }
        }
        foreach (string[] p in Pages)
        {
            if (p[0] == page)
            {
                canvas.transform.Find(p[0]).gameObject.SetActive(true);
            }
        }
    }

    /* The panels UIControllerMono hands out, and the ones the pages hold. */
    private static void Panels(GameObject canvas, UIControllerMono c)
    {
        c.Cover = Panel<CoverMono>(canvas, "Cover");
        c.ActivityEggMono = Panel<ActivityEggMono>(canvas, "ActivityEgg");
        OnClick(Child(c.ActivityEggMono.gameObject, "CloseBtn"), c.ActivityEggMono.Hide);
        c.AwardsMono = Fill(Panel<AwardsMono>(canvas, "Awards"), 1);
        c.AwardsSpecialMono = Fill(Panel<AwardsSpecialMono>(canvas, "AwardsSpecial"), 1);
        c.PowerShopMono = Fill(Panel<PowerShopMono>(canvas, "PowerShop"), 1);
        c.WorldWindowDressMono = Fill(Panel<WorldWindowDressMono>(canvas, "WorldWindowDress"), 1);
        GameObject openProp = Child(canvas, "BuyPlayUI/OpenProp");
        openProp.AddComponent<ContextHolder>();
        openProp.AddComponent<ContextInit>().ContextMgrName = "OpenProp";
        c.OpenPropMono = Fill(openProp.AddComponent<OpenPropMono>(), 1);
        openProp.SetActive(false);
        // The account bar comes first on the page, so it shows the saved experience before the panel plays a gain.
        AccountLevelTmp accountLevel = Fill(Child(canvas, "SelectLevelUI/AccountLevel").AddComponent<AccountLevelTmp>(), 1);
        SelectLevelUIMono selectLevel = Child(canvas, "SelectLevelUI/SelectLevel").AddComponent<SelectLevelUIMono>();
        selectLevel.accountLevel = accountLevel;
        c.SelectLevelUIMono = Fill(selectLevel, 1);
        selectLevel.mask.SetActive(false);
        GloryShopMono gloryShop = Child(canvas, "GloryShopUI/GloryShop").AddComponent<GloryShopMono>();
        gloryShop.contextHolder = canvas.transform.Find("GloryShopUI").GetComponent<ContextHolder>();
        c.GloryShopMono = Fill(gloryShop, 1);
        WorldWindowMono worldWindow = Child(canvas, "WorldWindowUI/WorldWindow").AddComponent<WorldWindowMono>();
        worldWindow.contextHolder = canvas.transform.Find("WorldWindowUI").GetComponent<ContextHolder>();
        c.WorldWindowMono = Fill(worldWindow, 3);
        // The three costume seats open the costume picker; the button starts or collects; the
        // refresh button draws another expedition for 3 gems.
        for (int i = 0; i < 3; i++)
        {
            int seat = i;
            OnClick(worldWindow.selectableButtons[i].gameObject, () => worldWindow.ClickSelectable(seat));
        }
        OnClick(worldWindow.btn.gameObject, worldWindow.ClickBtn);
        OnClick(Child(worldWindow.gameObject, "RefreshBtn"), worldWindow.Refresh);
        // The buttons bound to the panels' scripts: the chests' slide button and open buttons (1-4),
        // the power shop's close button, the activity award's confirm button.
        TreasureChestsMono chests = Fill(worldWindow.TreasureChestsMono, 4);
        OnClick(chests.showBtn.gameObject, chests.ClickShowBtn);
        for (int i = 1; i <= 4; i++)
        {
            int index = i;
            OnClick(Child(chests.MovePanel.gameObject, "Open" + i), () => chests.ClickOpen(index));
        }
        OnClick(Child(c.PowerShopMono.gameObject, "CloseBtn"), c.PowerShopMono.ClickCloseBtn);
        OnClick(Child(c.AwardsSpecialMono.gameObject, "ConformBtn"), c.AwardsSpecialMono.ClickConformBtn);
        // Both dice pages hold the tabs that switch between them.
        Child(canvas, "DressDiceUI/Tabs").AddComponent<ContextHolder>().Context = new DiceUIContext();
        Child(canvas, "PartnerDiceUI/Tabs").AddComponent<ContextHolder>().Context = new DiceUIContext();
        GameObject tasks = Child(canvas, "AchievementUI/EveryDayTask");
        tasks.AddComponent<ContextHolder>();
        tasks.AddComponent<ContextInit>().ContextMgrName = "EveryDayTask";
        Fill(Child(canvas, "MainUI/Power").AddComponent<PowerMono>(), 1);
    }

    /* The lists whose items have their own view script: the achievements and the daily tasks,
       each item with its claim button, shown while the item's award waits to be claimed; the
       costumes, each selecting its costume when tapped; the partners and the skateboards, each
       with its effect (ShowEffect plays it for the item's Id) and showing its 3D model. */
    private static void Lists(GameObject canvas)
    {
        ContextMgr contexts = MonoSingletonBase<ContextMgr>.Instance;
        Items(Child(canvas, "AchievementUI/Items"), contexts.Achievement.Items, (view, context) =>
        {
            AchievementItemMono item = view.AddComponent<AchievementItemMono>();
            item.contextHolder = view.GetComponent<ContextHolder>();
            GameObject get = Child(view, "GetBtn");
            OnClick(get, Fill(item, 1).ClickGetBtn);
            context.RegisterListener("achievementState", state => get.SetActive((AchievementState)state == AchievementState.FinishNotGeted));
        });
        Items(Child(canvas, "AchievementUI/EveryDayTask/Items"), contexts.EveryDayTask.Items, (view, context) =>
        {
            EveryDayTaskItemMono item = view.AddComponent<EveryDayTaskItemMono>();
            item.contextHolder = view.GetComponent<ContextHolder>();
            // The claim button, named as the guide finds it.
            item.GetBtton = Child(view, "GetBtn").transform;
            GameObject get = Fill(item, 1).GetBtton.gameObject;
            OnClick(get, item.ClickGetBtn);
            context.RegisterListener("eveyDayTaskState", state => get.SetActive((EveryDayTaskState)state == EveryDayTaskState.FinishNotGeted));
        });
        Items(Child(canvas, "DressUI/Items"), contexts.Dress.DressItems, (view, context) =>
        {
            OnClick(view, () => contexts.Dress.TapItem((DressItemContext)view.GetComponent<ContextHolder>().Context));
        });
        Items(Child(canvas, "PartnerUI/Items"), contexts.Partner.ParterItems, (view, context) =>
        {
            Effect(view);
            Model(view, true).Value = context.Id;
        });
        Items(Child(canvas, "SkateUI/Items"), contexts.Skate.SkateItems, (view, context) =>
        {
            Effect(view);
            Model(view, true).Value = context.Id;
        });
    }

    /* The pages' displays: the effect that plays on a hero bought or levelled up (the main and
       hero pages) and on a costume opened or upgraded (the costume page); the hero page's portrait
       and its hero's 3D model (Role.Model). */
    private static void Displays(GameObject canvas)
    {
        Effect(Child(canvas, "MainUI"));
        Effect(Child(canvas, "RoleUI"));
        Effect(Child(canvas, "DressUI"));
        Child(canvas, "RoleUI/Portrait").AddComponent<SetRoleSprite>();
        RoleUIContext role = MonoSingletonBase<ContextMgr>.Instance.Role;
        DataBinding model = Model(Child(canvas, "RoleUI/Model"), false);
        model.Value = role.Model;
        role.RegisterListener("Model", name => model.Value = name);
    }

    /* ShowEffect on that object, its effect (EffectObj) hidden until an event plays it. */
    private static void Effect(GameObject holder)
    {
        Fill(holder.AddComponent<ShowEffect>(), 1).EffectObj.SetActive(false);
    }

    /* A RawImage showing a 3D model: UI3DModel renders (with a camera named after the holder,
       `HolderTo2DCamera/Model`) the model that its UI3DNameSetter names. The setter is bound, as
       the scene serialized it before it wakes, to the model's name or, through
       ItemIdToModelFormatter, to an item id: the binding returned. */
    private static DataBinding Model(GameObject holder, bool itemId)
    {
        holder.SetActive(false);
        holder.AddComponent<UI3DModel>();
        UI3DNameSetter setter = holder.AddComponent<UI3DNameSetter>();
        setter.Data = new DataBinding();
        DataBinding bound = setter.Data;
        if (itemId)
        {
            ItemIdToModelFormatter formatter = holder.AddComponent<ItemIdToModelFormatter>();
            formatter.Argument = bound = new DataBinding();
            bound.ValueChanged += id => setter.Data.Value = formatter.Value;
        }
        holder.SetActive(true);
        return bound;
    }

    /* A list's item views, as Data Bind's items setter makes them from the list's item prefab: a
       view an item (Item0, Item1, ...), its ContextHolder showing that item; views left over are
       hidden. */
    private static void Items<T>(GameObject list, Collection<T> items, Action<GameObject, T> make) where T : Context
    {
        List<GameObject> views = new List<GameObject>();
        Action sync = () =>
        {
            for (int i = views.Count; i < items.Count; i++)
            {
                GameObject view = Child(list, "Item" + i);
                view.AddComponent<ContextHolder>();
                make(view, items[i]);
                views.Add(view);
            }
            for (int i = 0; i < views.Count; i++)
            {
                views[i].SetActive(i < items.Count);
                if (i < items.Count)
                {
                    views[i].GetComponent<ContextHolder>().Context = items[i];
                }
            }
        };
        items.ItemAdded += item => sync();
        items.ItemRemoved += item => sync();
        items.Cleared += sync;
    }

    /* A button whose On Click calls that method, as the scene binds it. */
    private static void OnClick(GameObject button, UnityAction call)
    {
        button.GetComponent<Button>().onClick.AddListener(call);
    }

    private static T Panel<T>(GameObject canvas, string name) where T : Component
    {
        GameObject go = Child(canvas, name);
        T panel = go.AddComponent<T>();
        go.SetActive(false);
        return panel;
    }

    /* The settings window, opened by the main page's settings button: its holder makes the
       GameSettingContext (exit, more games); its about button opens the about window (its volume
       sliders, for UI.Gameyinyue/Gameyinxiao, are not placed). The main page's marquee of
       HourseRaceLamp lines. */
    private static void Settings(GameObject canvas)
    {
        GameObject setting = Child(canvas, "Setting");
        setting.AddComponent<ContextHolder>().Context = new GameSettingContext();
        GameSettingMono settingMono = Fill(setting.AddComponent<GameSettingMono>(), 1);
        GameObject about = Child(setting, "About");
        Fill(about.AddComponent<GameAboutMono>(), 1);
        about.SetActive(false);
        setting.SetActive(false);
        OnClick(Child(canvas, "MainUI/Main/BtnSetting"), () => setting.SetActive(true));
        OnClick(settingMono.BtnAbout.gameObject, () => about.SetActive(true));
        Child(canvas, "MainUI/Main/HourseRaceLamp").AddComponent<HourseRaceLampMono>();
    }

    /* The new-player guide over the pages: its mask (HighlightMask clones the mask, hand and
       placeholder target it holds) and the guide's targets, the objects of the pages it points
       at: the fight buttons of the main page (it opens the level page) and of the level page (it
       starts the chosen level); the costume page's open and wear buttons (for the selected
       costume), its tab of part 3 and its item list; the partner and skateboard lists; the daily
       tasks (a task's claim button) and their first activity award; the part's gift on the level
       page and the award window's confirm button; the world window's three costume seats, the
       costume picker's list and the expedition button. */
    private static void Guide(GameObject canvas, UIControllerMono c)
    {
        GameObject guide = Child(canvas, "Guide");
        HighlightMask mask = Fill(guide.AddComponent<HighlightMask>(), 1);
        GuideControl control = guide.AddComponent<GuideControl>();
        control.scHighlightMask = mask;
        ContextMgr contexts = MonoSingletonBase<ContextMgr>.Instance;
        Button(canvas, "MainUI/Main/RightPanel/btngo", contexts.Main.IntoGame);
        Button(canvas, "SelectLevelUI/SelectLevel/RightPanel/Bottom/ToGo", contexts.SelectLevel.ToGo);
        control.dressBtnOpen = Button(canvas, "DressUI/OpenBtn", () => contexts.Dress.itemContext.UpLevel());
        control.dressBtnDress = Button(canvas, "DressUI/DressBtn", () => contexts.Dress.itemContext.TapDressItem());
        control.goHand = Button(canvas, "DressUI/Part3", () => contexts.Dress.TapDress(3));
        control.dressContent = Child(canvas, "DressUI/Items");
        control.partnerContent = Child(canvas, "PartnerUI/Items");
        control.skateContent = Child(canvas, "SkateUI/Items");
        control.achievementContent = Child(canvas, "AchievementUI/EveryDayTask/Items");
        control.achievementAward = Button(canvas, "AchievementUI/EveryDayTask/ActivityAward1", () => contexts.EveryDayTask.ClickGetActivityBtn1());
        control.selectGift = Button(canvas, "SelectLevelUI/SelectLevel/Gift", () => contexts.SelectLevel.CurPart.OpenGift());
        control.goSure = Child(c.AwardsSpecialMono.gameObject, "ConformBtn");
        control.worldWindowItem1 = c.WorldWindowMono.selectableButtons[0].gameObject;
        control.worldWindowItem2 = c.WorldWindowMono.selectableButtons[1].gameObject;
        control.worldWindowItem3 = c.WorldWindowMono.selectableButtons[2].gameObject;
        control.worldWindowContent = c.WorldWindowDressMono.itemContent.gameObject;
        control.buttonExplore = c.WorldWindowMono.btn.gameObject;
    }

    /* A button at that path whose On Click calls that method. */
    private static GameObject Button(GameObject canvas, string path, UnityAction call)
    {
        GameObject button = Child(canvas, path);
        OnClick(button, call);
        return button;
    }

    /* The main scene: the buildings (tapped by EasyTouch, so they have colliders), the camera
       that flies to them, the role standing in front. */
    private static void MainScene()
    {
        GameObject scene = new GameObject("MainScene");
        GameObject camera = Child(scene, "MainCamera");
        camera.transform.localPosition = new Vector3(0f, 1f, -6f);
        camera.AddComponent<Camera>();
        MainSceneMgr sceneMgr = scene.AddComponent<MainSceneMgr>();
        sceneMgr.CameraTran = camera.transform;
        MainSystemMgr systemMgr = scene.AddComponent<MainSystemMgr>();
        systemMgr.ObjPanel = (GameObject)Resources.Load("3DNamePanel");
        systemMgr.ObjPanel1 = (GameObject)Resources.Load("3DNamePanel1");
        for (int i = 0; i < Buildings.Length; i++)
        {
            GameObject building = Child(scene, "MainSceneObj/" + Buildings[i]);
            building.transform.localPosition = new Vector3(-2f + i * 1.25f, 0f, 0f);
            building.AddComponent<BoxCollider>();
            systemMgr.STrans.Add(building.transform);
        }
        GameObject role = Child(scene, "Role");
        role.transform.localPosition = new Vector3(-1f, 0f, -1f);
        role.AddComponent<CharacterController>();
        role.AddComponent<MainRoleManager>();
    }

    /* WinManager's small windows (SystemEnum: 0 Tip, 1 ItemCost, 2 ItemTip, 3 ItemToPiece, 4 unused,
       5 ItemList) and PopWinManager's pop-ups (GiftPacks by GiftPack.PrefabId 1..14). */
    private static void Windows(GameObject canvas)
    {
        WinManager winManager = new GameObject("WinManager").AddComponent<WinManager>();
        winManager.Winss.Add(Window(canvas, "Win/Tip", new TipContext()));
        winManager.Winss.Add(Window(canvas, "Win/ItemCost", new ItemCostContext()));
        winManager.Winss.Add(Window(canvas, "Win/ItemTip", new ItemTipContext()));
        winManager.Winss.Add(Window(canvas, "Win/ItemToPiece", new ItemToPieceContext()));
        winManager.Winss.Add(Window(canvas, "Win/Unused", null));
        winManager.Winss.Add(Window(canvas, "Win/ItemList", new ItemListContext()));
        PopWinManager popWinManager = new GameObject("PopWinManager").AddComponent<PopWinManager>();
        popWinManager.AccountLevelUpGoldenAward = Window(canvas, "PopWin/AccountLevelUpGoldenAward", null);
        popWinManager.AccountLevelUpPowerAward = Window(canvas, "PopWin/AccountLevelUpPowerAward", null);
        popWinManager.AccountLevelUpItemAward = Window(canvas, "PopWin/AccountLevelUpItemAward", null);
        popWinManager.GiftPacks = new List<UIWindow>();
        for (int id = 1; id <= 14; id++)
        {
            UIWindow window = Window(canvas, "PopWin/GiftPack" + id, null);
            Fill(Child(window.gameObject, "GiftPack").AddComponent<GiftPackMono>(), 1);
            popWinManager.GiftPacks.Add(window);
        }
    }

    internal static UIWindow Window(GameObject canvas, string path, object context)
    {
        GameObject go = Child(canvas, path);
        go.AddComponent<ContextHolder>().Context = context;
        UIWindow window = go.AddComponent<UIWindow>();
        go.SetActive(false);
        return window;
    }

    /* A child at that path (the missing steps are made on the way). */
    private static GameObject Child(GameObject parent, string path)
    {
        return parent.transform.Find(path).gameObject;
    }

    /* A panel's art references that are still empty: each a blank child named after its field
       holding that component (arrays: length children). */
    internal static T Fill<T>(T panel, int length) where T : Component
    {
        foreach (FieldInfo field in panel.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            if (field.GetValue(panel) != null || !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
            {
                continue;
            }
            Array items = Array.CreateInstance(type, field.FieldType.IsArray ? length : 1);
            for (int i = 0; i < items.Length; i++)
            {
                GameObject go = Child(panel.gameObject, field.FieldType.IsArray ? field.Name + i : field.Name);
                items.SetValue(type == typeof(GameObject) ? (object)go : go.GetComponent(type), i);
            }
            field.SetValue(panel, field.FieldType.IsArray ? items : items.GetValue(0));
        }
        return panel;
    }
}
