/*
 * An asset, created from the asset menu, that holds two lists of expression entries: eye entries
 * and mouse entries. Each entry is tagged Bad, Good or Normal and carries a sprite. Eye entries
 * also carry a mask sprite, a radius and two angle limits. As a serialized ScriptableObject, its
 * data is edited in the inspector and stored with the asset.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

// 控制表情数据
[CreateAssetMenu(fileName = "Assets/Res/Settings/ExpressionData")]
public class P2DExpressionData : SerializedScriptableObject
{
    public List<P2DEyeExpression> eyeExpressionList = new List<P2DEyeExpression>();
    public List<P2DMouseExpression> mouseExpressionList = new List<P2DMouseExpression>();

    public enum ExpressionTypeEnum
    {
        Bad,
        Good,
        Normal
    }

    [System.Serializable]
    public class P2DEyeExpression
    {
        [TitleAttribute("")]
        public ExpressionTypeEnum expressionType;
        [PreviewField]
        public Sprite sprite;
        [InfoBox("如果使用sprite则不用设置")]
        [PreviewField]
        public Sprite maskSprite;
        public float ballAngleLimitL;
        /// <summary>
        /// New eye entries start with radius 0.9, a lower angle limit of 0 and an upper angle limit
        /// of 360.
        /// </summary>
        public float radius = 0.9f;
        public float ballAngleLimitH = 360;
    }

    [System.Serializable]
    public class P2DMouseExpression
    {
        public ExpressionTypeEnum expressionType;
        [PreviewField]
        public Sprite sprite;
    }
}
