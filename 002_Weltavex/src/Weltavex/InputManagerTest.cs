namespace Weltavex {
    using Sirenix.OdinInspector;
    using UnityEngine;

    /// <summary>
    /// Drag input drives a separate free-spinning Rigidbody2D; the level then follows that body's
    /// rotation in FixedUpdate, which gives the drag inertia and drag-based slowdown.
    /// </summary>
    public class InputManagerTest : MonoBehaviour
    {
        /// <summary>
        /// 拖拽力矩系数
        /// </summary>
        public float speedFactor = 6;
        /// <summary>
        /// 停止距离范围（英寸）
        /// </summary>
        public float stayDistance = 0.2f;
        /// <summary>
        /// 角速度阻力
        /// </summary>
        public float angleDrag = 2f;
        /// <summary>
        /// 当前角度
        /// </summary>
        public static float Angle { get { return _Rig2d.rotation; } }
        /// <summary>
        /// 旋转限制（度/秒）
        /// </summary>
        public float rotateLimit = 2;
        /// <summary>
        /// 停止距离范围（像素）
        /// </summary>
        private float _distancePX;
        /// <summary>
        /// 输入标志
        /// </summary>
        private bool _inputFlag;
        /// <summary>
        /// 上次输入位置
        /// </summary>
        [ShowInInspector]
        private Vector2 _lastInputPos;
        /// <summary>
        /// 输入位置
        /// </summary>
        [ShowInInspector]
        private Vector2 _inputPos;
        /// <summary>
        /// 中心位置
        /// </summary>
        [ShowInInspector]
        private Vector2 _centerPos;
        /// <summary>
        /// 两次角度差值
        /// </summary>
        [ShowInInspector]
        private float _angleDiff;
        /// <summary>
        /// 刚体
        /// </summary>
        private static Rigidbody2D _Rig2d;
        /// <summary>
        /// 刚体角度溢出值
        /// </summary>
        private float _inputDiff;
        /// <summary>
        /// 输入开始时间
        /// </summary>
        private float _inputTS;
        /// <summary>
        /// 拖拽回调
        /// </summary>
        /// <param name="data"></param>
        private void DragHandler(WDragData data) {
            if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game && data.inputDataDic.ContainsKey(0)) {
                //输入开始
                if (!_inputFlag) {
                    _inputFlag = true;
                    // Stamps the start time; FixedUpdate uses it to fade in the level's follow
                    // over the first second.
                    _inputTS = Time.realtimeSinceStartup;
                    _lastInputPos = data.inputDataDic[0].pos;
                    // Angular drag is removed while dragging so torque acts fully; it is restored
                    // when input ends.
                    _Rig2d.angularDrag = 0;
                    // The input body starts from the level's current angle, so the difference that
                    // gets applied starts at zero.
                    _Rig2d.rotation = Physics2DLevel.CurrLevel.baseR2D.rotation;
                }
                //正在输入
                if (_inputFlag) {
                    _inputPos = data.inputDataDic[0].pos;
                    // Angle swept around the screen centre between the last and the current
                    // pointer position.
                    _angleDiff = Vector2.SignedAngle(_centerPos - _lastInputPos, _centerPos - _inputPos);
                    // Turns below 0.05 degrees are ignored to filter out jitter.
                    if (Mathf.Abs(_angleDiff) < 0.05f) {
                        _angleDiff = 0;
                    }
                    _Rig2d.AddTorque(_angleDiff * speedFactor);
                    // A pointer that moved less than stayDistance in this event counts as held
                    // still, so the spin is stopped at once.
                    if (Vector2.Distance(_inputPos, _lastInputPos) < _distancePX) {
                        _Rig2d.angularVelocity = 0;
                    }
                    _lastInputPos = _inputPos;
                }
            }
            // Checked even outside Game, so a drag that ends after the status changes still
            // restores the angular drag.
            if (data.inputEnd && _inputFlag) {
                _inputFlag = false;
                _Rig2d.angularDrag = angleDrag;
            }
        }

        /// <summary>
        /// 游戏状态变化回调
        /// </summary>
        private void GameStatusChangeHandler() {
            switch (KGameManager.CurrStatus) {
                case KGameManager.GameStatusEnum.GameLose:
                case KGameManager.GameStatusEnum.Transition:
                    // The input body is reset at GameLose and Transition, so the next round starts from
                    // zero rotation.
                    _Rig2d.rotation = 0;
                    _Rig2d.angularVelocity = 0;
                    break;
                case KGameManager.GameStatusEnum.Game:
                    _inputTS = Time.realtimeSinceStartup;
                    break;
            }
        }

        private void Start() {
            //获取屏幕中心
            _centerPos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

            KActionManager.AddAction(KGameManager.GameActionID, GameStatusChangeHandler, Physics2DManager.GameStatusChangeHandler);
            WDragRecognizer<WDragData>.Register(DragHandler, 1, false);

            // The input body is a child object with no gravity, so it only turns from torque.
            _Rig2d = KTransform.InstantiateCom<Rigidbody2D>("input", transform, true, false);
            _Rig2d.gravityScale = 0;
            _Rig2d.angularDrag = angleDrag;
            _distancePX = stayDistance * Screen.dpi;
        }

        private void FixedUpdate() {
            if (Application.isEditor) {
                // dpi is read again every step in the editor, where the game view can change size
                // or dpi.
                _distancePX = stayDistance * Screen.dpi;
            }
            //跟随输入刚体旋转，并限制差值
            if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game && !KUtils.IsNull(Physics2DLevel.CurrLevel.baseR2D)) {
                // How far the input body leads the level, in degrees.
                _inputDiff = _Rig2d.rotation - Physics2DLevel.CurrLevel.baseR2D.rotation;
                // Scaled from 0 to 1 over the first second after input or Game starts, so the
                // level does not jump to catch up.
                _inputDiff *= Mathf.Clamp01(Time.realtimeSinceStartup - _inputTS);
                // The lead is limited to ±rotateLimit per physics step, and the input body is
                // pulled back so it cannot drift away from the level.
                if (_inputDiff < -rotateLimit) {
                    _inputDiff = -rotateLimit;
                    _Rig2d.rotation = Physics2DLevel.CurrLevel.baseR2D.rotation + _inputDiff;
                }
                else if (_inputDiff > rotateLimit) {
                    _inputDiff = rotateLimit;
                    _Rig2d.rotation = Physics2DLevel.CurrLevel.baseR2D.rotation + _inputDiff;
                }
                Physics2DLevel.CurrLevel.baseR2D.MoveRotation(Physics2DLevel.CurrLevel.baseR2D.rotation + _inputDiff);
            }
        }
    }
}
