using System;
using UnityEngine;
using Weltavex;
using Physics2DManagerAlias = Physics2DManager;

public class Physics2DCameraRangeTrigger: Physics2DTrigger
{
    public static Action TriggerExitPlayerAction;

    /// <summary>
    /// Exits only count during Game status and only for objects on layer 8.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game)
        {
            if (other.gameObject.layer == 8)
            {
                if (TriggerExitPlayerAction != null)
                {
                    TriggerExitPlayerAction();
                }
                // The status is checked again after outCameraDelay because it may have left Game
                // in the meantime. Only then does leaving count as a win.
                WTimerManager.AddTimer(Physics2DManagerAlias.Settings.outCameraDelay, () =>
                {
                    if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game)
                    {
                        KGameManager.ChangeStatus(KGameManager.GameStatusEnum.GameWin);
                    }
                }, this);
            }
        }
    }
}
