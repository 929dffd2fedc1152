/*
 * Drives 2D physics across game states and a list of levels. On GameLoading it instantiates every
 * level of the selected list stacked vertically, resumes at the saved index and activates that
 * level through SetLevel. TargetTriggered either advances to the next level or ends in a win.
 * GameStatusChanged, reached through the action registered in Init, toggles
 * Physics2D.autoSimulation and sets gravity, saving gravity on Pause and restoring it on Game.
 * Instance is fetched lazily from KMonoManager.MAndC, and Init runs only in play mode, from Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weltavex;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

[ExecuteInEditMode]
public class Physics2DManager : SerializedMonoBehaviour {
    public const int PlayerLayer = 8;
    public const int StaticLayer = 9;

    public const string PrefabFolder = "Assets/Res/Prefabs/Levels";
    public const string English = "en";
    public const string Chinese = "zh-CN";

    public static Action ChangeLevelAction;
    public static int ColorHash;
    public static int BlackColorHash;
    /// <summary>
    /// Selects both the list in levelData.levelListList and the DataSaver slot used for saving.
    /// </summary>
    public static int LevelListIndex;

    public P2DExpressionData expressionData;
    public bool undead;
    public bool cantEnterTarget;
    public P2DLevelData levelData;
    public P2DSettings settings;

    public static P2DExpressionData ExpressionData {
        get { return Instance.expressionData; }
    }
    public static P2DPlayerSettings PlayerSettings {
        get { return _playerSetting; }
        set { _playerSetting = value; }
    }
    public static P2DSettings Settings {
        get { return Instance.settings; }
    }
    public static int LevelIndex {
        get { return _LevelIndex; }
    }

    static P2DPlayerSettings _playerSetting;
    /// <summary>
    /// Index into _levelArr of the active level.
    /// </summary>
    static int _LevelIndex;
    static Physics2DManager _Inc;
    public static Physics2DManager Instance {
        get {
            if (_Inc == null) {
                _Inc = KMonoManager.MAndC.GetComponent<Physics2DManager>();
            }
            return _Inc;
        }
    }


    public static void CleanSavePoint() {
        DataSaver.CleanLevel(LevelListIndex);
        // Saved progress is always cleared, but the current index is reset to 0 only when the game
        // is not paused.
        if (KGameManager.CurrStatus != KGameManager.GameStatusEnum.Pause) {
            _LevelIndex = 0;
        }
    }
    public static bool CurrLevelIsSavable() {
        // For example, a save point of 2 with the current index at 3 means the current level can
        // be saved.
        return DataSaver.SavePointList[LevelListIndex] < _LevelIndex;
    }
    public static void GameStatusChangeHandler() {
        Instance.GameStatusChanged();
    }
    public static void RestartLevel() {
        // GameLoading rebuilds all levels and reads the save point again.
        CleanLevels();
        KGameManager.ChangeStatus(KGameManager.GameStatusEnum.GameLoading);
    }
    public static void SetSavePoint(bool useCoin = true) {
        DataSaver.SaveLevel(LevelListIndex, _LevelIndex, useCoin);
    }
    public static void TargetTriggered() {
        Physics2DLevel.CurrLevel.EndInit();
        // More levels remain: the next one is entered after the gate animation plus one second,
        // and physics is paused through Transition meanwhile.
        if (_LevelIndex < Instance._levelArr.Count - 1) {
            WTimerManager.AddTimer(Settings.playerEnterGateDuration + 1, delegate {
                _LevelIndex++;
                Instance.SetLevel();
            }, Instance);
            KGameManager.ChangeStatus(KGameManager.GameStatusEnum.Transition);
        } else {
            // On the last level, the next list is unlocked by saving index 0 for it, unless this
            // is the final list, before the win status is set.
            if (LevelListIndex < Instance.levelData.levelListList.Count - 1) {
                DataSaver.SaveLevel(LevelListIndex + 1, 0, false);
            }
            KGameManager.ChangeStatus(KGameManager.GameStatusEnum.GameWin);
        }
    }

    public static void CleanLevels() {
        Physics2DPlayer.DestroyAll();
        for (int i = 0; i < Instance._levelArr.Count; i++) {
            Instance._levelArr[i].Clean();
            // Each iteration captures its own level for the delayed destroy, which happens 0.2 s
            // later. The list is replaced at once, so nothing reaches the old levels through
            // _levelArr after this call.
            Physics2DLevel levelTmp = Instance._levelArr[i];
            WTimerManager.AddTimer(0.2f, delegate {
                KTransform.SafeDestroyGO(levelTmp);
            }, Instance);
        }
        Instance._levelArr = new List<Physics2DLevel>();
    }


    private void GameStatusChanged() {
        switch (KGameManager.CurrStatus) {
            case KGameManager.GameStatusEnum.MainUI:
                // Returning to the menu restores normal downward gravity and resumes simulation.
                Physics2D.gravity = Vector3.down * Settings.gravity;
                Physics2D.autoSimulation = true;
                break;
            case KGameManager.GameStatusEnum.GameLoading:
                Physics2D.autoSimulation = false;
                // Clears any gravity saved by an earlier pause, so the next Game state uses
                // default gravity.
                _pauseGravity = Vector2.one;
                _playerSetting = Settings.playerDic[Settings.playerType];
                float currX = 0;
                Physics2DLevel level;
                List<Physics2DLevel> tmp = levelData.levelListList[LevelListIndex];
                // currX accumulates the stacked height. With radii 5 and 4 and borderWidth 1.28,
                // the first level sits at 0 with currX 6.4, and the second at 4 × 1.28 + 6.4 =
                // 11.52 with currX 16.64.
                for (int i = 0; i < tmp.Count; i++) {
                    float y = 0;
                    if (i > 0) {
                        y = tmp[i].radius * tmp[i].borderWidth + currX;
                        currX += tmp[i].radius * tmp[i].borderWidth * 2;
                    }else {
                        currX += tmp[i].radius * tmp[i].borderWidth;
                    }
                    level = KTransform.InstantiateByGiven(tmp[i], new Vector3(0, y), Vector3.zero, Vector3.one);
                    level.Init();
                    _levelArr.Add(level);
                }
                _LevelIndex = DataSaver.SavePointList[LevelListIndex];
                // A save point past the last level is pulled back one step: with 3 levels, a saved
                // index of 3 becomes 2.
                if (_LevelIndex >= _levelArr.Count) {
                    _LevelIndex--;
                }
                SetLevel();
                break;
            case KGameManager.GameStatusEnum.Transition:
                Physics2D.autoSimulation = false;
                break;
            case KGameManager.GameStatusEnum.Game:
                // Vector2.one marks "no saved gravity". Only after a Pause is the saved gravity,
                // which may come from a gravity trigger, restored; the mark is then set again.
                if (_pauseGravity == Vector2.one) {
                    Physics2D.gravity = Vector2.down * Settings.gravity;
                } else {
                    Physics2D.gravity = _pauseGravity;
                    _pauseGravity = Vector2.one;
                }
                Physics2D.autoSimulation = true;
                break;
            case KGameManager.GameStatusEnum.Pause:
                Physics2D.autoSimulation = false;
                _pauseGravity = Physics2D.gravity;
                break;
            case KGameManager.GameStatusEnum.GameEndClean:
                _pauseGravity = Vector2.one;
                // Switching to MainUI afterward also resets gravity and restarts simulation.
                CleanLevels();
                KGameManager.ChangeStatus(KGameManager.GameStatusEnum.MainUI);
                break;
        }
    }
    void GravityTriggerHandler(Physics2DObject.GravityTypeEnum gravity) {
        // Any other value leaves gravity unchanged.
        switch (gravity) {
            case Physics2DObject.GravityTypeEnum.Normal:
                Physics2D.gravity = Vector3.down * Settings.gravity;
                break;
            case Physics2DObject.GravityTypeEnum.AntiGravity:
                Physics2D.gravity = Vector3.up * Settings.gravity;
                break;
            case Physics2DObject.GravityTypeEnum.Zero:
                Physics2D.gravity = Vector3.zero;
                break;
        }
    }

    /// <summary>
    /// Runs only from Start in play mode, so instances running in edit mode never subscribe to
    /// status changes or gravity triggers.
    /// </summary>
    private void Init() {
        Application.targetFrameRate = 60;
        KActionManager.AddAction(KGameManager.GameActionID, GameStatusChangeHandler);
        Physics2DGravityTrigger.TriggerPlayerAction += GravityTriggerHandler;
    }

    List<Physics2DLevel> _levelArr = new List<Physics2DLevel>();
    void SetLevel() {
        // The static level pointers are set before StartInit, because StartInit looks up the start
        // gate through P2DObjDic.
        Physics2DLevel.CurrLevel = _levelArr[_LevelIndex];
        Physics2DLevel.P2DObjDic = _levelArr[_LevelIndex].p2DObjDic;
        Physics2DLevel.CurrLevel.StartInit();
        ChangeLevelAction?.Invoke();
    }
    Vector2 _pauseGravity = Vector2.one;

    /// <summary>
    /// With ExecuteInEditMode this also runs in the editor, so the shader ids and the action id are
    /// registered there too.
    /// </summary>
    private void Awake() {
        ColorHash = Shader.PropertyToID("_Color");
        BlackColorHash = Shader.PropertyToID("_Black");
        Physics2DCollectionTrigger.TriggerActionID = KActionManager.RegisterAction();
    }
    public float testF = 0.9f;
    public Color testC = new Color(0.9f, 0.9f, 0.9f, 1f);
    private void Start() {
        if (Application.isPlaying) {
            Init();
        }
    }
    [HideInInspector]
    public Physics2DLevel EditedLevel;
}
