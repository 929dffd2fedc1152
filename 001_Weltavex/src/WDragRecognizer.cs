using System;
using System.Collections.Generic;
using UnityEngine;

namespace Weltavex
{
    /// <summary>
    /// What a drag handler gets each frame: the pointer positions by index while it is down, and
    /// inputEnd, with no position, on the frame it comes up.
    /// </summary>
    public class WDragData
    {
        public class InputData
        {
            public Vector2 pos;
        }

        public Dictionary<int, InputData> inputDataDic = new Dictionary<int, InputData>();
        public bool inputEnd;
    }

    /// <summary>
    /// Calls the registered handlers every frame while a pointer is down (touch 0, or the mouse
    /// when there is no touch), and once more with inputEnd when it comes up. It runs from a
    /// component it puts on KMonoManager.MAndC.
    /// </summary>
    public class WDragRecognizer<T> : MonoBehaviour where T : WDragData, new()
    {
        static WDragRecognizer<T> _Inc;
        static List<Action<T>> _HandlerList = new List<Action<T>>();
        static Action<T> _ExclusiveHandler;
        static int _PointerCount = 1;

        bool _dragging;
        Vector2 _lastPos;

        /// <summary>
        /// pointerCount is how many pointers a drag reports (only pointer 0 is read here). An
        /// exclusive handler alone gets the drags while it is registered.
        /// </summary>
        public static void Register(Action<T> handler, int pointerCount, bool exclusive)
        {
            if (_Inc == null)
            {
                _Inc = KMonoManager.MAndC.AddComponent<WDragRecognizer<T>>();
            }
            _PointerCount = pointerCount;
            _HandlerList.Add(handler);
            if (exclusive)
            {
                _ExclusiveHandler = handler;
            }
        }

        void Send(bool inputEnd)
        {
            T data = new T();
            data.inputEnd = inputEnd;
            // The pointer is up on the end call, so it carries no position.
            if (!inputEnd && _PointerCount > 0)
            {
                data.inputDataDic.Add(0, new WDragData.InputData { pos = _lastPos });
            }
            List<Action<T>> handlers = _ExclusiveHandler != null ? new List<Action<T>> { _ExclusiveHandler } : new List<Action<T>>(_HandlerList);
            for (int i = 0; i < handlers.Count; i++)
            {
                handlers[i](data);
            }
        }

        void Update()
        {
            bool down;
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                down = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
                if (down)
                {
                    _lastPos = touch.position;
                }
            }
            else
            {
                down = Input.GetMouseButton(0);
                if (down)
                {
                    _lastPos = Input.mousePosition;
                }
            }

            if (down)
            {
                _dragging = true;
                Send(false);
            }
            else if (_dragging)
            {
                _dragging = false;
                Send(true);
            }
        }
    }
}
