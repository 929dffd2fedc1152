/*
 * Represents one circular level. It builds a static base body that carries a ring collider and a
 * border mesh, registers every child Physics2DObject by id, and spawns the player at the start
 * gate. The static CurrLevel and P2DObjDic are shared by the spawn and despawn helpers.
 * Physics2DManager points them at the active level before StartInit runs, and StartInit reads
 * P2DObjDic. Init must run before StartInit. New ids continue upward from the largest id found
 * during Init.
 */
using System;
using System.Collections.Generic;
using Weltavex;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

public class Physics2DLevel : MonoBehaviour {
    [ShowInInspector] public static Physics2DLevel CurrLevel;
    [ShowInInspector] public static Dictionary<int, Physics2DObject> P2DObjDic;
    /// <summary>
    /// Changing radius in the inspector rebuilds the border. Radius sets the border mesh scale
    /// (radius × 0.1) and the ring collider, which runs from radius to radius + 1.
    /// </summary>
    [InfoBox("推荐不超过10"), PropertyRange(3, 13), OnValueChanged("CreateBorder", false)] public float radius = 5;
    /// <summary>
    /// Physics2DManager stacks levels vertically using radius × borderWidth as each level's half
    /// extent.
    /// </summary>
    public float borderWidth = 1.28f;
    public Rigidbody2D baseR2D;
    [HideInInspector] public Transform ropeSectionParent;
    public int startKey;
    public GameObject borderMesh;
    /// <summary>
    /// When set, CreateBorder adds a CollisionBorder mesh, and Init adds a
    /// Physics2DLevelAreaTrigger that stays disabled until StartInit.
    /// </summary>
    [OnValueChanged("CreateBorder", false)] public bool dieOnBorder;
    [ShowInInspector]
    public Dictionary<int, Physics2DObject> p2DObjDic;
    public List<Transform> targetList;
    [HideInInspector]
    public int skinIndex;
    /// <summary>
    /// Holds the highest id registered or handed out. GetANewID pre-increments it, so a level whose
    /// largest authored id is 7 gives new objects 8, 9 and so on.
    /// </summary>
    int _IDIndex;
    Physics2DLevelAreaTrigger _LATrigger;

