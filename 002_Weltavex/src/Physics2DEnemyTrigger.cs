/*
 * Reports contact with an enemy. When the base class's CanCheck accepts the object entering by
 * trigger or by collision, it invokes TriggerDebugAction if the manager's undead flag is set, and
 * TriggerPlayerAction otherwise.
 */
using UnityEngine;
using System;

public class Physics2DEnemyTrigger : Physics2DTrigger {
    public static Action TriggerPlayerAction;
    public static Action TriggerDebugAction;
    public override void Init(int objID, Physics2DObject obj) {
        base.Init(objID, obj);
        // Starts the looping idle animation once base initialization has bound the object.
        obj.PlayAnim("idle", true, false, 1);

    }
    void OnTriggerEnter2D(Collider2D other) {
        CheckEnter(other.gameObject);
    }
    void OnCollisionEnter2D(Collision2D other) {
        CheckEnter(other.gameObject);
    }
    void CheckEnter(GameObject other) {
        if (CanCheck(other)) {
            if (Physics2DManager.Instance.undead) {
                Debug.Log("Player Touch Enemy");
                TriggerDebugAction?.Invoke();
            }else {
                TriggerPlayerAction?.Invoke();
            }
        }
    }
}
