/*
 * Fires PlayerOutAction when an object accepted by Physics2DTrigger.CanCheckStatic collides with
 * the level body; with the manager's undead flag set, it only logs.
 */
using UnityEngine;
using System;

public class Physics2DLevelAreaTrigger : MonoBehaviour {
    public static Action PlayerOutAction;

    void OnCollisionEnter2D(Collision2D other) {
        if (Physics2DTrigger.CanCheckStatic(other.gameObject)) {
            if (Physics2DManager.Instance.undead) {
                Debug.Log("Player Out Level");
            } else {
                PlayerOutAction?.Invoke();
            }
        }
    }
}
