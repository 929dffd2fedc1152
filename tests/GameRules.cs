/*
 * In-process xUnit checks of the game's static rules: paid and free save points, character
 * unlocks, trigger gating by status, layer and cooldown, per-arena cleanup, device quality tiers,
 * and arena rotation driven by touch drags. The constructor loads the shared scene through
 * StaticState.Load and adds one Physics2DManager that stays alive for the whole process. Each test
 * then builds its own objects through the Unity API and UnityHost and asserts on static state. The
 * two tests that switch the status to Game set it back to Pause before they end.
 */
using System.Collections.Generic;
using UnityEngine;
using Weltavex;
using Xunit;

/// <summary>
/// Joins the collection that StaticState defines with parallelization disabled, so these tests
/// never run at the same time as each other.
/// </summary>
[Collection("static game state")]
public class GameRules
{
    /// <summary>
    /// Static because xUnit builds a new GameRules for every test; the null check below adds the
    /// manager only on the first construction.
    /// </summary>
    static Physics2DManager _Manager;

    public GameRules()
    {
        // Load guards itself with a flag, so calling it on every construction loads the scene only
        // once.
        StaticState.Load();
        if (_Manager == null)
        {
            // The "M&C" holder with the manager's settings, as the scene has it.
            var settings = ScriptableObject.CreateInstance<P2DSettings>();
            // A price of 2 is what makes a paid save in the first test turn 3 coins into 1.
            settings.savePointPrice = 2;
            // The unlock test expects a three-entry CharacterList, the same count as this list.
            settings.characterList = new List<P2DSettings.PlayerTypeEnum> { P2DSettings.PlayerTypeEnum.PaperBag, P2DSettings.PlayerTypeEnum.Cyclops, P2DSettings.PlayerTypeEnum.Astronaut };
            var levelData = ScriptableObject.CreateInstance<P2DLevelData>();
            levelData.levelListList = new List<List<Physics2DLevel>> { new List<Physics2DLevel>(), new List<Physics2DLevel>(), new List<Physics2DLevel>() };
            var mc = new GameObject("M&C");
            // A component added to an inactive GameObject gets no Awake until it is activated, so
            // settings and levelData are already set when the manager first runs.
            mc.SetActive(false);
            _Manager = mc.AddComponent<Physics2DManager>();
            _Manager.settings = settings;
            _Manager.levelData = levelData;
            mc.SetActive(true);
        }
    }

    /// <summary>
    /// A fresh save folder and a DataSaver that loads from it.
    /// </summary>
    static void NewSave(int coins)
    {
        // A new folder means the DataSaver below finds no earlier save; the tests expect Coin to
        // equal the given amount right after.
        UnityHost.PersistentDataPath = StaticState.NewFolder();
        new GameObject("Saver").AddComponent<DataSaver>();
        DataSaver.UpdateCoin(coins);
    }

    [Fact]
    public void SavePointsOnlyRiseAndCostCoinsWhenAsked()
    {
        // Three coins cover one paid save at price 2 but not a second one.
        NewSave(3);
        // A fresh save opens list 0 at point 0 and marks the other lists -1.
        Assert.Equal(new List<int> { 0, -1, -1 }, DataSaver.SavePointList);
        DataSaver.SaveLevel(0, 2);
        // A lower point never replaces a higher one, so list 0 stays at 2.
        DataSaver.SaveLevel(0, 1);
        Assert.Equal(2, DataSaver.SavePointList[0]);

        // The third argument makes the save paid: 3 coins minus price 2 leaves 1.
        DataSaver.SaveLevel(0, 3, true);
        Assert.Equal(3, DataSaver.SavePointList[0]);
        Assert.Equal(1, DataSaver.Coin);
        // With 1 coin, below the price of 2, the paid save is refused and neither the point nor
        // the coins change.
        DataSaver.SaveLevel(0, 4, true);
        Assert.Equal(3, DataSaver.SavePointList[0]);
        Assert.Equal(1, DataSaver.Coin);

        // Saving in list 2 opens it at 0 and sets CurrUnlockedLevelArray to that list index.
        DataSaver.SaveLevel(2, 0);
        Assert.Equal(0, DataSaver.SavePointList[2]);
        Assert.Equal(2, DataSaver.CurrUnlockedLevelArray);
        // CleanLevel puts a list's save point back to -1.
        DataSaver.CleanLevel(1);
        Assert.Equal(-1, DataSaver.SavePointList[1]);
    }