    /// <summary>
    /// Ids not in the current level's dictionary are ignored.
    /// </summary>
    public static void DespawnObjByID(int id) {
        if (P2DObjDic.ContainsKey(id)) {
            Physics2DObject obj = P2DObjDic[id];
            DespawnObj(obj);
        }
    }
    /// <summary>
    /// Calls the object's Clean before destroying its GameObject, then removes its id from the
    /// current level's dictionary.
    /// </summary>
    public static void DespawnObj(Physics2DObject obj) {
        obj.Clean();
        KTransform.SafeDestroyGO(obj);
        P2DObjDic.Remove(obj.id);
    }
    /// <summary>
    /// Takes the id from CurrLevel and names the GameObject after the type with "Physics2D"
    /// removed, so a Physics2DPlayer with id 12 becomes "Player12". On any exception it logs the
    /// error, freezes time with timeScale 0 and returns null; the id stays consumed in either case.
    /// </summary>
    public static T NewObject<T>() where T : Physics2DObject {
        int id = CurrLevel.GetANewID();
        try {
            T obj = KTransform.InstantiateCom<T>(typeof(T).ToString().Replace("Physics2D", string.Empty) + id, CurrLevel.transform, true);
            obj.id = id;
            P2DObjDic.Add(id, obj);
            return obj;
        } catch (Exception e) {
            Debug.LogError(e);
            Time.timeScale = 0;
            return null;
        }
    }
    public void Clean() {
        // Calls Clean on every registered object but leaves all entries in p2DObjDic.
        List<int> keys = new List<int>(p2DObjDic.Keys);
        for (int i = 0; i < keys.Count; i++) {
            p2DObjDic[keys[i]].Clean();
        }
    }
    public void CleanForEditor() {
        Clean();
        // In play mode the referenced containers are destroyed. In edit mode they are located by
        // child name, and the loops repeat until Find returns null for each name.
        if (Application.isPlaying) {
            KTransform.SafeDestroy(ropeSectionParent.gameObject);
            KTransform.SafeDestroy(baseR2D.gameObject);
        } else {
            while (transform.Find("RopeSectionParent") != null) {
                KTransform.SafeDestroy(transform.Find("RopeSectionParent").gameObject);
            }
            while (transform.Find("Base") != null) {
                KTransform.SafeDestroy(transform.Find("Base").gameObject);
            }
        }
    }
    public int GetANewID() {
        this._IDIndex++;
        return this._IDIndex;
    }
    public void Init() {
        // The containers are created only when missing. The border and the area trigger are built
        // only together with a new base, so a level whose baseR2D is already assigned keeps
        // _LATrigger null, and StartInit and EndInit then skip it.
        if (ropeSectionParent == null) {
            ropeSectionParent = KTransform.InstantiateCom<Transform>("RopeSectionParent", transform, true);
        }
        if (baseR2D == null) {
            baseR2D = KTransform.InstantiateCom<Rigidbody2D>("Base", transform, true);
            baseR2D.bodyType = RigidbodyType2D.Static;
            CreateBorder();
            if (dieOnBorder) {
                _LATrigger = baseR2D.gameObject.AddComponent<Physics2DLevelAreaTrigger>();
                _LATrigger.enabled = false;
            }
        }
        // The dictionary and targetList are rebuilt on every Init, including inactive children.
        p2DObjDic = new Dictionary<int, Physics2DObject>();
        targetList = new List<Transform>();
        Physics2DObject[] objs = this.GetComponentsInChildren<Physics2DObject>(true);
        for (int i = 0; i < objs.Length; i++) {
            // A child whose id is already registered is logged and skipped: it is neither
            // initialized nor counted toward _IDIndex.
            if (p2DObjDic.ContainsKey(objs[i].id)) {
                Debug.LogError("重复ID！" + objs[i].id + " " + objs[i].name);
                continue;
            }
            objs[i].Init(this);
            p2DObjDic.Add(objs[i].id, objs[i]);
            if (_IDIndex < objs[i].id) {
                _IDIndex = objs[i].id;
            }
            if (objs[i].triggerType == Physics2DObject.TriggerTypeEnum.Target) {
                targetList.Add(objs[i].transform);
            }
        }
        // Runs after the loop, so every object of this level is already in p2DObjDic when any
        // object's RelatedInit is called.
        RelatedInit();
    }
    public void RelatedInit() {
        List<Physics2DObject> objs = new List<Physics2DObject>(p2DObjDic.Values);
        for (int i = 0; i < objs.Count; i++) {
            objs[i].RelatedInit();
        }
    }
    public void StartInit() {
        // Does nothing when no object has startKey as its id.
        if (P2DObjDic.ContainsKey(startKey)) {
            Physics2DObject obj = P2DObjDic[startKey];
            obj.PlayAnim("open");
            Transform trans = obj.transform;
            // After transitionDuration, the gate mesh shrinks, the disappear particle plays, a
            // player is spawned at the gate's position and the game status switches to Game. The
            // null check on trans skips all of this if the gate was destroyed during the wait.
            WTimerManager.AddTimer(Physics2DManager.Settings.transitionDuration, delegate {
                if (trans != null) {
                    Physics2DPlayer player = null;
                    try {
                        obj.meshGO.transform.DOScale(0, Physics2DManager.Settings.gateDisappearDuration);
                        obj.PlayParticle(Physics2DManager.Settings.gateDisappear, false, obj.transform, false, Physics2DManager.Settings.gateDisappearDuration - 0.1f);
                        player = Physics2DLevel.NewObject<Physics2DPlayer>();
                        player.transform.position = trans.position;
                        player.Init(this);
                        KGameManager.ChangeStatus(KGameManager.GameStatusEnum.Game);
                    } catch (Exception e) {
                        KTransform.SafeDestroyGO(player);
                        Debug.LogException(e);
                    }
                }
            }, this);
            // The border trigger is enabled immediately, not when the timer fires.
            if (!KUtils.IsNull(_LATrigger)) {
                _LATrigger.enabled = true;
            }
            SoundManager.PlayGateOut();
        }
    }
    public void EndInit() {
        if (!KUtils.IsNull(_LATrigger)) {
            _LATrigger.enabled = false;
        }
    }
    void CreateBorder() {
        // Skipped entirely for prefab assets. Radius 5 gives a local scale of 0.5 for both meshes.
        if (!KUtils.IsPrefab(this)) {
            Vector3 localSize = Vector3.one * radius * 0.1f;
            Transform go = baseR2D.transform.Find("BorderMesh");
            if (KUtils.IsNull(go)) {
                if (borderMesh != null) {
                    // The skin index comes from the number in the border mesh's name minus one, so
                    // "Border3" gives 2; results below zero are clamped to 0.
                    skinIndex = KUtils.ToInt(borderMesh.name.Replace("Border", string.Empty)) - 1;
                    skinIndex = skinIndex < 0 ? 0 : skinIndex;
                    go = KTransform.InstantiateByGiven(borderMesh, Vector3.zero, Vector3.zero, localSize, baseR2D.transform).transform;
                    go.name = "BorderMesh";
                    KTransform.SetLayer(go.gameObject, Physics2DManager.StaticLayer);
                }
            } else {
                go.localScale = localSize;
            }
            Transform go2 = baseR2D.transform.Find("CollisionBorderMesh");
            // Creates the collision border when it is missing and dieOnBorder is set, removes it
            // when it exists and dieOnBorder is off, and otherwise rescales the existing one.
            if (KUtils.IsNull(go2) && dieOnBorder) {
                go2 = KTransform.InstantiateByGiven(Physics2DManager.Settings.CollisionBorder, Vector3.zero, Vector3.zero, localSize, baseR2D.transform).transform;
                KTransform.SetLayer(go2.gameObject, Physics2DManager.StaticLayer);
            } else if (!KUtils.IsNull(go2) && !dieOnBorder) {
                KTransform.SafeDestroyGO(go2);
            } else if (!KUtils.IsNull(go2)) {
                go2.localScale = localSize;
            }
            Physics2DObject.SetRingCollider(baseR2D.gameObject, radius, radius + 1, 18);
        }
    }
}
