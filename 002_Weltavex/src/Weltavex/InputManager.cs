/*
 * Turns pointer drags into rotation of the current level's base Rigidbody2D. Update works only
 * during Game. It reads the horizontal drag delta from the mouse in the editor, or from the first
 * moving touch on devices, and turns it into degrees. It then limits how fast that value may grow
 * and applies it with MoveRotation relative to the current rotation, also nudging scrollContent
 * and playing a gear sound. CalThreshold, run from Start, converts thresholdInch into screen and
 * UI pixels and sizes the area. CalDir turns a pointer position into an angle change around that
 * area's centre, so it needs CalThreshold's ratios first.
 */
namespace Weltavex {
    using DG.Tweening;
    using Sirenix.OdinInspector;
    using UnityEngine;

    public class InputManager : MonoBehaviour {

        /// <summary>
        /// 单例
        /// </summary>
        public static InputManager Instance;

        /// <summary>
        /// 滑动滚动列表
        /// </summary>
        public RectTransform scrollContent;

        /// <summary>
        /// 输入区域
        /// </summary>
        public RectTransform area;

        /// <summary>
        /// 上次播放齿轮声音时的角度
        /// </summary>
        private float _gearIndex;

        /// <summary>
        /// 输入不为0的阈值（像素）
        /// </summary>
        [ShowInInspector]
        private float _thresholdPX;

        /// <summary>
        /// 第一次点击点
        /// </summary>
        private Vector2 _pos;

        /// <summary>
        /// 中心点
        /// </summary>
        private Vector2 _center;

        /// <summary>
        /// 本次转角度
        /// </summary>
        private float _angle;

        /// <summary>
        /// 最终改变角度
        /// </summary>
        private float _change;

        /// <summary>
        /// 屏幕像素-》UI像素比例
        /// </summary>
        private float _screenToUIW;

        /// <summary>
        /// 屏幕像素-》UI像素比例
        /// </summary>
        private float _screenToUIH;

        /// <summary>
        /// UI像素-》屏幕像素比例
        /// </summary>
        private float _UIToScreenW;

        /// <summary>
        /// UI像素-》屏幕像素比例
        /// </summary>
        private float _UIToScreenH;

        /// <summary>
        /// UI像素中的阈值关
        /// </summary>
        [ShowInInspector]
        private float _thresholdUI;

        /// <summary>
        /// 距离当前阈值距离：0~1
        /// </summary>
        private float _distance;

        /// <summary>
        /// 一帧上次坐标
        /// </summary>
        private Vector3 _mouseLastPos;

        /// <summary>
        /// 转动tween
        /// </summary>
        private float _moveDeltaTween;
        /// <summary>
        /// 边缘值（英寸）：表示UI中可点击的区域
        /// </summary>
        public float thresholdInch = 0.5f;
        /// <summary>
        /// 输入限制：限制齿轮最大旋转角度
        /// </summary>
        public float changeLimit = 60;
        /// <summary>
        /// 齿轮转动间隔：要求差值大于该值时才播放齿轮声音
        /// </summary>
        public float gearRotInterval = 10;
        /// <summary>
        /// 上次角度：即每次设置的相对值
        /// </summary>
        private float _lastAngle = -999;

        /// <summary>
        /// 计算角度
        /// </summary>
        private void CalDir() {
            // The area's anchored position is shifted by HalfCanvasSize and scaled by the
            // UI-to-screen ratios so it can be compared with _pos in screen pixels; those ratios
            // stay zero until CalThreshold runs.
            _center = new Vector2((area.anchoredPosition.x + UIManager.HalfCanvasSize.x) * _UIToScreenW, (area.anchoredPosition.y + UIManager.HalfCanvasSize.y) * _UIToScreenH);

            _angle = Vector2.SignedAngle(Vector2.up, _pos - _center);
            // -999 marks that there is no previous angle, so the first call produces a change of
            // zero.
            if (_lastAngle == -999) {
                _lastAngle = _angle;
            }
            // The difference is wrapped into -180..180 so crossing the downward direction is not
            // read as a near-full turn: last 170 and now -170 gives -340, then 20.
            _change = _angle - _lastAngle;
            if (_change > 180) {
                _change -= 360;
            }
            if (_change < -180) {
                _change += 360;
            }
            _change = Mathf.Clamp(_change, -changeLimit, changeLimit);
            // The change is scaled by distance from the centre over _thresholdPX, capped at 1, so
            // a pointer 0.25 inch from the centre with a 0.5 inch threshold turns at half the
            // clamped rate.
            _distance = Vector2.Distance(_pos, _center) / _thresholdPX;
            _distance = Mathf.Clamp01(_distance);
            _change *= _distance;

            Physics2DLevel.CurrLevel.baseR2D.MoveRotation(Physics2DLevel.CurrLevel.baseR2D.rotation + _change);
            _lastAngle = _angle;
        }

