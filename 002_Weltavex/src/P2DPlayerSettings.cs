using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Per-character values. Each L/H pair is a lower and upper bound.
/// </summary>
[CreateAssetMenu(fileName = "Assets/Res/Settings/PlayerSettings/PlayerSettings")]
public class P2DPlayerSettings : SerializedScriptableObject {
    /// <summary>
    /// 玩家模型
    /// </summary>
    public GameObject model;
    /// <summary>
    /// 物理形状
    /// </summary>
    public Physics2DObject.ShapeEnum shape;
    /// <summary>
    /// 胜利贴图
    /// </summary>
    public Sprite winSprite;
    /// <summary>
    /// 菜单贴图
    /// </summary>
    public Sprite idleSprite;
    /// <summary>
    /// 购买价格
    /// </summary>
    public int price = 99;
    /// <summary>
    /// 痉挛冷却时间下限
    /// </summary>
    public float crampCDL = 0.2f;
    /// <summary>
    /// 痉挛冷却时间上限
    /// </summary>
    public float crampCDH = 1;

    /// <summary>
    /// 痉挛间隔时间下限
    /// </summary>
    public float crampChangeIntervalL = 0.1f;
    /// <summary>
    /// 痉挛间隔时间上限
    /// </summary>
    public float crampChangeIntervalH = 0.5f;

    /// <summary>
    /// 痉挛时间下限
    /// </summary>
    public float crampDurationL = 0.5f;
    /// <summary>
    /// 痉挛时间上限
    /// </summary>
    public float crampDurationH = 2;

    /// <summary>
    /// 马达下限转速
    /// </summary>
    public float motorSpeedL = 200;
    /// <summary>
    /// 马达上限转速
    /// </summary>
    public float motorSpeedH = 500;
    /// <summary>
    /// 马达推力
    /// </summary>
    public float motorForce = 1000f;
}
