/*
 * Swallows enemies. When an object of Enemy trigger type enters, it opens once per burst, starts a
 * looping dust particle, and tweens the enemy into itself over 0.4 s. Each entry refreshes the
 * timestamp, and Update closes it, returns it to idle and despawns the particle once 0.4 s pass
 * with no new enemy.
 */
namespace Weltavex {
    using DG.Tweening;

    using UnityEngine;

    public class P2DHunterTrigger : Physics2DTrigger
    {
        /// <summary>
        /// 开启标志
        /// </summary>
        bool _flag;
        /// <summary>
        /// 时间戳
        /// </summary>
        float _TS;
        ParticleSystem _particle;

        public override void Init(int objID, Physics2DObject obj) {
            base.Init(objID, obj);
            obj.PlayAnim("idle");
        }

        private void OnTriggerEnter2D(Collider2D other) {
            if (CanCheck(other.gameObject, false)) {
                Physics2DObject obj = other.GetComponentInParent<Physics2DObject>();
                if (obj != null && obj.triggerType == Physics2DObject.TriggerTypeEnum.Enemy) {
                    _TS = Time.time;
                    if (!_flag) {
                        _flag = true;
                        p2DObject.PlayAnim("open", false, false);
                        p2DObject.PlayAnim("keepOpen", true, true);
                        _particle = p2DObject.PlayParticleWithReturn(Physics2DManager.Settings.dustIn, true, transform, true);
                    }
                    // The enemy is despawned only when its 0.4 s move tween completes.
                    obj.MoveToTarget(p2DObject, 0.4f, true, 0, 0, 0).OnComplete(() => { Physics2DLevel.DespawnObj(obj); });
                }
            }
        }

        private void Update() {
            if (Time.time - _TS > 0.4f && _flag) {
                p2DObject.PlayAnim("close", false, false);
                p2DObject.PlayAnim("idle", true, true);
                KSpawnPool.Despawn(_particle);
                _flag = false;
            }
        }
    }
}
