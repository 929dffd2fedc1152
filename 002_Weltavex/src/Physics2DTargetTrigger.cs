/*
 * A gate the player enters. On contact it notifies listeners through TriggerPlayerAction, then
 * plays its close animation and shrinks away, unless the manager's cantEnterTarget flag is set, in
 * which case it only logs.
 */
using System;
using DG.Tweening;
using Weltavex;
using UnityEngine;

public class Physics2DTargetTrigger : Physics2DTrigger
{
    public static Action<Physics2DObject> TriggerPlayerAction;
    
    public override float triggerCD
    {
        // Three-second cooldown between accepted contacts.
        get { return 3; }
    }
    
    public override void Init(int objID, Physics2DObject obj)
    {
        base.Init(objID, obj);
        
        obj.PlayAnim("idle");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (CanCheck(other.gameObject))
        {
            Trigger();

            if (Physics2DManager.Instance.cantEnterTarget)
            {
                Debug.Log("Player Touch Target");
            }
            else
            {
                if (TriggerPlayerAction != null)
                {
                    TriggerPlayerAction(p2DObject);
                }

                // Timed against the player's entry: with playerEnterGateDuration 1, the gate
                // closes at 0.8 s and starts shrinking at 1.3 s.
                WTimerManager.AddTimer(Physics2DManager.Settings.playerEnterGateDuration - 0.2f, () =>
                {
                    p2DObject.PlayAnim("close", false, false);
                    WTimerManager.AddTimer(0.5f, () =>
                    {
                        p2DObject.meshGO.transform
                            .DOScale(0, Physics2DManager.Settings.gateDisappearDuration);
                        p2DObject.PlayParticle(Physics2DManager.Settings.gateDisappear, false, transform, false,
                            Physics2DManager.Settings.gateDisappearDuration - 0.1f);
                    }, this);
                }, this);
            }

            // The gate sound plays in both branches.
            SoundManager.PlayGateIn();
        }
    }
}
