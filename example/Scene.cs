// The example's scene: builds, with blank placeholder art, what the game's scene, prefabs and settings assets
// hold in Unity (prefab trees are marked as assets, settings are ScriptableObjects).
using System.Collections.Generic;
using ChartAndGraph;
using FancyScrollView;
using I2.Loc;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Weltavex;
using Trig = Physics2DObject.TriggerTypeEnum;

/// <summary>
/// Creates, before the scene loads, every object the game's scripts look for. That means shared
/// blank art, the quality, camera and flow-line objects, the canvas with its input manager and
/// widgets, test controls for pressing and language, and the M&amp;C object holding the physics
/// manager with its settings and arenas. The helpers Go, Ui, Rt, Btn, Txt and Img create named
/// objects under a parent, and Program later finds them by those names. Asset collects object
/// roots, and Build's last step hands every collected root to UnityHost.MarkAsset. The public
/// statics are what Program reads and drives, and Program calls Build before loading the scene.
/// </summary>
static class Scene
{
    /// <summary>
    /// The root that Program's Click, Press, pick and Show lookups search.
    /// </summary>
    public static Transform Canvas;
    /// <summary>
    /// Filled by Widget&lt;T&gt; in creation order. Program reads each entry's openFlag and walks
    /// its children for facts.
    /// </summary>
    public static List<KWidget> Widgets = new List<KWidget>();
    public static ScrollPositionController Scroll;
    public static Dropdown Dropdown;
    public static LineRenderer FlowLine, FlowLine1;
    /// <summary>
    /// Increased by the KUGUIButton listeners and reset by Program before each press.
    /// </summary>
    public static int Presses, PressEnds;

    /// <summary>
    /// Only roots passed to Asset are listed. Objects built under them are not listed on their own.
    /// </summary>
    static readonly List<GameObject> _assets = new List<GameObject>();
    static SkeletonDataAsset _skeleton;
    static Sprite _sprite;
    static GameObject _mesh;