        /// <summary>
        /// 计算边缘阈值
        /// </summary>
        private void CalThreshold() {
            // Example: 0.5 inch at 320 dpi gives 160 px; with a 1920-high canvas on a 960-pixel
            // screen the height ratio is 2, so _thresholdUI is 320 and the area is 640 square.
            _thresholdPX = thresholdInch * Screen.dpi;
            _screenToUIW = UIManager.CanvasSize.x / Screen.width;
            _screenToUIH = UIManager.CanvasSize.y / Screen.height;

            _UIToScreenW = 1 / _screenToUIW;
            _UIToScreenH = 1 / _screenToUIH;

            // Only the height ratio converts the threshold, so the area stays square even when the
            // width and height ratios differ.
            _thresholdUI = _thresholdPX * _screenToUIH;

            area.sizeDelta = Vector2.one * _thresholdUI * 2;
        }

        /// <summary>
        /// 游戏状态变化
        /// </summary>
        private void GameStatusChangeHandler() {
            // Every listed status hides the input area, Game included; other statuses leave it
            // as it is.
            switch (KGameManager.CurrStatus) {
                case KGameManager.GameStatusEnum.Transition:
                case KGameManager.GameStatusEnum.GameLose:
                case KGameManager.GameStatusEnum.GameWin:
                    area.gameObject.SetActive(false);
                    break;
                case KGameManager.GameStatusEnum.Game:
                    area.gameObject.SetActive(false);
                    break;
            }
        }

        private void Init() {
            CalThreshold();
            KActionManager.AddAction(KGameManager.GameActionID, GameStatusChangeHandler, Physics2DManager.GameStatusChangeHandler);
        }

        private void Awake() {
            Instance = this;
        }

        void Start() {
            Init();
        }

        /// <summary>
        /// 处理输入
        /// </summary>
        void Update() {
            if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game) {
                Vector2 deltaPos = Vector2.zero;
                Vector2 pos = Vector2.zero;

                //鼠标单击&滑动
                if (Application.isEditor) {
                    if (Input.GetMouseButtonDown(0)) {
                        _mouseLastPos = Input.mousePosition;
                    }
                    if (Input.GetMouseButton(0)) {
                        // A cursor position of (0, -1000, 0) counts as unset and is replaced with
                        // the current position so the delta does not jump.
                        if (_mouseLastPos == Vector3.down * 1000) {
                            _mouseLastPos = Input.mousePosition;
                        }
                        deltaPos = Input.mousePosition - _mouseLastPos;
                        pos = Input.mousePosition;
                        _mouseLastPos = Input.mousePosition;

                    }
                }
                //触摸
                else if (Input.touchCount > 0) {
                    // Only a Moved phase supplies a delta; other phases leave it zero, which makes
                    // value zero and stops rotation for that frame.
                    if (Input.GetTouch(0).phase == TouchPhase.Moved) {
                        deltaPos = Input.GetTouch(0).deltaPosition;
                        pos = Input.GetTouch(0).position;
                    }
                }

                // Only horizontal movement counts, at 0.2 degrees per pixel, capped at 30 either
                // way: a 200-pixel swipe gives 40, then 30.
                float change = deltaPos.x;
                change *= 0.2f;
                change = Mathf.Max(Mathf.Min(change, 30), -30);
                // If the magnitude grows by more than 2, _moveDeltaTween steps by 2 toward the new
                // sign instead of jumping, so a steady 30 from rest yields 2, 4, 6 over frames;
                // smaller increases snap straight to the new value.
                float tweenDelta = Mathf.Abs(change) - Mathf.Abs(_moveDeltaTween);
                if (tweenDelta <= 2) {
                    _moveDeltaTween = change;
                }
                else {
                    if (change > 0) {
                        _moveDeltaTween += 2;
                    }
                    else {
                        _moveDeltaTween -= 2;
                    }
                }

                float value = 0;
                // When the new magnitude is smaller than the ramped one, the raw change is used at
                // once, so slowing down or stopping has no ramp.
                if (tweenDelta < 0) {
                    value = change;
                }
                else {
                    value = _moveDeltaTween;
                }

                Physics2DLevel.CurrLevel.baseR2D.MoveRotation(Physics2DLevel.CurrLevel.baseR2D.rotation + value);

                if (scrollContent) {
                    scrollContent.position += new Vector3(value * 0.01f, 0, 0);
                }
                // _gearIndex starts at 0 and updates only when the sound plays, so the sound fires
                // each time rotation moves more than gearRotInterval from the last sounding angle.
                if (Mathf.Abs(Physics2DLevel.CurrLevel.baseR2D.rotation - _gearIndex) > gearRotInterval) {
                    SoundManager.PlayGear();
                    _gearIndex = Physics2DLevel.CurrLevel.baseR2D.rotation;
                }
            }
        }
    }
}
