/*
 * Catches the player and fires it out. On entry it starts its cooldown, plays eat, faces the
 * player, stops and freezes it, and links it to the pusher with a distance joint. After 0.5 s the
 * mesh rotates back to zero over 0.5 s, then plays push and returns to idle. 0.2 s later it
 * removes the joint, re-enables movement and adds p2DObject.force along the trigger's up.
 */
namespace Weltavex {
    using DG.Tweening;
    using UnityEngine;

    public class P2DPushTrigger : Physics2DTrigger
    {
        /// <summary>
        /// 推动标志
        /// </summary>
        private bool _pushFlag;
        private AnchoredJoint2D _tempJoint;

        /// <summary>
        /// With the default pushTriggerAnimDuration of 0.5 the cooldown is 2.1 s, longer than the
        /// 1.2 s timed sequence that follows entry.
        /// </summary>
        public override float triggerCD { get { return Physics2DManager.Settings.pushTriggerAnimDuration + 1.6f; } }

        public override void Init(int objID, Physics2DObject obj) {
            base.Init(objID, obj);
            obj.PlayAnim("idle", true, false, 1f);
        }

        private void OnTriggerEnter2D(Collider2D other) {
            if (CanCheck(other.gameObject, true)) {
                Trigger();
                p2DObject.PlayAnim("eat", false, false);
                KUtils.LookAt2D(p2DObject.meshGO.transform, other.transform, KUtils.FacingDir.PositiveZ);
                //吃
                Physics2DPlayer player = other.gameObject.GetComponentInParent<Physics2DPlayer>();
                player.ClearVelocity();
                player.SetMovable(false);
                SoundManager.PlayPusherLoad();
                //拉向推球机
                if (_tempJoint) {
                    KTransform.SafeDestroy(_tempJoint);
                    _tempJoint = null;
                }
                _tempJoint = Physics2DObject.SetJointStatic(Physics2DObject.JointEnum.Distance, player.rig2D, p2DObject.rig2D, false, false, Vector2.zero, Vector2.zero, false, 0, false, 100f, 10000f);
                WTimerManager.AddTimer(.5f, () => {
                    //重置旋转
                    p2DObject.meshGO.transform.DOLocalRotate(Vector3.zero, 0.5f, RotateMode.Fast).OnComplete(() => {
                        //roll
                        p2DObject.PlayAnim("push", false, false);
                        //outRoll
                        p2DObject.PlayAnim("idle", true, true);
                        WTimerManager.AddTimer(.2f, () => {
                            //释放joint
                            if (_tempJoint) {
                                KTransform.SafeDestroy(_tempJoint);
                                _tempJoint = null;
                            }
                            //弹射
                            player.ClearVelocity();
                            player.SetMovable(true);
                            player.AddForce(transform.up * p2DObject.force);
                            SoundManager.PlayPusherFire();
                        }, this);
                    });
                }, this);
            }
        }
    }
}
