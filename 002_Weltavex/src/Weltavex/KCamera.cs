namespace Weltavex {
    using DG.Tweening;
    using UnityEngine;


    public class KCamera : MonoBehaviour {
        /// <summary>
        /// Set in Awake; the static FocusOn and Pos use it and fail if no camera has woken.
        /// </summary>
        private static KCamera _Inc;
        /// <summary>
        /// X差值系数
        /// </summary>
        public float xFactor = 0.3f;
        /// <summary>
        /// Y差值系数
        /// </summary>
        public float yFactor = 0.1f;
        /// <summary>
        /// ResRatio=1的情况下，跟随角色站在中间偏下
        /// </summary>
        public Vector3 uiPos = new Vector3(0, -3.8f, -22);
        /// <summary>
        /// ResRatio*s*r
        /// </summary>
        public float zFactor = 4f;
        /// <summary>
        /// 对焦时的Z坐标
        /// </summary>
        public float focusZ = -10;
        /// <summary>
        /// 对焦时长
        /// </summary>
        public float focusDuration = 1;
        /// <summary>
        /// 坐标
        /// </summary>
        public static Vector3 Pos { get { return _Inc.transform.position; } }
        /// <summary>
        /// 跟随目标
        /// </summary>
        public Transform target;
        /// <summary>
        /// 当前x
        /// </summary>
        private float _x;
        /// <summary>
        /// 当前y
        /// </summary>
        private float _y;
        /// <summary>
        /// 跟随标志
        /// </summary>
        private bool _followFlag;

        /// <summary>
        /// 对焦目标
        /// </summary>
        /// <param name="trans"></param>
        public static void FocusOn(Transform trans) {
            _Inc.FocusOnInner(trans);
        }

        /// <summary>
        /// 切换关卡回调
        /// </summary>
        private void ChangeLevelHandler() {
            // Frames the new level slightly below its centre and pulls back in proportion to its
            // radius and ResRatio. Example: radius 5, zFactor 4 and ratio 1 place the camera at z
            // offset -20.
            transform.DOMove(Physics2DLevel.CurrLevel.transform.position + new Vector3(0, -Physics2DLevel.CurrLevel.radius * .25f, -Physics2DLevel.CurrLevel.radius * zFactor * UIManager.ResRatio), 0.5f);
        }

        /// <summary>
        /// 聚焦目标
        /// </summary>
        /// <param name="trans"></param>
        private void FocusOnInner(Transform trans) {
            // Smoothing starts from the camera's current x and y, so the focus does not jump.
            _x = transform.position.x;
            _y = transform.position.y;
            target = trans;           
            // Only z is tweened; x and y follow the target in FixedUpdate.
            transform.DOMoveZ(_Inc.focusZ, _Inc.focusDuration);
        }

        /// <summary>
        /// 游戏状态变化回调
        /// </summary>
        private void GameStatusChangeHandler() {
            switch (KGameManager.CurrStatus) {
                case KGameManager.GameStatusEnum.Game:
                    _followFlag = true;
                    break;
                case KGameManager.GameStatusEnum.MainUI:
                    _followFlag = false;
                    // MainUI snaps the camera to the fixed menu position and stops following.
                    transform.position = uiPos;
                    break;
            }
        }

        /// <summary>
        /// Stops following when the player leaves the camera range trigger.
        /// </summary>
        private void TriggerExitPlayerHandler() {
            _followFlag = false;
        }

        void Awake() {
            _Inc = this;
        }

        void Start() {
            KActionManager.AddAction(KGameManager.GameActionID, GameStatusChangeHandler, Physics2DManager.GameStatusChangeHandler);
            Physics2DCameraRangeTrigger.TriggerExitPlayerAction += TriggerExitPlayerHandler;
            Physics2DManager.ChangeLevelAction += ChangeLevelHandler;
        }

        void FixedUpdate() {
            // Follows while in Game with following enabled, and always in GameLose, whatever the
            // flag.
            if (target != null && ((_followFlag && KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game) || KGameManager.CurrStatus == KGameManager.GameStatusEnum.GameLose)) {
                // Exponential smoothing per physics step: each step covers 30% of the gap in x and
                // 10% in y, so the vertical follow is softer.
                _x = Mathf.Lerp(_x, target.position.x, xFactor);
                _y = Mathf.Lerp(_y, target.position.y, yFactor);
                transform.position = new Vector3(_x, _y, transform.position.z);
            }
        }
    }
}
