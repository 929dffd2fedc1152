// Stand-in-only calls for the UI part (not Unity API): clicking buttons, sending pointer events and
// reading the state an Animator was last told to play.
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class UnityHost
    {
        // Invokes onClick when the button could be clicked: active, enabled, interactable, and no
        // enabled CanvasGroup on it or above it turns off interactable or blocksRaycasts.
        public static bool Click(Button b)
        {
            if (!b.gameObject.activeInHierarchy || !b.enabled || !b.interactable)
            {
                return false;
            }
            for (Transform t = b.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && (!group.interactable || !group.blocksRaycasts))
                    {
                        return false;
                    }
                }
            }
            Send(() => b.onClick.Invoke());
            return true;
        }

        public static void PointerDown(GameObject go)
        {
            foreach (IPointerDownHandler handler in Handlers<IPointerDownHandler>(go))
            {
                Send(() => handler.OnPointerDown(new PointerEventData()));
            }
        }

        public static void PointerUp(GameObject go)
        {
            foreach (IPointerUpHandler handler in Handlers<IPointerUpHandler>(go))
            {
                Send(() => handler.OnPointerUp(new PointerEventData()));
            }
        }

        public static void PointerExit(GameObject go)
        {
            foreach (IPointerExitHandler handler in Handlers<IPointerExitHandler>(go))
            {
                Send(() => handler.OnPointerExit(new PointerEventData()));
            }
        }

        // Like Unity's event system, only enabled components on active objects receive events.
        private static T[] Handlers<T>(GameObject go)
        {
            return Array.FindAll(go.GetComponents<T>(), h =>
            {
                Behaviour behaviour = h as Behaviour;
                return behaviour == null || (behaviour.enabled && behaviour.gameObject.activeInHierarchy);
            });
        }

        // Like Unity's event system, an exception in a handler is logged, not thrown to the sender.
        private static void Send(Action send)
        {
            try
            {
                send();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
