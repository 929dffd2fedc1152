/*
 * A trigger for a scaling pickup. Init plays the pickup's idle animation and spawns a dollBase
 * skeleton under it, adding that skeleton to the object's recoverChildList. When a checked object
 * enters, the trigger raises TriggerPlayerAction with its scale type and plays a white effect for
 * scaleDuration. After that same duration it despawns the object by id.
 */
using Physics2DManagerAlias = Physics2DManager;
using System;
using Spine.Unity;
using UnityEngine;

namespace Weltavex
{
    public class Physics2DScaleTrigger : Physics2DTrigger
    {
        public static Action<Physics2DObject.ScaleTyepEnum> TriggerPlayerAction;
        public Physics2DObject.ScaleTyepEnum scaleType;

        public override void Init(int objID, Physics2DObject obj)
        {
            base.Init(objID, obj);

            obj.PlayAnim("idle", true);
            // The spawned skeleton is parented to this transform and loops its own idle animation.
            var sa = KSpawnPool.SpawnByPrefab<SkeletonAnimation>(Physics2DManagerAlias.Settings.dollBase, transform);

            sa.AnimationState.SetAnimation(0, "idle", true);
            obj.recoverChildList.Add(sa.gameObject);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (CanCheck(other.gameObject))
            {
                if(TriggerPlayerAction!= null)
                {
                    TriggerPlayerAction(scaleType);
                }
                p2DObject.PlayEffect(Color.white, Physics2DManagerAlias.Settings.scaleDuration);
                switch (scaleType)
                {
                    case Physics2DObject.ScaleTyepEnum.Bigger:
                        break;
                    case Physics2DObject.ScaleTyepEnum.Normal:
                        break;
                    case Physics2DObject.ScaleTyepEnum.Smaller:
                        break;
                }
                // This uses the same scaleDuration as the effect, so the object is removed when
                // the effect's time runs out.
                WTimerManager.AddTimer(Physics2DManagerAlias.Settings.scaleDuration, () =>
                {
                    Physics2DLevel.DespawnObjByID(id);
                }, this);
            }
        }
    }
}