    [Fact]
    public void CharacterUnlockRefusesBadIndexShortCoinsAndTwice()
    {
        NewSave(5);
        Assert.Equal(new List<bool> { true, false, false }, DataSaver.CharacterList);
        // Index 3 is past the three characters, -1 is negative and a price of 6 exceeds 5 coins,
        // so none of these calls changes anything.
        DataSaver.UnlockCharacter(3, 1);
        DataSaver.UnlockCharacter(-1, 1);
        DataSaver.UnlockCharacter(1, 6);
        Assert.Equal(new List<bool> { true, false, false }, DataSaver.CharacterList);
        Assert.Equal(5, DataSaver.Coin);

        // A price of 4 with 5 coins unlocks and selects character 1 and leaves 1 coin.
        DataSaver.UnlockCharacter(1, 4);
        Assert.True(DataSaver.CharacterList[1]);
        Assert.Equal(1, DataSaver.CurrCharacter);
        Assert.Equal(1, DataSaver.Coin);
        // An already unlocked character is not charged again, even though 1 coin would cover the
        // price.
        DataSaver.UnlockCharacter(1, 1);
        Assert.Equal(1, DataSaver.Coin);
    }

    [Fact]
    public void TriggersCheckStatusLayerAndCooldown()
    {
        var trigger = new GameObject("Gate").AddComponent<Physics2DTargetTrigger>();
        var player = new GameObject("Player");
        // The player sits on layer 8, while "Other" keeps the default layer 0.
        player.layer = 8;
        var other = new GameObject("Other");

        // While paused, both the instance and the static check fail.
        KGameManager.ChangeStatus(KGameManager.GameStatusEnum.Pause);
        Assert.False(trigger.CanCheck(player));
        Assert.False(Physics2DTrigger.CanCheckStatic(player));

        KGameManager.ChangeStatus(KGameManager.GameStatusEnum.Game);
        // The gate's 3 s cooldown counts from time 0 too.
        UnityHost.Step(3.1f);
        Assert.True(trigger.CanCheck(player));
        Assert.False(trigger.CanCheck(other));
        // Passing false as the second argument lets the object on the other layer pass, whereas
        // the static check below keeps refusing it.
        Assert.True(trigger.CanCheck(other, false));
        Assert.False(Physics2DTrigger.CanCheckStatic(other));

        // Trigger restarts the 3 s cooldown: at 2.9 s only CanCheckWithoutTS passes, and at 3.1 s
        // CanCheck passes again.
        trigger.Trigger();
        UnityHost.Step(2.9f);
        Assert.False(trigger.CanCheck(player));
        Assert.True(trigger.CanCheckWithoutTS(player));
        UnityHost.Step(0.2f);
        Assert.True(trigger.CanCheck(player));
        // Puts the status back to Pause for whichever test runs next.
        KGameManager.ChangeStatus(KGameManager.GameStatusEnum.Pause);
    }

    [Fact]
    public void EachArenaCleansItsOwnObjects()
    {
        // Two arenas, each holding an object with a pooled mesh; the second is the active one.
        var mesh = new GameObject("ArenaMesh");
        UnityHost.MarkAsset(mesh);
        var objs = new Physics2DObject[2];
        var levels = new Physics2DLevel[2];
        for (int i = 0; i < 2; i++)
        {
            levels[i] = new GameObject("Arena" + i).AddComponent<Physics2DLevel>();
            objs[i] = new GameObject("Obj" + i).AddComponent<Physics2DObject>();
            objs[i].gameObject.AddComponent<CircleCollider2D>();
            // Each object gets its own mesh, spawned from the marked asset and parented under that
            // object.
            objs[i].meshGO = KSpawnPool.SpawnByDefault(mesh, objs[i].transform);
            levels[i].p2DObjDic = new Dictionary<int, Physics2DObject> { { 1, objs[i] } };
        }
        // The static dictionary points at arena 1, so the asserts show that Clean on arena 0 works
        // through arena 0's own p2DObjDic: only arena 0's mesh is deactivated.
        Physics2DLevel.P2DObjDic = levels[1].p2DObjDic;

        levels[0].Clean();
        Assert.False(objs[0].meshGO.activeSelf);
        Assert.True(objs[1].meshGO.activeSelf);
    }

    /// <summary>
    /// Sets memory, frequency and shader level on the host, reruns Init and returns the tier it
    /// picked.
    /// </summary>
    static KQuality.QualityEnum Quality(int memory, int frequency, int shader)
    {
        UnityHost.SetDevice(memory, frequency, shader);
        KQuality.Init();
        return KQuality.Quality;
    }

