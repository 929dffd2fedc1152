/*
 * Changes world gravity when an accepted collider enters. Init starts the looping animation that
 * matches the object's gravityType. On entry the trigger runs the base Trigger and a half-second
 * white effect, then broadcasts that gravityType through TriggerPlayerAction. Physics2DManager
 * subscribes to that action and sets Physics2D.gravity from it.
 */
using Weltavex;
using System;
using UnityEngine;

public class Physics2DGravityTrigger : Physics2DTrigger {
    public static Action<Physics2DObject.GravityTypeEnum> TriggerPlayerAction;
    public override void Init(int objID, Physics2DObject obj) {
        base.Init(objID, obj);
        // Any other gravityType leaves the animation unstarted.
        switch (obj.gravityType) {
            case Physics2DObject.GravityTypeEnum.AntiGravity:
                obj.PlayAnim("Anti", true, false, 0);
                break;
            case Physics2DObject.GravityTypeEnum.Normal:
                obj.PlayAnim("Normal", true, false, 0);
                break;
            case Physics2DObject.GravityTypeEnum.Zero:
                obj.PlayAnim("Zero", true, false, 0);
                break;
        }
    }
    void OnTriggerEnter2D(Collider2D other) {
        if (CanCheck(other.gameObject)) {
            Trigger();
            p2DObject.PlayEffect(Color.white, 0.5f);
            TriggerPlayerAction?.Invoke(p2DObject.gravityType);
        }
    }
    /// <summary>
    /// Resets the mesh's world up axis every frame, so the visual stays upright however the
    /// object's own transform is rotated.
    /// </summary>
    void Update() {
        p2DObject.meshGO.transform.up = Vector3.up;
    }
}
