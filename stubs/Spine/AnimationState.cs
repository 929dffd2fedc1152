// Stand-in for Spine's AnimationState (Spine runtime): per-track current entry plus a queue, advanced by Update(dt).
// No poses are applied and there is no mixing: a queued entry replaces the current one when its start time is reached.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        private readonly SkeletonData _data;
        private readonly List<TrackEntry> _current = new List<TrackEntry>();
        private readonly List<List<TrackEntry>> _queues = new List<List<TrackEntry>>();

        public AnimationState(SkeletonData data)
        {
            _data = data;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            EnsureTrack(trackIndex);
            TrackEntry entry = new TrackEntry(FindAnimation(animationName), loop);
            _current[trackIndex] = entry;
            _queues[trackIndex].Clear();
            return entry;
        }

        // delay > 0: seconds after the previous entry starts; delay <= 0: added to the end of the previous entry
        // (the end of its current cycle when it loops).
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            EnsureTrack(trackIndex);
            TrackEntry entry = new TrackEntry(FindAnimation(animationName), loop);
            entry.Delay = delay;
            if (_current[trackIndex] == null)
            {
                _current[trackIndex] = entry;
                return entry;
            }
            List<TrackEntry> queue = _queues[trackIndex];
            queue.Add(entry);
            if (queue.Count == 1)
            {
                entry.StartAt = StartTime(_current[trackIndex], entry);
            }
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < _current.Count)
            {
                _current[trackIndex] = null;
                _queues[trackIndex].Clear();
            }
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < _current.Count ? _current[trackIndex] : null;
        }

        public void Update(float delta)
        {
            for (int t = 0; t < _current.Count; t++)
            {
                TrackEntry current = _current[t];
                if (current == null)
                {
                    continue;
                }
                current.TrackTime += delta;
                List<TrackEntry> queue = _queues[t];
                while (queue.Count > 0 && current.TrackTime >= queue[0].StartAt)
                {
                    float overflow = current.TrackTime - queue[0].StartAt;
                    current = queue[0];
                    queue.RemoveAt(0);
                    current.TrackTime += overflow;
                    _current[t] = current;
                    if (queue.Count > 0)
                    {
                        queue[0].StartAt = StartTime(current, queue[0]);
                    }
                }
            }
        }

        private static float StartTime(TrackEntry previous, TrackEntry next)
        {
            if (next.Delay > 0f)
            {
                return next.Delay;
            }
            float duration = previous.Animation.Duration;
            float end = duration;
            if (previous.Loop && duration > 0f)
            {
                end = ((float)Math.Floor(previous.TrackTime / duration) + 1f) * duration;
            }
            return Math.Max(0f, end + next.Delay);
        }

        private Animation FindAnimation(string animationName)
        {
            Animation animation = _data == null ? null : _data.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            return animation;
        }

        private void EnsureTrack(int trackIndex)
        {
            while (_current.Count <= trackIndex)
            {
                _current.Add(null);
                _queues.Add(new List<TrackEntry>());
            }
        }
    }
}
