/*
 * Builds the whole playable scene in code beneath one root object that stays inactive while it is
 * filled, so no component added here runs Awake or OnEnable until activation near the end. Data
 * tables are attached as TextAssets from Resources, the managers and world objects are created, a
 * tile is laid out for each island-map row, and one UI object is made per UITAG value. References
 * between these objects are assigned directly on their fields. The grounds read from the map are
 * held back and applied only after the root is activated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The game's start, standing in for its main scene (scenes are not written here). Awake builds what
/// the scene holds: the camera, the managers with the data tables, the island from the island map,
/// the world objects, and the screens in UITAG order, and connects the game's own objects that the
/// code reads from each other. The scene is built inactive and then activated, so every Awake and
/// OnEnable finds it whole.
/// </summary>
public class MainScene : MonoBehaviour
{
    // Screens by UITAG value; a tag no code asks for holds a blank object.
    static readonly Type[] Screens =
    {
        null, typeof(UIHomeScreen), typeof(UIIllustration), typeof(UIStore), typeof(UICameraLayoutControllr), typeof(UIFunctionButton),
        typeof(UIGroundInfoPanel), typeof(UIAchievement), typeof(TextPopUp), null, typeof(UIAlbum), typeof(TimeLineUIController),
        typeof(UISetting), typeof(LanguageSelect), typeof(UIMissionLayout), typeof(UILeftFunctionButton), typeof(EndingLayout),
        typeof(UIMonsterClock), typeof(UICredits), typeof(UIEventShipSelect), typeof(UIRatingPopUp), typeof(UIXmas), typeof(UIItemBag),
        typeof(UINewYear), typeof(UIShipEventLayout), null, typeof(UIPrideLayout), typeof(UIItemGetPopup), typeof(UIDailyRewards),
        typeof(UIInformation), typeof(UICombinePanel),
    };

    void Awake()
    {
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);
        Transform root = scene.transform;

        Camera camera = Add<Camera>("Main Camera", root);
        camera.orthographicSize = 24;
        camera.transform.position = new Vector3(16, 10, -10);
        // MoveCamera starts with its target equal to the current orthographic size of 24, so the
        // camera does not zoom on the first frame.
        camera.gameObject.AddComponent<MoveCamera>().targetSize = camera.orthographicSize;
        Add<EventSystem>("EventSystem", root);

        TableManager tables = Add<TableManager>("TableManager", root);
        tables.MonsterCSVFile = Table("Monster");
        tables.GroundTableCSVFile = Table("Ground");
        tables.GroundInfoTableCSVFile = Table("GroundInfo");
        tables.WaterRankTableCSVFile = Table("WaterRank");
        tables.LocalizationTextCSVFile = Table("Localization");
        tables.AchievementTextCSVFile = Table("Achievement");
        tables.ItemTableCSVFile = Table("Item");
        tables.ProbabilityCSVFile = Table("Probability");
        tables.RecycleCSVFile = Table("Recycle");
        tables.DEArticleCSVFile = Table("DEArticle");
        tables.CombineWaterDataCSVFile = Table("CombineWaterRank");
        tables.CombineGroundTableCSVFile = Table("CombineGround");
        tables.DailyRewardsCSVFile = Table("DailyRewards");
        tables.CombinationTableCSVFile = Table("Combination");

        GlobalDefine define = Add<GlobalDefine>("GlobalDefine", root);
        // The GameObject overload of Fill is chosen here, adding one empty child per EmotionType
        // value, named Emotion0, Emotion1 and so on.
        Fill(define._EmotionPrefabs, Enum.GetValues(typeof(EmotionType)).Length, root, "Emotion");
        // A shooting star is tapped through its collider.
        define.shootingStarPrefab = Resources.Load<GameObject>("Prefabs/ShootingStarObject");
        define.shootingStarPrefab.AddComponent<BoxCollider2D>();
        Player player = Add<Player>("Player", root);
        GameController controller = Add<GameController>("GameController", root);
        // Each manager gets its own child object named after its type and is added through the
        // non-generic AddComponent(Type).
        foreach (Type manager in new[] { typeof(ItemBagManager), typeof(GachaManager), typeof(TimeLineManager), typeof(MonsterViewManager),
            typeof(EventViewManager), typeof(DecorationViewManager), typeof(ToxicEffectControl), typeof(MissionViewManager), typeof(CloudManager),
            typeof(AudioManager), typeof(AnalyticsManager), typeof(ADManager), typeof(SpecialMonsterHintManager) })
        {
            GameObject go = new GameObject(manager.Name);
            go.transform.SetParent(root, false);
            go.AddComponent(manager);
        }

        // The island: a tile for each row of the island map (x, y, height, ground, river).
        GameObject map = new GameObject("_WorldMap");
        map.transform.SetParent(root, false);
        player._WorldMap = map;
        List<KeyValuePair<TileGround, GroundType>> startGrounds = new List<KeyValuePair<TileGround, GroundType>>();
        string[,] grid = CSVReader<RecycleData>.SplitCsvGrid(Table("IslandMap").text);
        // Row 0 of the grid is the header row, so reading starts at row 1. Cells are indexed
        // [column, row].
        for (int row = 1; row < grid.GetLength(1); row++)
        {
            int x = int.Parse(grid[0, row]);
            int y = int.Parse(grid[1, row]);
            TileGround tile = Add<TileGround>("Tile" + x + "_" + y, map.transform);
            tile._CoorX = x;
            tile._CoorY = y;
            // The tag packs both coordinates, for example x 3, y 7 gives 3007, and stays unique
            // while y is below 1000.
            tile._AreaTag = x * 1000 + y;
            tile._Height = int.Parse(grid[2, row]);
            // Odd columns stand half a row higher, as GlobalDefine.PointToCoordinate reads them.
            tile.transform.position = new Vector3(x * 1.49f + 0.745f, y * 1.72f + 0.86f + (x % 2 == 1 ? 0.86f : 0f), 0);
            startGrounds.Add(new KeyValuePair<TileGround, GroundType>(tile, (GroundType)int.Parse(grid[3, row])));
            // The river column picks one of two river lists. Any value other than "1" or "2" adds
            // the tile to neither list.
            if (grid[4, row] == "1")
                define._River1.Add(tile);
            if (grid[4, row] == "2")
                define._River2.Add(tile);
        }
        WorldMapClickReceiver receiver = Add<WorldMapClickReceiver>("WorldMapClickReceiver", root);
        BoxCollider2D mapCollider = receiver.gameObject.AddComponent<BoxCollider2D>();
        // A 30 by 22 box centred at (14, 10) spans x from -1 to 29 and y from -1 to 21, covering
        // the whole island for click input.
        mapCollider.offset = new Vector2(14, 10);
        mapCollider.size = new Vector2(30, 22);
        // The windmill stands on the island in front of the map, as does the ice mountain.
        windmill mill = Add<windmill>("Windmill", root);
        mill.transform.position = new Vector3(20.5f, 16, -1);
        mill.gameObject.AddComponent<Animator>();
        mill.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 3);
        WindmillView millView = mill.gameObject.AddComponent<WindmillView>();
        // Each view sprite list is filled with a fixed number of sprites named by prefix, for
        // example Windmill0 to Windmill3.
        Sprites(millView.WindmillSprite, 4, "Windmill");
        Sprites(millView.BladeSprite, 2, "Blade");
        Sprites(millView.NormalBlade, 2, "NormalBlade");
        Sprites(millView.XmasBlade, 2, "XmasBlade");
        Add<IceMountainView>("IceMountain", root).transform.position = new Vector3(5, 18, 0);

        // The hotel's diamonds and the hunters' sign stand on the island.
        HotelView hotel = Add<HotelView>("Hotel", root);
        hotel.transform.position = new Vector3(9, 15, -1);
        hotel.gameObject.AddComponent<BoxCollider2D>();
        Add<HunterView>("Hunter", root).transform.position = new Vector3(22, 15, -1);
        WorldMapGrid worldMapGrid = Add<WorldMapGrid>("WorldMapGrid", root);
        // The click receiver and the UI manager share this one grid instance.
        receiver.worldMapGrid = worldMapGrid;

        // The screens, children of the UI manager's canvas; only the HUD bars show at the start.
        UIManager ui = Add<UIManager>("UIManager", root);
        ui.gameObject.AddComponent<Canvas>();
        ui.worldMapGrid = worldMapGrid;
        // An object is created for every tag, including tags without a screen type, so position in
        // UIControllers always equals the UITAG value.
        for (int tag = 0; tag < Screens.Length; tag++)
        {
            GameObject go = new GameObject(((UITAG)tag).ToString());
            go.transform.SetParent(ui.transform, false);
            ui.UIControllers.Add(go);
            if (Screens[tag] == null)
                continue;
            bool hud = tag == (int)UITAG.HomeScreen || tag == (int)UITAG.FunctionButton || tag == (int)UITAG.LeftfunctionButton;
            bool popup = tag == (int)UITAG.TextPopUp || tag == (int)UITAG.GroundInfo || tag == (int)UITAG.Album || tag == (int)UITAG.LanguageSelect || tag == (int)UITAG.Credits;
            go.SetActive(hud);
            BasicUIController screen = (BasicUIController)go.AddComponent(Screens[tag]);
            screen.UITag = (UITAG)tag;
            // HUD bars are Unique, the five listed tags are PopUp, and every other screen is
            // Normal.
            screen.DisplayType = hud ? UIDisplayType.Unique : popup ? UIDisplayType.PopUp : UIDisplayType.Normal;
        }
        ui.HomeScreen = ui.GetUIController<UIHomeScreen>(UITAG.HomeScreen);
        ui.loading = Add<UILoading>("Loading", ui.transform);
        // The loading overlay starts inactive, while the hint label and gain effect keep their
        // default active state.
        ui.loading.gameObject.SetActive(false);
        ui.hintLabel = Add<UIHintLabel>("HintLabel", ui.transform);
        // The banner's clips: sliding in ends by calling DelaySlideOut, leaving by calling endOfEvent.
        ui.hintLabel.animator = ui.hintLabel.gameObject.AddComponent<Animator>();
        ui.hintLabel.animator.AddClipEvent("SlideIn", 0.5f, "DelaySlideOut");
        ui.hintLabel.animator.AddClipEvent("Leave", 0.5f, "endOfEvent");
        ui.gainEffect = Add<GainEffectArea>("GainEffect", ui.transform);
        ui.timeLineUI = ui.GetUIController<TimeLineUIController>(UITAG.Timeline);

        UIItemBag bag = ui.GetUIController<UIItemBag>(UITAG.ItemBag);
        bag.infoPanel = Add<UIItemInfoPanel>("InfoPanel", bag.transform);
        bag.pageview = PageView(bag.transform);
        UIIllustration guide = ui.GetUIController<UIIllustration>(UITAG.Illustration);
        guide.pageview = PageView(guide.transform);
        // The group photo's camera shows a node for each creature; the snapshot types its signature.
        GroupPhotoCamera group = guide.GroupCameraPrefab.AddComponent<GroupPhotoCamera>();
        // The monster table is parsed here directly rather than taken from TableManager. Each id
        // gets a node padded to three digits, for example id 7 becomes Animal007.
        foreach (int id in new CSVReader<MonsterTableData>().loadTable(tables.MonsterCSVFile).Keys)
            new GameObject(string.Format("Animal{0:000}", id)).transform.SetParent(group.MonsterNode.transform, false);
        SnapShotEffect snap = ui.snapEffectPrefab.AddComponent<SnapShotEffect>();
        snap.signature = Add<Text>("signature", snap.transform).gameObject.AddComponent<UITextTypeEffect>();
        UIStore store = ui.GetUIController<UIStore>(UITAG.Store);
        store.Diamondpageview = PageView(store.transform);
        store.productPageview = PageView(store.transform);
        // Three store grid children are added, named StoreGrid0 to StoreGrid2.
        Fill(store.StoreGrids, 3, store.transform, "StoreGrid");
        UIXmas xmas = ui.GetUIController<UIXmas>(UITAG.Xmas);
        xmas.pageview = PageView(xmas.transform);
        Add<UIXmasObjectPage>("XmasObjectPage", xmas.transform);
        // The announcement is set as a pop-up so it is displayed as one instead of as a normal
        // screen.
        Add<XmasAnnoucement>("XmasAnnoucement", xmas.transform).DisplayType = UIDisplayType.PopUp;
        ui.GetUIController<UIPrideLayout>(UITAG.PrideLayout).pageview = PageView(ui.GetUIController<UIPrideLayout>(UITAG.PrideLayout).transform);
        ui.GetUIController<UIInformation>(UITAG.UIInformation).pageview = PageView(ui.GetUIController<UIInformation>(UITAG.UIInformation).transform);

        // The settings screen's labels take their texts (2400 on) in the player's language.
        UISetting setting = ui.GetUIController<UISetting>(UITAG.Setting);
        Text[] labels = { setting.title, setting.musicLabel, setting.seLabel, setting.informLabel, setting.languageLabel, setting.versionLabel, setting.aboutUs, setting.GameInfo };
        // Labels take consecutive text ids in array order, from 2400 for the title through 2407
        // for GameInfo. Reordering the array changes which text each label shows.
        for (int i = 0; i < labels.Length; i++)
            labels[i].GetComponent<TextAdjustment>().m_saver.TextID = 2400 + i;

        // Texts that the code shows and hides with their layout stand inside it.
        UIMonsterClock clock = ui.GetUIController<UIMonsterClock>(UITAG.MonsterClock);
        clock.Timer.transform.SetParent(clock.BoostLayout.transform, false);
        clock.ConfirmTime.transform.SetParent(clock.ConfirmLayout.transform, false);
        clock.EnergyBoostButton.transform.SetParent(clock.BoostLayout.transform, false);
        clock.EnergyBoostText.transform.SetParent(clock.EnergyBoostButton.transform, false);
        clock.DiamondCostText.transform.SetParent(clock.BoostLayout.transform, false);
        clock.EnergyCostText.transform.SetParent(clock.BoostLayout.transform, false);
        clock.AnswerGroupText.transform.SetParent(clock.AnswerLayout.transform, false);
        UIFunctionButton functionButton = ui.GetUIController<UIFunctionButton>(UITAG.FunctionButton);
        functionButton.HintText.transform.SetParent(functionButton.HintImage.transform, false);
        UICombinePanel combine = ui.GetUIController<UICombinePanel>(UITAG.UICombination);
        combine.ProductTitle.transform.SetParent(combine.ProductLayout.transform, false);
        combine.gradientArea.SetParent(combine.CompositionLayout.transform, false);
        UIMissionLayout mission = ui.GetUIController<UIMissionLayout>(UITAG.Mission);
        mission.HeightText.transform.SetParent(mission.RecoverLayout.transform, false);
        mission.FoodText.transform.SetParent(mission.RecoverLayout.transform, false);
        // Each layout gets eight icons, and each icon gets a child Text named Odds.
        Fill(clock.ConfirmIcon, 8, clock.ConfirmLayout.transform, "ConfirmIcon");
        Fill(clock.BoostIcon, 8, clock.BoostLayout.transform, "BoostIcon");
        foreach (Image icon in clock.ConfirmIcon)
            Add<Text>("Odds", icon.transform);
        foreach (Image icon in clock.BoostIcon)
            Add<Text>("Odds", icon.transform);
        // Five reward icons are created under the daily rewards screen.
        Fill(ui.GetUIController<UIDailyRewards>(UITAG.DailyRewards).RewardsIcons, 5, ui.GetUIController<UIDailyRewards>(UITAG.DailyRewards).transform, "RewardsIcon");
        // One ground icon sprite is added per GroundType value.
        Sprites(ui.GetUIController<UIGroundInfoPanel>(UITAG.GroundInfo).TileGroundTypeIcon, Enum.GetValues(typeof(GroundType)).Length, "Ground");
        UIShipEventLayout ship = ui.GetUIController<UIShipEventLayout>(UITAG.ShipEventLayout);
        Sprites(ship.TourGroupSprite, 10, "TourGroup");
        Sprites(ship.GardenerSprite, 6, "Gardener");

        // The debug panels: their controls start hidden; the simulation's recipes come from its file.
        Add<DemoControl>("DemoControl", ui.transform);
        // The simulation panel gets two music clips, named Music0 and Music1.
        Fill(Add<SimulationUIEvents>("SimulationUIEvents", ui.transform).musics, 2);
        Add<ParameterFacade>("ParameterFacade", root);
        SimulationManager simulation = Add<SimulationManager>("SimulationManager", root);
        simulation.recipefile = Table("SimulationRecipe");
        // Column i of each recipe row fills the i-th public field of RecipeItem, converted to that
        // field's type. Invariant culture means a value such as "0.5" parses the same whatever the
        // device's locale.
        string[,] recipes = CSVReader<RecycleData>.SplitCsvGrid(simulation.recipefile.text);
        for (int row = 1; row < recipes.GetLength(1); row++)
        {
            RecipeItem recipe = new RecipeItem();
            System.Reflection.FieldInfo[] fields = typeof(RecipeItem).GetFields();
            for (int column = 0; column < fields.Length; column++)
                fields[column].SetValue(recipe, Convert.ChangeType(recipes[column, row], fields[column].FieldType, System.Globalization.CultureInfo.InvariantCulture));
            simulation.simprop.recipe.Add(recipe);
        }

        controller.OpeningObject = new GameObject("Opening");
        controller.OpeningObject.transform.SetParent(root, false);
        // OpeningManager is added to the controller's opening object, which the controller holds
        // as OpeningObject.
        controller.OpeningObject.AddComponent<OpeningManager>();
        controller.newbieManager = Add<NewbieManager>("Newbie", root);

        scene.SetActive(true);
        foreach (KeyValuePair<TileGround, GroundType> start in startGrounds)
        {
            // Each tile now receives the ground read from its island-map row.
            start.Key.SetStartGround(start.Value);
        }
    }

    static TextAsset Table(string name)
    {
        // Tables are read from a Tables folder in Resources. Resources.Load returns null when no
        // asset has that name.
        return Resources.Load<TextAsset>("Tables/" + name);
    }

    static T Add<T>(string name, Transform parent) where T : Component
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the child's local position at zero relative to its parent, so the
        // positions set afterwards are local to that parent.
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    static void Fill<T>(List<T> list, int count, Transform parent, string name) where T : Component
    {
        // Children are appended after whatever the list already holds, named name0 up to name
        // followed by count minus one.
        for (int i = 0; i < count; i++)
            list.Add(Add<T>(name + i, parent));
    }

    static void Fill(List<GameObject> list, int count, Transform parent, string name)
    {
        for (int i = 0; i < count; i++)
        {
            // Bare objects with no component are added, for lists that hold GameObjects rather
            // than components.
            GameObject go = new GameObject(name + i);
            go.transform.SetParent(parent, false);
            list.Add(go);
        }
    }

    static void Fill(List<AudioClip> list, int count)
    {
        for (int i = 0; i < count; i++)
            list.Add(new AudioClip() { name = "Music" + i });
    }

    static void Sprites(List<Sprite> list, int count, string name)
    {
        // The sprites are appended with names name0 upward and are not attached to any object.
        for (int i = 0; i < count; i++)
            list.Add(new Sprite() { name = name + i });
    }

    /// <summary>
    /// A page view's dots, and its page prefab that holds the grid.
    /// </summary>
    static UIPageView PageView(Transform parent)
    {
        UIPageView view = Add<UIPageView>("PageView", parent);
        // The dots are a child of the page view itself.
        view.pageDots = Add<UIPageViewDot>("PageDots", view.transform);
        // The grid layout is added to the page view's existing page prototype, so the pages built
        // from it lay out their contents in a grid.
        view.gridPrototype.AddComponent<GridLayoutGroup>();
        return view;
    }
}
