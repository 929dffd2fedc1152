namespace Weltavex {
    using ChartAndGraph;
    using DG.Tweening;
    using Sirenix.OdinInspector;
    using Spine.Unity;
    using System.Collections.Generic;
    using UnityEngine;

    [CreateAssetMenu(fileName = "Assets/Res/Settings/P2DSettings")]
    public class P2DSettings : SerializedScriptableObject {
        /// <summary>
        /// Maps each character type to its settings asset.
        /// </summary>
        public Dictionary<PlayerTypeEnum, P2DPlayerSettings> playerDic;
        [Title("决定角色顺序")]
        public List<PlayerTypeEnum> characterList;

        /// <summary>
        /// Values are stored in saves and lists by their position; adding new ones only at the end
        /// keeps existing data.
        /// </summary>
        public enum PlayerTypeEnum {
            PaperBag,
            Cyclops,
            Astronaut,
            Light,
            BigGuy,
            Chicken,
            SuitMale,
            Shishio,
        }

        /// <summary>
        /// 角色类型
        /// </summary>
        public PlayerTypeEnum playerType { get { return characterList[DataSaver.CurrCharacter]; } }
        /// <summary>
        /// 自定义重力
        /// </summary>
        public float gravity = 25;
        /// <summary>
        /// 玩家PM2D
        /// </summary>
        public PhysicsMaterial2D playerPM2D;
        /// <summary>
        /// 默认PM2D
        /// </summary>
        public PhysicsMaterial2D defaultPM2D;
        /// <summary>
        /// 高弹性PM2D
        /// </summary>
        public PhysicsMaterial2D highBouncinessPM2D;
        /// <summary>
        /// 最大弹性PM2D
        /// </summary>
        public PhysicsMaterial2D maxBouncinessPM2D;
        /// <summary>
        /// 高摩擦PM2D
        /// </summary>
        public PhysicsMaterial2D highFrictionPM2D;
        /// <summary>
        /// 线性阻力
        /// </summary>
        public float playerLinearDrag = 8;
        /// <summary>
        /// 玩家弹簧力
        /// </summary>
        public float springJointForce = 3f;
        /// <summary>
        /// 出相机后无条件销毁时间
        /// </summary>
        public float outCameraDelay = 1;
        /// <summary>
        /// 过场时长
        /// </summary>
        public float transitionDuration = 1;
        /// <summary>
        /// 环的可见材质
        /// </summary>
        public List<ChartDynamicMaterial> ringMatList;
        /// <summary>
        /// 环的不可见材质
        /// </summary>
        public ChartDynamicMaterial ringInvisableMat;
        /// <summary>
        /// 环的厚度
        /// </summary>
        public float ringThickness = 0.5f;
        /// <summary>
        /// 胜利界面停留时间
        /// </summary>
        public float endDuration = 2;

        /// <summary>
        /// 传送门消失粒子
        /// </summary>
        public ParticleSystem gateDisappear;
        /// <summary>
        /// 吐出的粒子
        /// </summary>
        public ParticleSystem vomit;
        /// <summary>
        /// 死亡飞出速度
        /// </summary>
        public float deadRandomSpeed = 2;
        /// <summary>
        /// 死亡跟着传送门飞出的角速度下限
        /// </summary>
        public float deadRandomRotateSpeedL = 90;
        /// <summary>
        /// 死亡跟着传送门飞出的角速度上限
        /// </summary>
        public float deadRandomRotateSpeedH = 180;

        /// <summary>
        /// 推动触发器动画时长
        /// </summary>
        public float pushTriggerAnimDuration = 0.5f;
        /// <summary>
        /// 触发器输入时间ts
        /// </summary>
        public float triggerCD = 0.3f;
        /// <summary>
        /// 传送门消失时长
        /// </summary>
        public float gateDisappearDuration = 0.3f;

        /// <summary>
        /// 模型缩放
        /// </summary>
        public Dictionary<GameObject, Vector2> modelScaleDic;
        /// <summary>
        /// 传送门消失时，玩家移动到传送门的时长
        /// </summary>
        public float playerEnterGateDuration = .5f;

        /// <summary>
        /// 变形为胶囊时长
        /// </summary>
        public float scaleDuration = 0.4f;
        /// <summary>
        /// 引导游戏编辑器
        /// </summary>
        public SkeletonAnimation dollBase;

        /// <summary>
        /// 落地粒子效果
        /// </summary>
        public ParticleSystem dustIn;
        /// <summary>
        /// 离地粒子效果
        /// </summary>
        public ParticleSystem dustOut;

        /// <summary>
        /// 跟随器基底位置
        /// </summary>
        public Transform followerBase;
        /// <summary>
        /// 跟随器单段
        /// </summary>
        public Transform followerSection;
        /// <summary>
        /// 跟随器手
        /// </summary>
        public GameObject followerHand;
        /// <summary>
        /// 跟随器速度
        /// </summary>
        public float followerSpeed = 1;
        /// <summary>
        /// 保存点价钱
        /// </summary>
        public int savePointPrice = 1;

        /// <summary>
        /// 死亡子弹时间速度
        /// </summary>
        public float deadBulletTime = 0.3f;
        /// <summary>
        /// 子弹时间时长
        /// </summary>
        public float DBTDuration = 0.3f;
        /// <summary>
        /// 子弹时间曲线
        /// </summary>
        public Ease DBTEase = Ease.InCubic;
        /// <summary>
        /// 跟踪器先加速
        /// </summary>
        public float followerStartSpeed = 0.3f;
        /// <summary>
        /// 开关按钮颜色
        /// </summary>
        public List<Color> toggleOnColorList;
        /// <summary>
        /// 开关按钮颜色
        /// </summary>
        public List<Color> toggleOffColorList;

        /// <summary>
        /// 收集器
        /// </summary>
        public List<Vector3> receiverPosList;
        /// <summary>
        /// receiver
        /// </summary>
        public SpriteRenderer receiverPrefab;
        /// <summary>
        /// windZone
        /// </summary>
        public ParticleSystem windZone;
        /// <summary>
        /// 旋转速度
        /// </summary>
        public float holeRotateSpeed = 10;

        /// <summary>
        /// 收集粒子
        /// </summary>
        public ParticleSystem collectionFX;

        /// <summary>
        /// 血液爆炸粒子
        /// </summary>
        public ParticleSystem bloodExplosionFX;
        /// <summary>
        /// 流血粒子
        /// </summary>
        public ParticleSystem bleedFX;
        /// <summary>
        /// 头上流血粒子数量
        /// </summary>
        public int headBleedFXCount = 4;

        /// <summary>
        /// 碰撞边界
        /// </summary>
        public GameObject CollisionBorder;

        /// <summary>
        /// 模型坐标系和跟踪器ccd坐标系的偏移值
        /// </summary>
        public float followerSectionOffset = 0.9f;
    }
}
