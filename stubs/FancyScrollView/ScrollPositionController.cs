// Stand-in for FancyScrollView's ScrollPositionController (FancyScrollView): holds the scroll position (in items)
// and moves it linearly to a target over a duration, reporting it each Update (Time.deltaTime).
using System;
using UnityEngine;

namespace FancyScrollView
{
    public class ScrollPositionController : MonoBehaviour
    {
        private Action<float> _onUpdatePosition;
        private Action<int> _onItemSelected;
        private int _dataCount;
        private float _position;
        private bool _scrolling;
        private float _from;
        private int _to;
        private float _duration;
        private float _elapsed;
        private bool _selectAtEnd;

        public void OnUpdatePosition(Action<float> callback)
        {
            _onUpdatePosition = callback;
        }

        public void OnItemSelected(Action<int> callback)
        {
            _onItemSelected = callback;
        }

        public void SetDataCount(int dataCount)
        {
            _dataCount = dataCount;
        }

        // Does not report a selection when it arrives.
        public void ScrollTo(int index, float duration)
        {
            StartScroll(index, duration, false);
        }

        // Stand-in only: the host's user swipe that settles on an item. The index is clamped to the data;
        // the view scrolls there over 0.3 s and then the OnItemSelected callback gets the index.
        public void HostSwipeTo(int index)
        {
            if (_dataCount <= 0)
            {
                return;
            }
            StartScroll(Mathf.Clamp(index, 0, _dataCount - 1), 0.3f, true);
        }

        private void StartScroll(int index, float duration, bool selectAtEnd)
        {
            _from = _position;
            _to = index;
            _duration = duration;
            _elapsed = 0f;
            _selectAtEnd = selectAtEnd;
            _scrolling = true;
            if (duration <= 0f)
            {
                Advance(0f);
            }
        }

        private void Update()
        {
            if (_scrolling)
            {
                Advance(Time.deltaTime);
            }
        }

        private void Advance(float delta)
        {
            _elapsed += delta;
            float t = _duration <= 0f ? 1f : Mathf.Clamp01(_elapsed / _duration);
            _position = _from + (_to - _from) * t;
            if (t >= 1f)
            {
                _scrolling = false;
            }
            if (_onUpdatePosition != null)
            {
                _onUpdatePosition(_position);
            }
            if (!_scrolling && _selectAtEnd && _onItemSelected != null)
            {
                _onItemSelected(_to);
            }
        }
    }
}
