using System;
using System.Collections.Generic;
using DG.Tweening;
using Weltavex;
using Sirenix.OdinInspector;
using Spine;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;
using AnimationState = Spine.AnimationState;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class Physics2DObject : MonoBehaviour
{
    public enum DensityEnum
    {
        Static,
        Low,
        Middle,
        High
    }
    public enum EffectorEnum
    {
        None,
        Area,
        Surface,
        Point
    }
    public enum GravityTypeEnum
    {
        Normal,
        Zero,
        AntiGravity
    }
    public enum JointEnum
    {
        None,
        Distance,
        Spring,
        Hinge,
        Fixed
    }
    public enum MoveTypeEnum
    {
        Loop,
        Yoyo
    }
    public enum PhysicsMaterialTypeEnum
    {
        Default,
        HighFriction,
        HighBounciness,
        MaxBounciness
    }
    public enum ScaleTyepEnum
    {
        Smaller,
        Normal,
        Bigger
    }
    public enum ShapeEnum
    {
        Circle,
        Box,
        Triangle,
        Ring
    }
    public enum TriggerTypeEnum
    {
        None,
        CameraRange,
        Collection,
        Enemy,
        Portal,
        Target,
        Toggle,
        Airbag,
        Gravity,
        Push,
        Hunter,
        Follower
    }
    public enum VisableEnum
    {
        Visable,
        Invisable,
        Ghost,
        Triggered
    }
    
    [Serializable]
    public class JointData
    {
        public JointEnum joint;
        public bool autoConfigAnchor;
        [HideIf("autoConfigAnchor", true)]
        public Vector2 jointAnchor;
        [HideIf("autoConfigAnchor", true)]
        public Vector2 connectedAnchor;
        [ShowIf("ShowDistance", true)]
        public float distance;
        [ShowIf("joint", JointEnum.Hinge, true)]
        public bool hingeMotorFlag;
        public bool jointCollision;

        public int jointId = -1;
        public bool autoConfigDistance = true;
        [ShowIf("joint", JointEnum.Hinge, true)]
        public float hingeMotorSpeed = 100f;
        [ShowIf("joint", JointEnum.Hinge, true)]
        public float hingeMotorMaxForce = 10000f;

        public bool ShowDistance()
        {
            return (joint == JointEnum.Distance || joint == JointEnum.Spring) && !autoConfigDistance;
        }
    }
    
    [ReadOnly]
    public int id;
    [OnValueChanged("SetRB2DAndCollider", isTargetPropertyValueComparison: false)]
    public bool gravity = true;
    [OnValueChanged("SetRB2DAndCollider", isTargetPropertyValueComparison: false)]
    public ShapeEnum shape;
    [ShowIf("shape", ShapeEnum.Ring, true)]
    [InfoBox("Use this instead of scale!!")]
    [OnValueChanged("SetRB2DAndCollider", isTargetPropertyValueComparison: false)]
    [OnValueChanged("SetMesh", isTargetPropertyValueComparison: false)]
    public float ringRadius = 1f;
    [ShowIf("shape", ShapeEnum.Ring, true)]
    [OnValueChanged("SetRB2DAndCollider", isTargetPropertyValueComparison: false)]
    [OnValueChanged("SetMesh", isTargetPropertyValueComparison: false)]
    [PropertyRange(1, 17)]
    public int ringAngle = 1;
    [OnValueChanged("SetRB2DAndCollider", isTargetPropertyValueComparison: false)]
    public DensityEnum density;
    [OnValueChanged("SetRB2DAndCollider", isTargetPropertyValueComparison: false)]
    public Vector2 startVelocity;

    [OnValueChanged("SetRB2DAndCollider", isTargetPropertyValueComparison: false)]
    public PhysicsMaterialTypeEnum physicsMaterialType;
    [ShowIf("ShowForce", true)]
    public float force = 100f;
    [InfoBox("如果设置巡逻点则需要至少两个点，如果不想物体跟随关卡转动可以将密度设置为非静态")]
    public List<Vector3> movePosList = new List<Vector3>();
    [ShowIf("ShowMoveType", true)]
    public MoveTypeEnum moveType;
    [ShowIf("ShowMoveType", true)]
    public float moveSpeed = 2f;

    [OnValueChanged("SetRB2DAndCollider", isTargetPropertyValueComparison: false)]
    [OnValueChanged("SetMesh", isTargetPropertyValueComparison: false)]
    [HideIf("HideMeshPrefab", true)]
    [AssetsOnly]
    [InfoBox("风场/黑白洞不要设置粒子到这里")]
    public GameObject meshPrefab;
    [OnValueChanged("SetTrigger", isTargetPropertyValueComparison: false)]
    public bool triggerFlag;
    [OnValueChanged("SetTrigger", isTargetPropertyValueComparison: false)]
    public TriggerTypeEnum triggerType;
    [OnValueChanged("SetRB2DAndCollider", isTargetPropertyValueComparison: false)]
    [OnValueChanged("SetTrigger", isTargetPropertyValueComparison: false)]
    [ShowIf("triggerType", TriggerTypeEnum.Follower, true)]
    [PropertyRange(2, 13)]
    public int followerSectionCount;

    [OnValueChanged("SetTrigger", isTargetPropertyValueComparison: false)]
    [ShowIf("triggerType", TriggerTypeEnum.Toggle, true)]
    public bool visableFlag;
    [OnValueChanged("SetTrigger", isTargetPropertyValueComparison: false)]
    [ShowIf("triggerType", TriggerTypeEnum.Toggle, true)]
    [PropertyRange(0, 10)]
    public int toggleColorIndex;
    [ShowIf("triggerType", TriggerTypeEnum.Gravity, true)]
    [OnValueChanged("SetTrigger", isTargetPropertyValueComparison: false)]
    public GravityTypeEnum gravityType;
    [OnValueChanged("SetEffector", isTargetPropertyValueComparison: false)]
    [InfoBox(@"黑洞数值为负，白洞/风场/传送带数值为正")]
    [HideIf("effector", EffectorEnum.None, true)]
    public float effectorValue = 10f;
    [InfoBox(@"Be careful, this may change triggerFlag. If you change it, 
        don't forget to check triggerFlag")]
    [OnValueChanged("SetEffector", isTargetPropertyValueComparison: false)]
    public EffectorEnum effector;
    public VisableEnum visable;
    [ShowIf("visable", VisableEnum.Ghost, true)]
    public float ghostDelay = 0.1f;
    [ShowIf("visable", VisableEnum.Ghost, true)]
    public float ghostInterval = 2f;
    [ShowIf("visable", VisableEnum.Triggered, true)]
    public bool startVisable = true;
    [OnValueChanged("SetReceiver", isTargetPropertyValueComparison: false)]
    [ShowIf("visable", VisableEnum.Triggered, true)]
    public List<int> toggleIDList;
    [OnValueChanged("SetJoint", true)]
    public List<JointData> jointDataList;
    
    [HideInInspector]
    public Rigidbody2D rig2D;
    [HideInInspector]
    public Physics2DTrigger trigger; 
    [HideInInspector]
    public Collider2D col2D;
    [HideInInspector]
    public Physics2DLevel level;
    [HideInInspector]
    public GameObject meshGO;
    [HideInInspector]
    public AnimationState animState;
    [HideInInspector]
    public List<GameObject> recoverChildList = new List<GameObject>();

    private Tweener _moveTweener;
    private bool _visable;
    private ChartAndGraph.PieChart _pie;
    private Skeleton _skeleton;
    private AnchoredJoint2D _connectJoint;
    
    public static Vector2 GetScaleByMesh(GameObject prefab)
    {
        if (!prefab.IsNull() && Physics2DManager.Settings.modelScaleDic.ContainsKey(prefab))
        {
            return Physics2DManager.Settings.modelScaleDic[prefab];
        }
        return Vector2.one;
    }
    public static void PlayAnimStatic(AnimationState state, string name, bool loop = false, bool isAdd = false, float randomTime = 0f, int track = 0)
    {
        if (state != null)
        {
            if (randomTime > 0)
            {
                if (isAdd)
                {
                    state.AddAnimation(track, name, loop, 0).TrackTime = Random.Range(0f, randomTime);
                }
                else
                {
                    state.SetAnimation(track, name, loop).TrackTime = Random.Range(0f, randomTime);
                }
            }
            else
            {
                if (isAdd)
                {
                    state.AddAnimation(track, name, loop, 0);
                }
                else
                {
                    state.SetAnimation(track, name, loop);
                }
            }
        }
    }

    public static void PlayEffectStatic(GameObject go, Color color, float backDuration = 0f)
    {
        SetBlackColorStatic(go, color);
        if (backDuration != 0)
        {
            DOTween.To(() => color, x => { color = x; }, Color.clear, backDuration
            ).OnUpdate(() => SetBlackColorStatic(go, color));
        }
    }

    public static Collider2D SetCollider(ShapeEnum shape, GameObject go, DensityEnum density, Rigidbody2D r2d, Vector2 scale, float innerRadius = 0f, int segmentsCount = 0)
    {
        Collider2D col = null;
        switch (shape)
        {
            case ShapeEnum.Box:
                BoxCollider2D box2D = go.AddComponent<BoxCollider2D>();
                box2D.size = new Vector2(box2D.size.x * scale.x, box2D.size.y * scale.y);
                col = box2D;
                break;
            case ShapeEnum.Circle:
                CircleCollider2D circle2D = go.AddComponent<CircleCollider2D>();
                circle2D.radius *= scale.x;
                col = circle2D;
                break;
            case ShapeEnum.Triangle:
                PolygonCollider2D polygon2D = go.AddComponent<PolygonCollider2D>();
                polygon2D.SetPath(0, new[] { Vector2.up * 0.5f * scale.y, new Vector2(-0.5f * scale.x, -0.5f * scale.y), new Vector2(0.5f * scale.x, -0.5f * scale.y) });
                col = polygon2D;
                break;
            case ShapeEnum.Ring:
                col = SetRingCollider(go, innerRadius, innerRadius + Physics2DManager.Settings.ringThickness, segmentsCount);
                break;
        }

        if (r2d != null)
        {
            switch (density)
            {
                case DensityEnum.High:
                    col.density = 10f;
                    break;
                case DensityEnum.Low:
                    col.density = 0.1f;
                    break;
            }
        }

        return col;
    }

    public static void SetBlackColorStatic(GameObject go, Color color)
    {
        SetColor(go, color, Physics2DManager.BlackColorHash);
    }

    public static void SetColorStatic(GameObject go, Color color)
    {
        SetColor(go, color, Physics2DManager.ColorHash);
    }

    public static void SetJointListStatic(List<JointData> jointDataList, Rigidbody2D rig2D, DensityEnum density, Physics2DLevel level)
    {
        if (jointDataList != null && jointDataList.Count > 0)
        {
            for (int i = 0; i < jointDataList.Count; i++)
            {
                var jointData = jointDataList[i];
                if (jointData.jointId >= 0)
                {
                    SetJointStatic(jointData, rig2D, level.p2DObjDic[jointData.jointId].rig2D);
                }
                else
                {
                    SetJointStatic(jointData, rig2D, level.baseR2D);
                }
            }
        }
    }

    public static void SetJointStatic(JointData data, Rigidbody2D rig2D, Rigidbody2D connectedR2d = null)
    {
        SetJointStatic(data.joint, rig2D, connectedR2d, data.jointCollision, data.autoConfigAnchor, data.jointAnchor, data.connectedAnchor,
            data.autoConfigDistance, data.distance, data.hingeMotorFlag, data.hingeMotorSpeed, data.hingeMotorMaxForce);
    }

    public static AnchoredJoint2D SetJointStatic(JointEnum joint, Rigidbody2D r2d, Rigidbody2D connectR2d = null, bool jointCollision = false, bool autoConfigAnchor = false, Vector2 jointAnchor = new Vector2(), 
        Vector2 connectedAnchor = new Vector2(), bool autoConfigDistance = true, float distance = 0f, bool hingeMotor = false, float hingeMotorSpeed = 100f, float hingeMotorMaxForce = 10000f)
    {
        AnchoredJoint2D anchoredJoint = null;
        switch (joint)
        {
            case JointEnum.Distance:
                DistanceJoint2D distanceJoint2D = r2d.gameObject.AddComponent<DistanceJoint2D>();
                distanceJoint2D.autoConfigureDistance = autoConfigDistance;
                if (!autoConfigDistance)
                {
                    distanceJoint2D.distance = distance;
                }
                anchoredJoint = distanceJoint2D;
                break;
            case JointEnum.Hinge:
                HingeJoint2D hingeJoint2D = r2d.gameObject.AddComponent<HingeJoint2D>();
                if (hingeMotor)
                {
                    hingeJoint2D.useMotor = true;
                    hingeJoint2D.motor = new JointMotor2D {maxMotorTorque = hingeMotorMaxForce, motorSpeed = hingeMotorSpeed};
                }
                anchoredJoint = hingeJoint2D;
                break;
            case JointEnum.Spring:
                SpringJoint2D springJoint2D = r2d.gameObject.AddComponent<SpringJoint2D>();
                springJoint2D.autoConfigureDistance = autoConfigDistance;
                if (!autoConfigDistance)
                {
                    springJoint2D.distance = distance;
                }
                springJoint2D.frequency = Physics2DManager.Settings.springJointForce;
                anchoredJoint = springJoint2D;
                break;
            case JointEnum.Fixed:
                FixedJoint2D fixedJoint2D = r2d.gameObject.AddComponent<FixedJoint2D>();
                anchoredJoint = fixedJoint2D;
                break;
        }

        if (anchoredJoint != null)
        {
            anchoredJoint.enableCollision = jointCollision;
            anchoredJoint.autoConfigureConnectedAnchor = autoConfigAnchor;
            if (!autoConfigAnchor)
            {
                anchoredJoint.anchor = jointAnchor;
                anchoredJoint.connectedAnchor = connectedAnchor;
            }

            if (connectR2d!=null)
            {
                anchoredJoint.connectedBody = connectR2d;
            }
        }
        return anchoredJoint;
    }
    public static PolygonCollider2D SetRingCollider(GameObject go, float innerRadius, float outerRadius, int segmentsCount = 360 / 20)
    {
        PolygonCollider2D coll = go.AddComponentIfNotHave<PolygonCollider2D>(false);
        //游戏里星星的间距是20，按照普通的分段间距精灵表面会出现线段错位，导致卡顿
        
        var innerPointList = KUtils.CalRegularPolygonPoints(20f, segmentsCount, innerRadius, true);
        var outerPointList = KUtils.CalRegularPolygonPoints(20f, segmentsCount, outerRadius, false);
        innerPointList.AddRange(outerPointList);
        innerPointList.Add(innerPointList[0]);
        coll.points = innerPointList.ToArray();
        return coll;
    }
    
    private static void SetColor(GameObject go, Color color, int hash)
    {
        Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
        if (renderers.Length > 0)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                MaterialPropertyBlock oldBlock = new MaterialPropertyBlock();
                renderers[i].GetPropertyBlock(oldBlock);
                Texture2D maintex = (Texture2D)oldBlock.GetTexture("_MainTex");
                MaterialPropertyBlock block = new MaterialPropertyBlock();
                block.SetColor(hash, color);
                if (!maintex.IsNull())
                {
                    block.SetTexture("_MainTex", maintex);
                }
                renderers[i].SetPropertyBlock(block);
            }
        }
    }
    
    public void AddForce(Vector3 force)
    {
        rig2D.AddForce(force, ForceMode2D.Impulse);
    }
    public virtual void Clean()
    {
        if (!trigger.IsNull())
        {
            trigger.Clean(this);
        }
        Recovery();
        Physics2DToggleTrigger.TriggerPlayerAction -= ToggleAction;
        if (_moveTweener != null)
        {
            _moveTweener.Kill();
            _moveTweener = null;
        }

        if (!Application.isPlaying)
        {
            WTimerManager.AddTimer(0.1f, () =>
            {
                KTransform.DestroyChildren(transform);
                CleanJoint();
                Component[] components = GetComponents<Component>();
                foreach (var component in components)
                {
                    if (!GetType().IsAssignableFrom(component.GetType()) && component.GetType() != typeof(Transform))
                    {
                        KTransform.SafeDestroy(component);
                    }
                }
            }, this, true);
        }

    }

    public void ClearVelocity()
    {
        Rigidbody2D[] r2dList = GetComponentsInChildren<Rigidbody2D>();

        for (int i = 0; i < r2dList.Length; i++)
        {
            r2dList[i].velocity = Vector2.zero;
            r2dList[i].angularVelocity = 0;
        }
    }
    /// <summary>
    /// 将自己和传入参数目标连起来
    /// </summary>
    /// <param name="target"></param>
    /// <param name="connDuration"></param>
    public void ConnnectTo(Rigidbody2D target, float connDuration = float.MaxValue)
    {
        if (!_connectJoint.IsNull())
        {
            KTransform.SafeDestroy(_connectJoint);
        }
        
        _connectJoint = SetJointStatic(JointEnum.Distance, rig2D, target, false, false, Vector2.zero, Vector2.zero, false);
        AnchoredJoint2D joint = _connectJoint;
        WTimerManager.AddTimer(connDuration, () =>
        {
            if (!joint.IsNull())
            {
                KTransform.SafeDestroy(joint);
            }
        }, this);
    }
    
    public virtual Physics2DObject CopyAndPasteObject()
    {
        int id = Physics2DLevel.CurrLevel.GetANewID();
        //此行代码会备份Init前的Mesh
        Physics2DObject p2DObj = KTransform.InstantiateByPrefab<Physics2DObject>(this, Physics2DLevel.CurrLevel.transform, true);
        p2DObj.name = p2DObj.name.Replace(p2DObj.id + "(Clone)", id.ToString());
        p2DObj.id = id;
        p2DObj.Init(Physics2DLevel.CurrLevel);
        Physics2DLevel.P2DObjDic.Add(id, p2DObj);
        return p2DObj;
    }

    public Vector2 GetScaleByMesh()
    {
        if (triggerType == TriggerTypeEnum.Follower)
        {
            return GetScaleByMesh(meshPrefab) * followerSectionCount;
        }
        return GetScaleByMesh(meshPrefab);
    }

    public virtual void Init(Physics2DLevel l)
    {
        level = l;
        SetMesh();
        SetRB2DAndCollider();
        SetTrigger();
        SetMove();
        SetEffector();
        SetVisable();
        if (density == DensityEnum.Static && Application.isPlaying)
        {
            KTransform.SetLayer(gameObject, 9);
        }
        if (rig2D)
        {
            rig2D.drag = Physics2DManager.Settings.playerLinearDrag;
        }
    }

    /// <summary>
    /// 物体移动到目标位置并连接
    /// </summary>
    /// <param name="target"></param>
    /// <param name="duration"></param>
    /// <param name="rotate"></param>
    /// <param name="scale"></param>
    /// <param name="stayDelay"></param>
    /// <param name="movableDelay"></param>
    public virtual Tweener MoveToTarget(Physics2DObject target, float duration, bool rotate = true, float scale = 1, float stayDelay = 0f, float movableDelay = 0f)
    {
        SetMovable(false);
        //先保存本来的父级，保证断开连接后能够恢复，然后设置父级防止在移动过程中物体和目标产生相对位置改变
        Transform parent = transform.parent;
        transform.SetParent(target.transform);
        //设置旋转动画
        if (rotate)
        {
           transform.DORotate(Vector3.forward * 720f, duration, RotateMode.FastBeyond360).SetEase(Ease.InQuad);
        }
        //设置缩放动画，注意缩放效果会导致碰撞体积变化
        if (scale != 1)
        {
            transform.DOScale(scale, duration).SetEase(Ease.InQuad);
        }
        //添加保持连接的标记，并在标记结束时断开连接
        if (stayDelay > 0)
        {
            WTimerManager.AddTimer(duration, () =>
            {
                ConnnectTo(target.rig2D, stayDelay);
                WTimerManager.AddTimer(stayDelay, () =>
                {
                    transform.SetParent(parent);
                }, this);
            }, this);
        }

        WTimerManager.AddTimer(duration + movableDelay, () =>
        {
            SetMovable(true);
        }, this);
        return transform.DOLocalMove(Vector3.zero, duration);
    }
    public void PlayAnim(string name, bool loop = false, bool isAdd = false, float randomTime = 0, int track = 0)
    {
        PlayAnimStatic(animState, name, loop, isAdd, randomTime, track);
    }

    public void PlayEffect(Color color, float backDuration = 0f)
    {
        PlayEffectStatic(gameObject, color, backDuration);
    }

    public void PlayParticle(ParticleSystem prefab, bool loop = false, Transform parent = null, bool linked = true, float delay = 0)
    {

        if (delay == 0)
        {
            PlayParticle(prefab, loop, parent, linked);
        }
        else
        {
            WTimerManager.AddTimer(delay, () =>
            {
                PlayParticle(prefab, loop, parent, linked);
            }, this);
        }
    }

    public ParticleSystem PlayParticleWithReturn(ParticleSystem prefab, bool loop = false, Transform parent = null, bool linked = true)
    {
       return PlayParticle(prefab, loop, parent, linked);
    }

    public virtual void RelatedInit()
    {
        if (visable == VisableEnum.Triggered)
        {
            VisableChange(startVisable);
            SetReceiver();
        }
        SetJoint();
    }

    public virtual void Recovery()
    {
        if (!_visable)
        {
            VisableChange(true);
        }
        if (!meshGO.IsNull())
        {
            DOTween.Kill(meshGO.transform);
        }

        KSpawnPool.Despawn(meshGO);
        for (int i = 0; i < recoverChildList.Count; i++)
        {
            if (!recoverChildList[i].IsNull())
            {
                DOTween.Kill(recoverChildList[i].transform);
            }
            KSpawnPool.Despawn(recoverChildList[i]);
        }

    }

    public virtual void SetEffector()
    {
        if (!this.IsPrefab())
        {
            this.EditorDelayCall(() =>
            {
                Effector2D effector2D = GetComponent<Effector2D>();
                if (effector2D != null)
                {
                    KTransform.SafeDestroy(effector2D);
                }

                col2D.usedByEffector = false;
                switch (effector)
                {
                    case EffectorEnum.Area:
                        SetAreaEffector();
                        break;
                    case EffectorEnum.Point:
                        SetPointEffector();
                        break;
                    case EffectorEnum.Surface:
                        col2D.usedByEffector = true;
                        SurfaceEffector2D surfaceEffector = gameObject.AddComponentIfNotHave<SurfaceEffector2D>(false);
                        surfaceEffector.speed = effectorValue;
                        break;
                }
            });
        }


    }

    /// <summary>
    /// 创建关节
    /// </summary>
    public virtual void SetJoint()
    {
        if (!this.IsPrefab())
        {
            this.EditorDelayCall(() =>
            {
                CleanJoint();
                if (density == DensityEnum.Static && !rig2D.IsNull())
                {
                    SetJointStatic(JointEnum.Fixed, rig2D, level.baseR2D, false, true);
                }                
                SetJointListStatic(jointDataList, rig2D, density, level);
            });
        }
    }
    
    public virtual void SetMesh()
    {
        if (!this.IsPrefab())
        {
            this.EditorDelayCall(() =>
            {
                if (!Application.isPlaying)
                {
                    KTransform.DestroyChildren(transform);
                }
                if (triggerType == TriggerTypeEnum.Follower)
                {
                    meshPrefab = Physics2DManager.Settings.followerHand;
                }
                if (meshPrefab != null)
                {
                    meshGO = KSpawnPool.SpawnByPrefab(meshPrefab, transform, true);
                    if (shape == ShapeEnum.Ring)
                    {
                        _pie = meshGO.GetComponent<ChartAndGraph.PieChart>();
                        _pie.AngleSpan = ringAngle * 20;
                        _pie.Radius = ringRadius + Physics2DManager.Settings.ringThickness;
                        _pie.TorusRadius = ringRadius;
                    }
                    var skeletonAnimation = meshGO.GetComponent<Spine.Unity.SkeletonAnimation>();
                    if (skeletonAnimation != null)
                    {
                        animState = skeletonAnimation.AnimationState;
                        _skeleton = skeletonAnimation.Skeleton;
                    }
                }
            });
        }
    }

    public virtual void SetMove()
    {
        if (movePosList != null && movePosList.Count > 1 && Application.isPlaying)
        {
            switch (moveType)
            {
                case MoveTypeEnum.Loop:
                    _moveTweener = transform.DOLocalPath(movePosList.ToArray(), moveSpeed, PathType.Linear, PathMode.Full3D).SetSpeedBased(true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetOptions(true, AxisConstraint.None, AxisConstraint.None);
                    break;
                case MoveTypeEnum.Yoyo:
                    _moveTweener = transform.DOLocalPath(movePosList.ToArray(), moveSpeed, PathType.Linear, PathMode.Full3D).SetSpeedBased(true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                    break;
            }
        }
    }
    
    public void SetMovable(bool flag)
    {
        if (flag)
        {
            Rigidbody2D[] r2d = GetComponentsInChildren<Rigidbody2D>();

            for (int i = 0; i < r2d.Length; i++)
            {
                r2d[i].angularVelocity = 0;
                r2d[i].velocity = Vector2.zero;
                r2d[i].gravityScale = 1;
            }
        }
        else
        {
            Rigidbody2D[] r2d = GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < r2d.Length; i++)
            {
                r2d[i].gravityScale = 0;
                r2d[i].angularVelocity = 0;
                r2d[i].velocity = Vector2.zero;
            }
        }
    }

    public virtual void SetRB2DAndCollider()
    {
        if (!this.IsPrefab())
        {
            this.EditorDelayCall(() =>
            {
                if (density == DensityEnum.Static && Application.isPlaying && transform.parent.name != "Base")
                {
                    transform.parent = transform.parent.Find("Base");
                }

                if (movePosList.Count == 0)
                {
                    if (rig2D == null)
                    {
                        rig2D = gameObject.AddComponentIfNotHave<Rigidbody2D>(false);
                        rig2D.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
                        rig2D.bodyType = RigidbodyType2D.Dynamic;
                    }
                    if (density == DensityEnum.Static)
                    {
                        rig2D.mass = float.MaxValue;
                        rig2D.drag = float.MaxValue;
                    }
                    else
                    {
                        rig2D.useAutoMass = true;
                    }

                    rig2D.gravityScale = gravity ? 1 : 0;
                    rig2D.angularVelocity = 0f;
                    rig2D.velocity = startVelocity;
                }
                
                if (col2D != null)
                {
                    KTransform.SafeDestroy(col2D);
                }
                col2D = SetCollider(shape, gameObject, density, rig2D, GetScaleByMesh(), ringRadius, ringAngle);
                switch (physicsMaterialType)
                {
                    case PhysicsMaterialTypeEnum.Default:
                        col2D.sharedMaterial =  Physics2DManager.Settings.defaultPM2D;
                        break;
                    case PhysicsMaterialTypeEnum.HighBounciness:
                        col2D.sharedMaterial =  Physics2DManager.Settings.highBouncinessPM2D;
                        break;
                    case PhysicsMaterialTypeEnum.MaxBounciness:
                        col2D.sharedMaterial =  Physics2DManager.Settings.maxBouncinessPM2D;
                        break;
                    case PhysicsMaterialTypeEnum.HighFriction:
                        col2D.sharedMaterial =  Physics2DManager.Settings.highFrictionPM2D;
                        break;
                }
                
            });
        }

    }

    public virtual void SetReceiver()
    {
        if (!this.IsPrefab())
        {
            if (!Application.isPlaying)
            {
                for (int i = recoverChildList.Count - 1; i >= 0; i--)
                {
                    if (!recoverChildList[i].IsNull() && recoverChildList[i].name.Contains("Receiver"))
                    {
                        KSpawnPool.Despawn(recoverChildList[i]);
                        recoverChildList.RemoveAt(i);
                    }
                }
            }
            this.EditorDelayCall(() =>
            {
                try
                {
                    for (int i = 0; i < toggleIDList.Count; i++)
                    {
                        Vector3 scale = new Vector3(1 / transform.localScale.x, 1 / transform.localScale.y, 1);
                        Vector3 pos = Vector3.zero;
                        //企鹅的粉盒和其他情况不一样
                        if (shape == ShapeEnum.Ring)
                        {
                            pos = new Vector3(ringRadius * (i % 2 == 0 ? 0.736f : -0.736f), ringRadius * (i < 2 ? 0.736f : -0.736f));
                        }
                        else
                        {
                            pos = new Vector3(Physics2DManager.Settings.receiverPosList[i].x * GetScaleByMesh(meshPrefab).x, Physics2DManager.Settings.receiverPosList[i].y * GetScaleByMesh(meshPrefab).y);

                        }
                        SpriteRenderer sp = KSpawnPool.Spawn<SpriteRenderer>(Physics2DManager.Settings.receiverPrefab, pos, Vector3.zero, scale, transform, true);
                        if (level.p2DObjDic.ContainsKey(toggleIDList[i]))
                        {
                            sp.color = level.p2DObjDic[toggleIDList[i]].GetComponent<Physics2DToggleTrigger>().color;
                        }
                        recoverChildList.Add(sp.gameObject);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            });
        }


    }

    public virtual void SetTrigger()
    {
        if (!this.IsPrefab())
        {
            if (Application.isEditor && !Application.isPlaying)
            {
                SetMesh();
            }
            this.EditorDelayCall(() =>
            {
                col2D.isTrigger = triggerFlag;
                trigger = gameObject.GetComponent<Physics2DTrigger>();
                if (trigger != null)
                {
                    KTransform.SafeDestroy(trigger);
                }
                switch (triggerType)
                {
                    case TriggerTypeEnum.CameraRange:
                        trigger = gameObject.AddComponent<Physics2DCameraRangeTrigger>();
                        break;
                    case TriggerTypeEnum.Collection:
                        trigger = gameObject.AddComponent<Physics2DCollectionTrigger>();
                        break;
                    case TriggerTypeEnum.Enemy:
                        trigger = gameObject.AddComponent<Physics2DEnemyTrigger>();
                        break;
                    case TriggerTypeEnum.Portal:
                        trigger = gameObject.AddComponent<Physics2DPortalTrigger>();
                        break;
                    case TriggerTypeEnum.Target:
                        trigger = gameObject.AddComponent<Physics2DTargetTrigger>();
                        break;
                    case TriggerTypeEnum.Toggle:
                        trigger = gameObject.AddComponent<Physics2DToggleTrigger>();
                        break;
                    case TriggerTypeEnum.Airbag:
                        trigger = gameObject.AddComponent<Physics2DAirbagTrigger>();
                        break;
                    case TriggerTypeEnum.Gravity:
                        trigger = gameObject.AddComponent<Physics2DGravityTrigger>();
                        break;
                    case TriggerTypeEnum.Push:
                        trigger = gameObject.AddComponent<P2DPushTrigger>();
                        break;
                    case TriggerTypeEnum.Hunter:
                        trigger = gameObject.AddComponent<P2DHunterTrigger>();
                        break;
                    case TriggerTypeEnum.Follower:
                        trigger = gameObject.AddComponent<P2DFollowerTrigger>();
                        break;
                }

                if (trigger != null)
                {
                    trigger.Init(id, this);
                }
            });
        }
    }
    
    public void SetVelocity(Vector2 v)
    {
        Rigidbody2D[] r2d = GetComponentsInChildren<Rigidbody2D>();
        for (int i = 0; i < r2d.Length; i++)
        {
            r2d[i].velocity=v;
        }
    }
    
    public virtual void SetVisable()
    {
        _visable = true;
        switch (visable)
        {
            case VisableEnum.Invisable:
                VisableChange(!_visable);
                break;
            case VisableEnum.Ghost:
                if (Application.isPlaying)
                {
                    WTimerManager.AddTimer(ghostDelay, () =>
                    {
                        WTimerManager.AddTimer(ghostInterval, () =>
                        {
                            if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game)
                            {
                                VisableChange(!_visable);
                            }
                        }, this, false, -1);
                    }, this);
                }
                break;
            case VisableEnum.Triggered:
                Physics2DToggleTrigger.TriggerPlayerAction += ToggleAction;
                break;
        }
    }
    
    private void CleanJoint()
    {
        Joint2D[] joints = GetComponents<Joint2D>();
        foreach (var joint in joints)
        {
            KTransform.SafeDestroy(joint);
        }
    }
    
    private void CleanJointDelay()
    {
        this.EditorDelayCall(CleanJoint); 
    }
    
    private bool HideMeshPrefab()
    {
        return triggerType == TriggerTypeEnum.Follower;
    }
        private ParticleSystem PlayParticle(ParticleSystem prefab, bool loop = false, Transform parent = null, bool linked = true)
    {
        var ps = KSpawnPool.SpawnByPrefab<ParticleSystem>(prefab, parent, linked);
        ps.Play();
        if (loop)
        {
            recoverChildList.Add(ps.gameObject);
        }
        else
        {
            WTimerManager.AddTimer(ps.main.duration * 2, () =>
            {
                KSpawnPool.Despawn(ps);
            }, this);
        }
        return ps;
    }

    private void SetAreaEffector()
    {
        col2D.usedByEffector = true;
        if (!Application.isPlaying)
        {
            triggerFlag = true;
            SetTrigger();
        }
        AreaEffector2D areaEffector = gameObject.AddComponentIfNotHave<AreaEffector2D>(false);
        areaEffector.forceMagnitude = effectorValue;
        if (Application.isPlaying)
        {
            var particle = PlayParticleWithReturn(Physics2DManager.Instance.settings.windZone, true, transform);
            particle.transform.localScale = transform.localScale;
            particle = particle.transform.GetChild(0).GetComponentInChildren<ParticleSystem>();
            particle.transform.localPosition = Vector3.left * 0.5f / transform.localScale.x;
            var main = particle.main;
            main.startSpeed = effectorValue * 0.5f;
            main.startLifetime = transform.localScale.x / (effectorValue * 0.5f);
            var shape = particle.shape;
            shape.radius = transform.localScale.y * 0.5f;
            var emission = particle.emission;
            emission.rateOverTime = transform.localScale.x * transform.localScale.y * 0.005f * effectorValue * effectorValue;
        }
    }

    private void SetPointEffector()
    {
        col2D.usedByEffector = true;
        if (!Application.isPlaying)
        {
            triggerFlag = true;
            SetTrigger();
        }
        PointEffector2D pointEffector = gameObject.AddComponentIfNotHave<PointEffector2D>(false);
        pointEffector.forceMagnitude = effectorValue;
        if (Application.isPlaying)
        {
            float scale = transform.localScale.x;

            if (effectorValue < 0)
            {
                var particle = PlayParticleWithReturn(Physics2DManager.Instance.settings.dustIn, true, transform);
                var main = particle.main;
                var shape = particle.shape;
                main.startSpeed = -8 * scale;
                shape.radius = 2 * scale;
            }
            else
            {
                var particle = PlayParticleWithReturn(Physics2DManager.Instance.settings.dustOut, true, transform);
                var main = particle.main;
                main.startSpeed = 3.5f * scale;
            }
            //洞要整个转起来
            meshGO.transform.DOLocalRotate(Vector3.forward * effectorValue * Physics2DManager.Settings.holeRotateSpeed, 1f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        }
    }

    private bool ShowForce()
    {
        return triggerType == TriggerTypeEnum.Airbag || triggerType == TriggerTypeEnum.Push;
    }

    private bool ShowMoveType()
    {
        return movePosList != null && movePosList.Count > 0;
    }

    private void ToggleAction(Physics2DLevel level, int toggleID, bool flag)
    {
        if (this.level == level && toggleIDList.Contains(toggleID))
        {
            if (flag != _visable)
            {
                PlayEffect(Color.white, 0.2f);
                WTimerManager.AddTimer(0.3f, () =>
                {
                    VisableChange(flag);
                }, this);
            }
        }
    }
    /// <summary>
    /// 设置是否可视
    /// </summary>
    /// <param name="visable"></param>
    private void VisableChange(bool visable)
    {
        try
        {
            this.EditorDelayCall(() =>
            {
                bool flag = false;
                //消解型关键帧传过来的是-visable,做下区分
                if (visable && !_visable)
                {
                    flag = true;
                }
                else if (!visable && _visable)
                {
                    flag = false;
                }
                else
                {
                    return;
                }
                if (Application.isPlaying)
                {
                    Collider2D col = gameObject.GetComponent<Collider2D>();
                    col.enabled = flag;
                    var cols = gameObject.GetComponentsInChildren<Collider2D>();
                    if (cols != null && cols.Length > 0)
                    {
                        foreach (var c in cols)
                        {
                            c.enabled = flag;
                        }
                    }
                }
                if (shape == ShapeEnum.Ring)
                {
                    _pie.DataSource.SetMaterial("1", flag ? Physics2DManager.Settings.ringMatList[level.skinIndex] : Physics2DManager.Settings.ringInvisableMat);
                    _pie.InternalGenerateChart();
                }
                else
                {
                    SetColor(gameObject, new Color(1, 1, 1, flag ? 1 : 0.1f), Physics2DManager.ColorHash);
                }
                _visable = flag;
            });
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            Debug.Log(id);
        }
    }

    #region GIZMOS
#if UNITY_EDITOR
    private void OnDrawGizmos()
    {
        if (effector != EffectorEnum.None)
        {
            string resourcePath = string.Empty;
            switch (effector)
            {
                case EffectorEnum.Area:
                    resourcePath = "Fan.png";
                    break;
                case EffectorEnum.Point:
                    resourcePath = "BlackHole.png";
                    break;
                case EffectorEnum.Surface:
                    resourcePath = "ConveyorBelt.png";
                    break;
            }
            Gizmos.DrawIcon(transform.position, resourcePath);
        }
    }
#endif
    #endregion
}
