/*
 * Bounces colliding objects away. After CanCheck with a 0.1 s cooldown, it pushes the other object
 * along the unnormalized line from its centre to theirs, scaled by p2DObject.force, so farther
 * centres push harder. It then swells and plays the vomit particle at an anchor. Update keeps that
 * anchor facing world up.
 */
namespace Weltavex {
    using DG.Tweening;
    using UnityEngine;

    public class Physics2DAirbagTrigger : Physics2DTrigger
    {
        private Transform _fxAnchor;

        public override float triggerCD { get { return 0.100f; } }

        public override void Init(int objID, Physics2DObject obj) {
            base.Init(objID, obj);
            obj.PlayAnim("idle");
            if (obj.meshGO != null) {
                // The anchor is the first grandchild and is looked up only when a mesh exists.
                _fxAnchor = transform.GetChild(0).GetChild(0);
            }
        }

        private void OnCollisionEnter2D(Collision2D other) {
            if (CanCheck(other.gameObject, false)) {
                Trigger();
                Physics2DObject obj = other.gameObject.GetComponentInParent<Physics2DObject>();
                Vector2 to = obj.transform.position - transform.position;
                obj.AddForce((Vector3)(to * p2DObject.force));
                p2DObject.PlayAnim("swell", false, false);
                p2DObject.PlayParticle(Physics2DManager.Settings.vomit, false, _fxAnchor, true, 0f);
                SoundManager.PlayAirbagTrigger();
            }
        }
        private void Update() {
            if (_fxAnchor != null) {
                _fxAnchor.up = Vector3.up;
            }
        }
    }
}