    [Fact]
    public void QualityIsPickedAtItsBoundsAndAStoredChoiceIsKept()
    {
        var go = new GameObject("Quality");
        // Kept inactive until the four thresholds are set, so the component's Awake sees them.
        go.SetActive(false);
        var quality = go.AddComponent<KQuality>();
        quality.androidHighMemory = 3000;
        quality.androidLowMemory = 1500;
        quality.androidHighFrequency = 2000;
        quality.androidLowFrequency = 1200;
        go.SetActive(true);

        // Each case gets a fresh folder, so no stored choice exists yet; the bounds are strict,
        // since 3000 memory is not above 3000 and gives Mid.
        UnityHost.PersistentDataPath = StaticState.NewFolder();
        Assert.Equal(KQuality.QualityEnum.High, Quality(3001, 2001, 30));
        UnityHost.PersistentDataPath = StaticState.NewFolder();
        Assert.Equal(KQuality.QualityEnum.Mid, Quality(3000, 2001, 30));
        UnityHost.PersistentDataPath = StaticState.NewFolder();
        // Below both low bounds, shader level 20 gives Low while 21 on the same memory and
        // frequency gives Mid.
        Assert.Equal(KQuality.QualityEnum.Low, Quality(1499, 1199, 20));
        UnityHost.PersistentDataPath = StaticState.NewFolder();
        Assert.Equal(KQuality.QualityEnum.Mid, Quality(1499, 1199, 21));
        // This call reuses the previous folder, so the stored Mid is kept even on a high-end
        // device.
        Assert.Equal(KQuality.QualityEnum.Mid, Quality(4000, 3000, 50));
    }

    /// <summary>
    /// Each frame sets that frame's touches and steps 1/60 s; a dx of 0 sends no touch at all.
    /// </summary>
    static void Frames(int count, float dx)
    {
        for (int i = 0; i < count; i++)
        {
            if (dx == 0)
            {
                UnityHost.SetTouches();
            }
            else
            {
                var touch = new Touch();
                touch.phase = TouchPhase.Moved;
                touch.position = new Vector2(800, 1200);
                touch.deltaPosition = new Vector2(dx, 0);
                UnityHost.SetTouches(touch);
            }
            UnityHost.Step(1f / 60);
        }
    }

    [Fact]
    public void DragTurnsTheArenaRampedByTwoDegreesAFrameUpToThirty()
    {
        var level = new GameObject("Arena").AddComponent<Physics2DLevel>();
        level.baseR2D = new GameObject("Base").AddComponent<Rigidbody2D>();
        level.baseR2D.bodyType = RigidbodyType2D.Static;
        // Registering the arena as CurrLevel lets the input rotate its static base body.
        Physics2DLevel.CurrLevel = level;
        var go = new GameObject("Input");
        // Inactive until area is set, so the input manager's Awake finds it.
        go.SetActive(false);
        go.AddComponent<InputManager>().area = new GameObject("Area", typeof(RectTransform)).transform as RectTransform;
        go.SetActive(true);
        UnityHost.Step(1f / 60);
        KGameManager.ChangeStatus(KGameManager.GameStatusEnum.Game);

        // The turn ramps by 2 degrees a frame: 2 + 4 + 6 = 12 after three frames.
        Frames(3, 1000);
        Assert.Equal(2 + 4 + 6, level.baseR2D.rotation, 3);
        // Frames 1 to 15 ramp up to 30 for 240 degrees, and frames 16 to 20 add 30 each, for 390.
        Frames(17, 1000);
        Assert.Equal(240 + 5 * 30, level.baseR2D.rotation, 3);
        // A frame without a touch adds nothing and carries no momentum.
        Frames(1, 0);
        Assert.Equal(390, level.baseR2D.rotation, 3);
        // Reversing the drag restarts the ramp at -2, which gives 388.
        Frames(1, -1000);
        Assert.Equal(388, level.baseR2D.rotation, 3);
        KGameManager.ChangeStatus(KGameManager.GameStatusEnum.Pause);
        // While paused, a drag leaves the rotation unchanged.
        Frames(1, 1000);
        Assert.Equal(388, level.baseR2D.rotation, 3);
        // The step lets the destroy take effect before the next test.
        UnityEngine.Object.Destroy(go);
        UnityHost.Step(1f / 60);
    }
}