    public static void Build(bool testInput)
    {
        // One sprite, with bounds of 10.8 by 4 units, is shared by every Image, the idle and win
        // sprites and the unlock sprite.
        _sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(10.8f, 4f, 0)) };
        _skeleton = ScriptableObject.CreateInstance<SkeletonDataAsset>();
        // The one skeleton asset every SkeletonGraphic and SkeletonAnimation here uses. It offers
        // exactly these animation names.
        _skeleton.animationNames.AddRange(new[] { "idle", "idle2", "open", "close", "cut", "eat", "push", "swell", "keepOpen", "Anti", "Normal", "Zero" });
        // A Spine mesh reused by most arena objects.
        _mesh = Spine(Go("Mesh"));

        var quality = Go("Quality").AddComponent<KQuality>();
        quality.androidHighMemory = 3000;
        quality.androidLowMemory = 2000;
        quality.androidHighFrequency = 2000;
        quality.androidLowFrequency = 1500;

        var camera = Go("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<KCamera>();
        Go("LunarDestroyCheck").AddComponent<LunarDestroyCheck>();
        FlowLine = Go("FlowLine").AddComponent<LineRenderer>();
        FlowLine.gameObject.AddComponent<FlowLine>();
        FlowLine1 = Go("FlowLine1").AddComponent<LineRenderer>();
        var flow1 = FlowLine1.gameObject.AddComponent<FlowLine1>();
        flow1.endPos = new Vector2(2, 1);

        var canvas = Ui("Canvas", null);
        Canvas = canvas.transform;
        ((RectTransform)Canvas).sizeDelta = new Vector2(1080, 1920);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<UIManager>();
        // The "--input test" option picks InputManagerTest. Only InputManager gets the area and
        // scrollContent rects.
        if (testInput)
        {
            Go("Input").AddComponent<InputManagerTest>();
        }
        else
        {
            var input = Go("Input").AddComponent<InputManager>();
            input.area = Rt("area", Canvas);
            input.scrollContent = Rt("scrollContent", Canvas);
        }
        // Widgets come first, in the order below. Because Program.Click keeps the last raycastable
        // match, a button in a later widget, such as SettingsWidget, wins over an equally named
        // one in an earlier widget when both are open.
        BuildWidgets();

        var press = Ui("KUGUIButton", Canvas).AddComponent<KUGUIButton>();
        press.onPress.AddListener(() => Presses++);
        press.onPressEnd.AddListener(() => PressEnds++);
        // One button per language, named SetLanguage plus the language. Each button's click runs
        // ApplyLanguage with that language.
        foreach (var language in new[] { "Chinese", "Klingon" })
        {
            var setLanguage = Btn("SetLanguage" + language, Canvas);
            var apply = setLanguage.gameObject.AddComponent<SetLanguage>();
            apply._Language = language;
            setLanguage.onClick.AddListener(apply.ApplyLanguage);
        }
        var dropdown = Ui("SetLanguageDropdown", Canvas);
        Dropdown = dropdown.AddComponent<Dropdown>();
        dropdown.AddComponent<SetLanguageDropdown>();

        var mc = Go("M&C");
        var manager = mc.AddComponent<Physics2DManager>();
        manager.settings = Settings();
        manager.expressionData = ScriptableObject.CreateInstance<P2DExpressionData>();
        manager.levelData = ScriptableObject.CreateInstance<P2DLevelData>();
        // Holds two lists. List 0 has arena 1-1 and arena 1-2 (which dies on the border), and list
        // 1 has arena 2-1. Program prints a level as list and index plus one.
        manager.levelData.levelListList = new List<List<Physics2DLevel>>
        {
            new List<Physics2DLevel> { FirstArena(), Arena("Arena1-2", true) },
            new List<Physics2DLevel> { Arena("Arena2-1", false) }
        };
        mc.AddComponent<DataSaver>();
        mc.AddComponent<SoundManager>();
        // The pool gets an empty prespawn list rather than null.
        mc.AddComponent<KSpawnPool>().prespawnList = new List<GameObject>();

        // Runs after everything is built, so objects added under collected roots by later steps
        // are part of them when marked.
        foreach (var asset in _assets)
        {
            UnityHost.MarkAsset(asset);
        }
    }

    static void BuildWidgets()
    {
        var index = Widget<IndexWidget>();
        var t = index.transform;
        index.startButton = Btn("startButton", t);
        index.animParent = Ui("animParent", t);
        Ui("skeleton", index.animParent.transform).AddComponent<SkeletonGraphic>().skeletonDataAsset = _skeleton;
        // The light copy source has no parent and is collected as an asset. lightParent is the
        // rect whose descendants Program counts as lights.
        index.lightPrefab = Asset(Ui("light", null)).transform;
        index.lightParent = Rt("lights", t);
        index.title = Rt("title", t);

        var character = Widget<CharacterWidget>();
        t = character.transform;
        character.coinText = Txt("coinText", t);
        character.settingsButton = Btn("settingsButton", t);
        character.goButton = Btn("goButton", t);
        character.goCNButton = Btn("goCNButton", t);
        character.buyButton = Btn("buyButton", t);
        // A Text named "price" under the buy button, which Program labels "buyButton/price".
        Txt("price", character.buyButton.transform);
        // The preview arena is built without gates or coin.
        character.levelPrefab = Arena("PreviewArena", false, false);
        var view = Ui("scrollView", t);
        Scroll = view.AddComponent<ScrollPositionController>();
        var scrollView = view.AddComponent<CharacterScrollView>();
        scrollView.cellContainer = view.transform;
        // The cell prefab carries an Animator, CharacterSVCell and a skeleton graphic with an
        // image child. Program reads the skeleton's track and the image's colour from each cell.
        var cell = Asset(Ui("cell", null));
        cell.AddComponent<Animator>();
        cell.AddComponent<CharacterSVCell>();
        var graphic = Ui("skeleton", cell.transform);
        graphic.AddComponent<SkeletonGraphic>().skeletonDataAsset = _skeleton;
        Img("image", graphic.transform);
        scrollView.cellPrefab = cell;

        var level = Widget<LevelWidget>();
        t = level.transform;
        level.settingsButton = Btn("settingsButton", t);
        level.backButton = Btn("backButton", t);
        var item = Btn("item", null);
        Txt("label", item.transform);
        level.ItemPrefab = (RectTransform)Asset(item.gameObject).transform;
        // Two preset positions, 400 apart on the vertical axis.
        level.posArr = new[] { new Vector2(0, 200), new Vector2(0, 600) };
        var map = Ui("map", t);
        // A CanvasGroup on the map, so Program's Raycast rejects anything under it while its
        // blocksRaycasts is off.
        map.AddComponent<CanvasGroup>();
        level.container = Rt("container", map.transform);
        // The "Line" renderer that Program's Show finds by name to read how far the path is lit.
        Go("Line", level.container).AddComponent<LineRenderer>();
        level.upAnchor = Rt("up", t);
        // The two door anchors sit 300 above and 300 below the centre.
        level.upAnchor.anchoredPosition = new Vector2(0, 300);
        Img("door", level.upAnchor);
        level.downAnchor = Rt("down", t);
        level.downAnchor.anchoredPosition = new Vector2(0, -300);
        Img("door", level.downAnchor);
        level.unlockLevel = _sprite;
        // Yellow and gray are both in Program's colour table, so these colours print as words.
        level.lineLightColor = Color.yellow;
        level.lineDarkColor = Color.gray;

        var game = Widget<GameWidget>();
        t = game.transform;
        game.coinText = Txt("coinText", t);
        game.pauseButton = Btn("pauseButton", t);
        game.finger = Ui("finger", t);
        game.finger.AddComponent<Animator>();
        // Starts inactive. Show reports whether the guide has shown it.
        game.finger.SetActive(false);
        game.coinIcon = Img("coinIcon", t).transform;
        game.collectionFX = Go("collectionFX", t).AddComponent<ParticleSystem>();
        game.levelText = Txt("levelText", t);
        game.saved = Ui("saved", t);

        var pause = Widget<PauseWidget>();
        t = pause.transform;
        pause.exitButton = Btn("exitButton", t);
        pause.restartButton = Btn("restartButton", t);
        pause.closeButton = Btn("closeButton", t);
        pause.settingsButton = Btn("settingsButton", t);
        pause.saveButton = Save(t);

        var win = Widget<WinWidget>();
        t = win.transform;
        win.baseT = Rt("baseT", t);
        // Six images, named light0 to light5.
        for (int i = 0; i < 6; i++)
        {
            Img("light" + i, win.baseT);
        }
        win.exitButton = Btn("exitButton", t);
        win.nextButton = Btn("nextButton", t);
        win.restartButton = Btn("restartButton", t);
        win.confettiBackPrefab = Particle("confettiBack");
        win.confettiFrontPrefab = Particle("confettiFront");
        win.win = Img("win", t);
        win.shadow = Img("shadow", t);
        win.saveButton = Save(t);

        var lose = Widget<LoseWidget>();
        t = lose.transform;
        lose.tombstoneLight = Img("tombstoneLight", t);
        lose.exitButton = Btn("exitButton", t);
        lose.restartButton = Btn("restartButton", t);
        lose.saveButton = Save(t);
        lose.spineGO = Ui("spine", t);
        lose.engTitle = Ui("engTitle", t);
        lose.cnTitle = Ui("cnTitle", t);
        lose.tipsText = Txt("tipsText", t);

        var settings = Widget<SettingsWidget>();
        t = settings.transform;
        settings.clearButton = Btn("clearButton", t);
        settings.chineseButton = Btn("chineseButton", t);
        settings.closeButton = Btn("closeButton", t);
        settings.englishButton = Btn("englishButton", t);
        settings.musicButton = Btn("musicButton", t);
        settings.sfxButton = Btn("sfxButton", t);
    }

    static P2DSettings Settings()
    {
        var s = ScriptableObject.CreateInstance<P2DSettings>();
        s.playerDic = new Dictionary<P2DSettings.PlayerTypeEnum, P2DPlayerSettings>();
        s.characterList = new List<P2DSettings.PlayerTypeEnum>();
        // Three player types, made by casting 0, 1 and 2 to the enum. The list index therefore
        // equals the enum value, and type 0 costs nothing.
        int[] prices = { 0, 2, 3 };
        for (int i = 0; i < prices.Length; i++)
        {
            var type = (P2DSettings.PlayerTypeEnum)i;
            var player = ScriptableObject.CreateInstance<P2DPlayerSettings>();
            player.model = Ragdoll(type.ToString());
            player.idleSprite = _sprite;
            player.winSprite = _sprite;
            player.price = prices[i];
            s.playerDic[type] = player;
            s.characterList.Add(type);
        }
        s.playerPM2D = new PhysicsMaterial2D();
        s.defaultPM2D = new PhysicsMaterial2D();
        s.highBouncinessPM2D = new PhysicsMaterial2D();
        s.maxBouncinessPM2D = new PhysicsMaterial2D();
        s.highFrictionPM2D = new PhysicsMaterial2D();
        s.ringMatList = new List<ChartDynamicMaterial> { new ChartDynamicMaterial() };
        s.ringInvisableMat = new ChartDynamicMaterial();
        s.gateDisappear = Particle("gateDisappear");
        s.vomit = Particle("vomit");
        s.dustIn = Particle("dustIn");
        s.dustOut = Particle("dustOut");
        s.collectionFX = Particle("collectionFX");
        s.bloodExplosionFX = Particle("bloodExplosionFX");
        s.bleedFX = Particle("bleedFX");
        s.windZone = Particle("windZone");
        // The wind zone particle has a "zone" child, which has a "flow" particle child.
        Go("flow", Go("zone", s.windZone.transform).transform).AddComponent<ParticleSystem>();
        s.modelScaleDic = new Dictionary<GameObject, Vector2>();
        s.dollBase = Spine(Go("Doll")).GetComponent<SkeletonAnimation>();
        s.followerBase = Asset(Go("FollowerBase")).transform;
        s.followerSection = Asset(Go("FollowerSection")).transform;
        s.followerHand = Spine(Go("FollowerHand"));
        s.followerHand.AddComponent<CircleCollider2D>().isTrigger = true;
        s.followerHand.AddComponent<FollowerHand>();
        Go("wheel", Go("arm", s.followerHand.transform).transform);
        s.toggleOnColorList = new List<Color> { Color.green };
        s.toggleOffColorList = new List<Color> { Color.red };
        // Four receiver offsets at ±0.3 on each axis, one in each quadrant.
        s.receiverPosList = new List<Vector3> { new Vector3(0.3f, 0.3f), new Vector3(-0.3f, 0.3f), new Vector3(0.3f, -0.3f), new Vector3(-0.3f, -0.3f) };
        s.receiverPrefab = Asset(Go("Receiver")).AddComponent<SpriteRenderer>();
        s.CollisionBorder = Asset(Go("CollisionBorder"));
        return s;
    }

    // A trunk with limbs on hinges, and an eye (Eyeball, its ball, its pupil) on the head.
    static GameObject Ragdoll(string name)
    {
        var trunk = Asset(Go(name));
        trunk.AddComponent<SpriteRenderer>();
        string[] limbs = { "Head", "ArmL", "ArmR", "LegL", "LegR" };
        // Paired by index with limbs. Each hinge anchor points half the offset back toward the
        // trunk, so the Head at (0, 1) gets anchor (0, -0.5).
        Vector2[] places = { Vector2.up, new Vector2(-0.6f, 0.2f), new Vector2(0.6f, 0.2f), new Vector2(-0.3f, -1), new Vector2(0.3f, -1) };
        for (int i = 0; i < limbs.Length; i++)
        {
            var limb = Go(limbs[i], trunk.transform);
            limb.transform.localPosition = places[i];
            limb.AddComponent<SpriteRenderer>();
            limb.AddComponent<Rigidbody2D>();
            limb.AddComponent<CircleCollider2D>();
            limb.AddComponent<HingeJoint2D>().anchor = -places[i] * 0.5f;
            limb.AddComponent<Physics2DPlayerComponent>();
        }
        // Child 0 is the Head, since it was added first, so the eye sits on the head.
        var eye = Go("Eyeball", trunk.transform.GetChild(0));
        eye.AddComponent<Eyeball>().radius = 0.2f;
        Go("pupil", Go("ball", eye.transform).transform);
        return trunk;
    }

    // Arena 1-1 holds one object of every kind; the start gate is id 1 (startKey), 3 units from the target.
    static Physics2DLevel FirstArena()
    {
        // Arena supplies ids 1 to 3, and this arena's own objects take ids 4 to 25, one id each.
        var level = Arena("Arena1-1", false);
        Obj<Physics2DObject>(level, "Coin2", 4, 1, 2, _mesh, Trig.Collection);
        Obj<Physics2DObject>(level, "Enemy", 5, -3, 0, _mesh, Trig.Enemy);
        Obj<Physics2DObject>(level, "Enemy2", 6, -3, -1, _mesh, Trig.Enemy);
        // The two portals name each other as exits. The exit portal is turned -90 degrees about z.
        Obj<Physics2DPortal>(level, "PortalIn", 7, 0, -2, _mesh, Trig.Portal).exitID = 8;
        var exit = Obj<Physics2DPortal>(level, "PortalOut", 8, 0, 3, _mesh, Trig.Portal);
        exit.exitID = 7;
        exit.transform.localEulerAngles = new Vector3(0, 0, -90);
        var toggleMesh = Spine(Go("ToggleMesh"));
        Go("Light", Go("Stick", Go("Anchor", toggleMesh.transform).transform).transform).AddComponent<SpriteRenderer>();
        Obj<Physics2DObject>(level, "Toggle", 9, 2, 2, toggleMesh, Trig.Toggle);
        // A solid box with no trigger. It is toggled by the Toggle with id 9 and shown only when
        // triggered.
        var door = Obj<Physics2DObject>(level, "Door", 10, 2, -2, _mesh, Trig.None, false);
        door.shape = Physics2DObject.ShapeEnum.Box;
        door.visable = Physics2DObject.VisableEnum.Triggered;
        door.toggleIDList = new List<int> { 9 };
        var airbagMesh = Spine(Go("AirbagMesh"));
        Go("fx", Go("body", airbagMesh.transform).transform);
        Obj<Physics2DObject>(level, "Airbag", 11, -2, 2, airbagMesh, Trig.Airbag, false).force = 10;
        Obj<Physics2DObject>(level, "Gravity", 12, -2, -2, _mesh, Trig.Gravity).gravityType = Physics2DObject.GravityTypeEnum.AntiGravity;
        Obj<Physics2DObject>(level, "GravityZero", 13, -1, -2, _mesh, Trig.Gravity).gravityType = Physics2DObject.GravityTypeEnum.Zero;
        Obj<Physics2DObject>(level, "GravityNormal", 14, -2, -1, _mesh, Trig.Gravity);
        Obj<Physics2DObject>(level, "Pusher", 15, 1, -3, _mesh, Trig.Push).force = 30;
        Obj<Physics2DObject>(level, "Hunter", 16, -3, -2, _mesh, Trig.Hunter);
        // Built without a mesh prefab and with three sections.
        Obj<Physics2DObject>(level, "Follower", 17, 3, -1, null, Trig.Follower).followerSectionCount = 3;
        var range = Obj<Physics2DCameraRange>(level, "CameraRange", 18, 0, 0, null, Trig.CameraRange);
        range.shape = Physics2DObject.ShapeEnum.Box;
        // A 12 by 12 trigger box on a "Range" child marks the camera's range.
        var rangeCollider = Go("Range", range.transform).AddComponent<BoxCollider2D>();
        rangeCollider.isTrigger = true;
        rangeCollider.size = new Vector2(12, 12);
        // A low-density box rope of three sections, with hinge joints between sections and one
        // more hinge in jointDataList.
        var rope = Obj<Physics2DRope>(level, "Rope", 19, -1, 3, _mesh, Trig.None, false);
        rope.density = Physics2DObject.DensityEnum.Low;
        rope.shape = Physics2DObject.ShapeEnum.Box;
        rope.sectionCount = 3;
        rope.sectionJointData.joint = Physics2DObject.JointEnum.Hinge;
        rope.endJointList = new List<Physics2DObject.JointData>();
        rope.jointDataList = new List<Physics2DObject.JointData> { new Physics2DObject.JointData { joint = Physics2DObject.JointEnum.Hinge } };
        var ringMesh = Asset(Go("RingMesh"));
        ringMesh.AddComponent<PieChart>();
        var ring = Obj<Physics2DObject>(level, "Ring", 20, 0, -4, ringMesh, Trig.None, false);
        ring.shape = Physics2DObject.ShapeEnum.Ring;
        ring.ringAngle = 9;
        var ghost = Obj<Physics2DObject>(level, "Ghost", 21, -1, -3, _mesh, Trig.None, false);
        ghost.visable = Physics2DObject.VisableEnum.Ghost;
        ghost.ghostInterval = 1;
        // Two waypoints, 2 units apart straight down.
        Obj<Physics2DObject>(level, "Mover", 22, 3, 3, _mesh, Trig.None, false).movePosList = new List<Vector3> { new Vector3(3, 3), new Vector3(3, 1) };
        var wind = Obj<Physics2DObject>(level, "Wind", 23, -3, 3, null, Trig.None);
        wind.effector = Physics2DObject.EffectorEnum.Area;
        wind.transform.localScale = new Vector3(2, 1, 1);
        var hole = Obj<Physics2DObject>(level, "Hole", 24, 3, -3, _mesh, Trig.None);
        hole.effector = Physics2DObject.EffectorEnum.Point;
        hole.effectorValue = -10;
        var conveyor = Obj<Physics2DObject>(level, "Conveyor", 25, 0, -1, _mesh, Trig.None, false);
        conveyor.effector = Physics2DObject.EffectorEnum.Surface;
        conveyor.shape = Physics2DObject.ShapeEnum.Box;
        conveyor.effectorValue = 2;
        return level;
    }

    // An arena prefab with its start gate (id 1), exit gate and a coin; the preview arena is left empty.
    static Physics2DLevel Arena(string name, bool dieOnBorder, bool gates = true)
    {
        // The border mesh is collected as an asset of its own rather than parented under the
        // arena.
        var level = Asset(Go(name)).AddComponent<Physics2DLevel>();
        level.borderMesh = Asset(Go("Border1"));
        level.borderMesh.AddComponent<SpriteRenderer>();
        level.dieOnBorder = dieOnBorder;
        // Must match the StartGate's id 1 below. The preview arena keeps the key but has no gate
        // with that id.
        level.startKey = 1;
        if (gates)
        {
            Obj<Physics2DObject>(level, "StartGate", 1, -1, 0, _mesh, Trig.None);
            Obj<Physics2DObject>(level, "Target", 2, 2, 0, _mesh, Trig.Target);
            Obj<Physics2DObject>(level, "Coin1", 3, 0, 2, _mesh, Trig.Collection);
        }
        return level;
    }

    static T Obj<T>(Physics2DLevel level, string name, int id, float x, float y, GameObject mesh, Trig type, bool trigger = true) where T : Physics2DObject
    {
        // Every object is placed at local (x, y) under the arena root with gravity off, and is a
        // trigger unless told otherwise.
        var obj = Go(name, level.transform).AddComponent<T>();
        obj.transform.localPosition = new Vector3(x, y);
        obj.id = id;
        obj.meshPrefab = mesh;
        obj.triggerType = type;
        obj.triggerFlag = trigger;
        obj.gravity = false;
        return obj;
    }

    static SaveButton Save(Transform parent)
    {
        // The save button has "buy", "saved" and "price" children, and Program prints its price as
        // "saveButton/price".
        var button = Btn("saveButton", parent);
        var save = button.gameObject.AddComponent<SaveButton>();
        save.buy = Ui("buy", button.transform);
        save.saved = Ui("saved", button.transform);
        save.priceText = Txt("price", button.transform);
        return save;
    }

    static T Widget<T>() where T : KWidget
    {
        var go = Ui(typeof(T).Name, Canvas);
        // Each widget root carries a CanvasGroup, which Program's Raycast checks to skip closed
        // widgets.
        go.AddComponent<CanvasGroup>();
        var widget = go.AddComponent<T>();
        // Program's facts follow this list's order.
        Widgets.Add(widget);
        return widget;
    }

    static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        // Passing false keeps the local position, rotation and scale. A null parent leaves the
        // object at the scene root.
        go.transform.SetParent(parent, false);
        return go;
    }

    static GameObject Ui(string name, Transform parent)
    {
        // Made with a RectTransform from the start, so it takes part in the canvas's UI layout.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    static RectTransform Rt(string name, Transform parent)
    {
        return (RectTransform)Ui(name, parent).transform;
    }

    static Button Btn(string name, Transform parent)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        // Every button gets an Image, whose colour Program prints through ColorName.
        return go.AddComponent<Button>();
    }

    static Text Txt(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Text>();
    }

    static Image Img(string name, Transform parent)
    {
        var image = Ui(name, parent).AddComponent<Image>();
        image.sprite = _sprite;
        return image;
    }

    static ParticleSystem Particle(string name)
    {
        return Asset(Go(name)).AddComponent<ParticleSystem>();
    }

    static GameObject Spine(GameObject go)
    {
        // Adds a sprite renderer and a skeleton animation on the shared skeleton, then collects
        // the object as an asset.
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<SkeletonAnimation>().skeletonDataAsset = _skeleton;
        return Asset(go);
    }

    static GameObject Asset(GameObject go)
    {
        _assets.Add(go);
        return go;
    }
}
