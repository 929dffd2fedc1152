/*
 * A portal whose exitID names its paired exit object in the level dictionary. Copying a portal
 * also copies its exit, and RelatedInit starts the idle animation on both ends.
 */
using Weltavex;
using UnityEngine;

public class Physics2DPortal : Physics2DObject
{
    public int exitID;

    public override Physics2DObject CopyAndPasteObject()
    {
        // The pasted portal gets a freshly created exit, so it is not linked to the original
        // portal's exit.
        var copy = KTransform.InstantiateByPrefab(Physics2DLevel.P2DObjDic[exitID], Physics2DLevel.CurrLevel.transform);
        copy.id = Physics2DLevel.CurrLevel.GetANewID();
        Physics2DLevel.P2DObjDic.Add(copy.id, copy);
        
        var clone = base.CopyAndPasteObject() as Physics2DPortal;

        clone.exitID = copy.id;

        return clone;
    }

    public override void RelatedInit()
    {
        base.RelatedInit();
        
        PlayAnim("idle");
        level.p2DObjDic[exitID].PlayAnim("idle");
    }
}
