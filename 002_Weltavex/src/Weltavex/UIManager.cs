/*
 * A scene-wide UI hub. Awake stores the instance, measures the canvas and the screen's aspect
 * against 16:9, and creates the widget stack. Start registers for game status changes and moves
 * the game to Loading 0.1 s later. Widgets report openings and closings through the two record
 * methods, so the top of the stack is the front widget, and the widget below it is resumed when
 * the top closes. Status changes open or close the index, character, game, win and lose screens.
 * The static accessors read _Instance, so they fail if used before Awake runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;
using System;

namespace Weltavex
{
    public class UIManager : MonoBehaviour
    {
        [ShowInInspector] private static float _resRatio;

        public static Vector2 CanvasSize;
        public static Vector2 HalfCanvasSize;

        private static UIManager _Instance;
        [ShowInInspector] private static Stack<KWidget> _widgetStack;

        /// <summary>
        /// Canva and Scaler call GetComponent on every access.
        /// </summary>
        public static Canvas Canva
        {
            get
            {
                return UIManager._Instance.GetComponent<Canvas>();
            }
        }
        public static CanvasScaler Scaler
        {
            get
            {
                return UIManager._Instance.GetComponent<CanvasScaler>();
            }
        }
        public static float HalfScreenW
        {
            get
            {
                return Screen.width * 0.5f;
            }
        }
        public static float HalfScreenH
        {
            get
            {
                return Screen.height * 0.5f;
            }
        }
        public static float ResRatio
        {
            get
            {
                return _resRatio;
            }
        }

        public static void WidgetCloseRecord()
        {
            // Pop removes the top entry whichever widget actually closed, so closings must come in
            // reverse order of openings. Pop also throws on an empty stack.
            _widgetStack.Pop();
            if(_widgetStack.Count > 0)
            {
                // The widget now on top gets Resume so it can update itself.
                _widgetStack.Peek().Resume();
            }
        }

        public static void WidgetOpenRecord(KWidget widget)
        {
            _widgetStack.Push(widget);
        }

        /// <summary>
        /// This runs on every game status change. GameWin and GameLose open their screens only after
        /// playerEnterGateDuration plus 1 s, or after endDuration.
        /// </summary>
        private void GameStatusChanged()
        {
            switch (KGameManager.CurrStatus)
            {
                case KGameManager.GameStatusEnum.Loading:
                    IndexWidget.Instance.Open(0);
                    break;
                case KGameManager.GameStatusEnum.MainUI:
                    // Duration 0 closes the game and index screens at once before the character
                    // screen opens.
                    GameWidget.Instance.Close(0);
                    IndexWidget.Instance.Close(0);
                    CharacterWidget.Instance.Open(0);
                    break;
                case KGameManager.GameStatusEnum.GameLoading:
                    // GameLoading changes no screen here.
                    break;
                case KGameManager.GameStatusEnum.Game:
                    GameWidget.Instance.Open();
                    break;
                case KGameManager.GameStatusEnum.GameWin:
                    // For example, a playerEnterGateDuration of 2 opens the win screen 3 s after
                    // the status change.
                    WTimerManager.AddTimer(Physics2DManager.Settings.playerEnterGateDuration +1, () =>
                    {
                        WinWidget.Instance.Open();
                    }, this);
                    break;
                case KGameManager.GameStatusEnum.GameLose:
                    WTimerManager.AddTimer(Physics2DManager.Settings.endDuration, () =>
                    {
                        LoseWidget.Instance.Open();
                    }, this);
                    break;
            }
        }

        private void Awake()
        {
            _Instance = this;
            CanvasSize = (Canva.transform as RectTransform).sizeDelta;
            HalfCanvasSize = CanvasSize * 0.5f;
            // Screen aspect relative to 16:9 portrait. For example, 1080x1920 gives
            // (1920/1080)/(16/9) = 1, and 1125x2436 gives about 2.165/1.778 ≈ 1.22 for a taller
            // screen.
            _resRatio = ((float)Screen.height / (float)Screen.width) / (16.0f / 9.0f);
            _widgetStack = new Stack<KWidget>();
        }

        private void Start()
        {
            KActionManager.AddAction(KGameManager.GameActionID, GameStatusChanged);
            // Loading is raised 0.1 s later instead of inside Start, so handlers that register in
            // other Start calls of the same frame are already in place.
            WTimerManager.AddTimer(0.1f, () =>
            {
                KGameManager.ChangeStatus(KGameManager.GameStatusEnum.Loading);
            }, this);
        }

        private void Update()
        {
            // In the editor the canvas size and ratio are recomputed every frame, so resizing the
            // Game view updates them; builds keep the values from Awake.
            if (Application.isEditor)
            {
                CanvasSize = (Canva.transform as RectTransform).sizeDelta;
                HalfCanvasSize = CanvasSize * 0.5f;
                _resRatio = ((float)Screen.height / (float)Screen.width) / (16.0f / 9.0f);
            }
        }
    }
}
