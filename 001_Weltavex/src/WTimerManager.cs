using System;
using System.Collections.Generic;
using UnityEngine;

namespace Weltavex
{
    /// <summary>
    /// Delayed and repeating callbacks on scaled game time, fired from the component this class
    /// puts on KMonoManager.MAndC the first time a timer is added.
    /// </summary>
    public class WTimerManager : MonoBehaviour
    {
        static WTimerManager _Inc;
        static List<Timer> _TimerList = new List<Timer>();

        public class Timer
        {
            public float delay;
            public Action action;
            public UnityEngine.Object owner;
            public bool editorTimer;
            /// <summary>
            /// Fires left; -1 repeats until removed.
            /// </summary>
            public int loops;
            public float fireTS;
            public bool finished;
        }

        /// <summary>
        /// editorTimer marks a timer added outside play mode, where game time stands still, so it
        /// counts real time instead. A timer whose owner is destroyed never fires.
        /// </summary>
        public static Timer AddTimer(float delay, Action action, UnityEngine.Object owner, bool editorTimer = false, int loops = 1)
        {
            if (_Inc == null)
            {
                _Inc = KMonoManager.MAndC.AddComponent<WTimerManager>();
            }
            Timer timer = new Timer();
            timer.delay = delay;
            timer.action = action;
            timer.owner = owner;
            timer.editorTimer = editorTimer;
            timer.loops = loops;
            // float.MaxValue added to the clock stays float.MaxValue, which is never passed.
            timer.fireTS = Now(timer) + delay;
            _TimerList.Add(timer);
            return timer;
        }

        /// <summary>
        /// A null or finished timer is fine; the reference is cleared either way.
        /// </summary>
        public static void RemoveTimer(ref Timer timer)
        {
            if (timer != null)
            {
                timer.finished = true;
                _TimerList.Remove(timer);
            }
            timer = null;
        }

        static float Now(Timer timer)
        {
            return timer.editorTimer ? Time.realtimeSinceStartup : Time.time;
        }

        void Update()
        {
            // A copy, so timers added or removed by a callback take effect from the next frame.
            List<Timer> timers = new List<Timer>(_TimerList);
            for (int i = 0; i < timers.Count; i++)
            {
                Timer timer = timers[i];
                if (timer.finished)
                {
                    continue;
                }
                if (timer.owner == null)
                {
                    timer.finished = true;
                    _TimerList.Remove(timer);
                    continue;
                }
                if (Now(timer) >= timer.fireTS)
                {
                    if (timer.loops > 0)
                    {
                        timer.loops--;
                    }
                    if (timer.loops == 0)
                    {
                        timer.finished = true;
                        _TimerList.Remove(timer);
                    }
                    else
                    {
                        timer.fireTS += timer.delay;
                    }
                    try
                    {
                        timer.action();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }
    }
}
