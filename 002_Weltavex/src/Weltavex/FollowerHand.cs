/*
 * Drives a Spine hand that plays idle after Init. When an object that passes
 * Physics2DTrigger.CanCheckStatic touches it, through either a trigger or a collision, the hand
 * plays cut and then idle. It also raises the enemy trigger's player action unless undead mode is
 * on.
 */
using Spine;
using UnityEngine;

namespace Weltavex
{
    public class FollowerHand : MonoBehaviour
    {
        private AnimationState _animState;

        /// <summary>
        /// Init must run before any contact, because CheckEnter plays animations on the state
        /// stored here.
        /// </summary>
        public void Init(AnimationState state)
        {
            _animState = state;
            Physics2DObject.PlayAnimStatic(_animState,"idle",true);
        }

        private void CheckEnter(GameObject other)
        {
            if (Physics2DTrigger.CanCheckStatic(other))
            {
                Physics2DObject.PlayAnimStatic(_animState, "cut");
                Physics2DObject.PlayAnimStatic(_animState, "idle", true, true);
                // With undead set, the contact is only logged and TriggerPlayerAction is not
                // raised.
                if (Physics2DManager.Instance.undead)
                {
                    Debug.Log("Player Touch Enemy");
                }
                else if (Physics2DEnemyTrigger.TriggerPlayerAction != null)
                {
                    Physics2DEnemyTrigger.TriggerPlayerAction();
                }
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            CheckEnter(other.gameObject);
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            CheckEnter(other.gameObject);
        }
    }
}
