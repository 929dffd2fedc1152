/*
 * Turns a UI element into a hold button. Pointer-down records the press time. Update then raises
 * onPress on every frame while the press has lasted more than PressDelay. Releasing or leaving the
 * element after that threshold raises onPressEnd once, and a short tap raises neither event.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Weltavex {
	public class KUGUIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {
		public const float PressDelay = 0.5f;

		[SerializeField]
		public class ButtonPressedEvent : UnityEvent {}
		[SerializeField]
		public class ButtonPressEndEvent : UnityEvent {}
		
		/// <summary>
		/// True from pointer-down until the first release or exit; clearing it stops a second end
		/// event when exit and up both arrive.
		/// </summary>
		bool _pressing;
		float _pressTS;
        ButtonPressedEvent _onPress = new ButtonPressedEvent();
		ButtonPressEndEvent _onPressEnd = new ButtonPressEndEvent();
        
        protected KUGUIButton () { }

        public ButtonPressedEvent onPress {
            get 
            {
                return _onPress;
            }
            set
            {
                _onPress = value;
            }
        }
		
		public ButtonPressEndEvent onPressEnd {
            get 
            {
                return _onPressEnd;
            }
            set
            {
                _onPressEnd = value;
            }
        }

		public void OnPointerDown (PointerEventData eventData) {
			_pressing = true;
			_pressTS = Time.time;
		}

		public void OnPointerExit (PointerEventData eventData) {
			if(_pressing) {
				var dt = Time.time - _pressTS;
				// Example: down at 1.0 s and up at 1.3 s gives 0.3 s, so nothing fires; up at 2.0
				// s gives 1.0 s, so onPressEnd fires.
				if(dt > PressDelay) {
					_onPressEnd.Invoke();
				} 
			} 
			_pressing = false;
		}

		public void OnPointerUp (PointerEventData eventData) {
			if(_pressing) {
				var dt = Time.time - _pressTS;
				if(dt > PressDelay) {
					_onPressEnd.Invoke();
				} 
			} 
			_pressing = false;
		}

		void Update () {
			if(_pressing) {
				var dt = Time.time - _pressTS;
				if(dt > PressDelay) {
					// Fires on every frame while held, not once, so listeners act as a repeat.
					_onPress.Invoke();
				} 
			} 
		}
	}
}
