/*
 * Builds a jointed arm ending in a hand and drives it with a CCDIK solver in the XY plane toward a
 * separate target transform. Init spawns a root segment and followerSectionCount-2 further
 * segments, each offset up by followerSectionOffset, then reparents the mesh hand as the last
 * bone. The solver stays disabled until a player enters. While in Game with a player, Update moves
 * the target toward the player at a ramping speed and spins the wheel. Exit disables the solver,
 * parks the target ahead of the hand, and lets the wheel spin down with a tween. Clean empties the
 * chain and destroys the solver.
 */
namespace Weltavex {
    using DG.Tweening;
    using RootMotion.FinalIK;
    using Spine;
    using UnityEngine;

    /// <summary>
    /// 旋转跟随触发器
    /// </summary>
    public class P2DFollowerTrigger : Physics2DTrigger
    {
        private Transform _player;
        private Transform _target;
        private Transform _handTrans;
        private AnimationState _animState;
        private CCDIK _ccd;
        private Vector3 _offset;
        private float _TriggerTS;
        private float _radius;
        private Transform _wheel;
        private float _speed;

        public override void Clean(Physics2DObject obj) {
            // The chain is emptied and the solver disabled before the component is destroyed, and
            // base cleanup runs last.
            _ccd.solver.SetChain(new Transform[0], null);
            _ccd.enabled = false;
            KTransform.SafeDestroy(_ccd);
            base.Clean(obj);
        }

        public override void Init(int objID, Physics2DObject obj) {
            base.Init(objID, obj);
            // The cast requires the object's collider to be a CircleCollider2D; any other shape
            // throws InvalidCastException.
            _radius = ((CircleCollider2D)obj.col2D).radius;
            obj.PlayAnim("idle");
            Transform manager = KTransform.InstantiateCom<Transform>("r", transform, true, false);
            Transform root = KSpawnPool.SpawnByPrefab<Transform>(Physics2DManager.Settings.followerSection, manager, true);            
            _ccd = root.gameObject.AddComponent<CCDIK>();
            obj.recoverChildList.Add(root.gameObject);
            _ccd.solver.Initiate(root);
            _ccd.solver.AddBone(root);
            Transform parent = root;
            _offset = Vector3.up * Physics2DManager.Settings.followerSectionOffset;
            // With the root and the hand, the chain has followerSectionCount bones: a count of 5
            // adds 3 middle segments, and counts below 3 add none.
            for (int i = 0; i < obj.followerSectionCount - 2; i++) {
                Transform child = KSpawnPool.Spawn<Transform>(Physics2DManager.Settings.followerSection, _offset, Vector3.zero, Vector3.one, parent, true);
                obj.recoverChildList.Add(child.gameObject);
                _ccd.solver.AddBone(child);
                parent = child;
            }
            _handTrans = obj.meshGO.transform;
            _handTrans.GetComponent<FollowerHand>().Init(obj.animState);
            KTransform.ChangeTransform(_handTrans, _offset, Vector3.zero, Vector3.one, parent, true);
            _ccd.solver.AddBone(_handTrans);
            _ccd.fixTransforms = false;
            _ccd.solver.tolerance = 1;
            _ccd.solver.useRotationLimits = false;
            _ccd.solver.XY = true;
            _target = KTransform.InstantiateCom<Transform>("target", transform, true, false);
            // The target starts one offset above the hand in world up, not along the hand's
            // rotation.
            _target.position = _handTrans.position + _offset;
            _ccd.solver.target = _target;
            _ccd.enabled = false;
            p2DObject.PlayAnim("idle");
            // The wheel must be the first child of the hand's first child.
            _wheel = _handTrans.GetChild(0).GetChild(0);
        }

        private void TriggerExit() {
            _player = null;
            _ccd.enabled = false;
            // The target is parked one offset along the hand's current z rotation, so the disabled
            // chain keeps its pose instead of reaching.
            _target.position = Quaternion.AngleAxis(_handTrans.eulerAngles.z, Vector3.forward) * _offset + _handTrans.position;
            // The wheel gets an additive spin of 3 times the last speed over 0.5 s; entering again
            // kills this tween through DOTween.Kill on the wheel.
            _wheel.DOLocalRotate(Vector3.back * _speed * 3, 0.5f, RotateMode.LocalAxisAdd);
        }

        private void OnTriggerEnter2D(Collider2D other) {
            // Only one player is followed at a time; a second entry is ignored until exit clears
            // _player.
            if (_player == null && CanCheck(other.gameObject, true)) {
                DOTween.Kill(_wheel);
                _ccd.enabled = true;
                _player = other.GetComponentInParent<Physics2DPlayer>().transform;
                _TriggerTS = Time.time;
                SoundManager.PlayFollowerCut();
            }
        }

        private void OnTriggerExit2D(Collider2D other) {
            if (_player != null && CanCheckWithoutTS(other.gameObject, true)) {
                TriggerExit();
            }
        }

        void Update() {
            if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game && _player != null) {
                Vector3 dir = (_player.position - _target.position).normalized;
                // Speed ramps with time since entry: with followerSpeed 1 and followerStartSpeed
                // 0.3 it starts at 0.3 and reaches full speed after 0.7 s.
                _speed = Physics2DManager.Settings.followerSpeed * Mathf.Clamp01(Time.time - _TriggerTS + Physics2DManager.Settings.followerStartSpeed);
                _target.Translate(dir * _speed * Time.deltaTime, Space.World);
                // The wheel turns 3 degrees per unit of speed on each Update call.
                _wheel.localEulerAngles += Vector3.back * _speed * 3;
            }
        }
    }
}
