/*
 * Base for trigger behaviours. It holds the owning object and id, and gates reactions on three
 * things: the game status, a per-trigger cooldown and, optionally, the colliding object being on
 * layer 8, the layer the player's Init sets.
 */
using Weltavex;
using UnityEngine;

public class Physics2DTrigger : MonoBehaviour
{
    public int id;

    public Physics2DObject p2DObject;

    /// <summary>
    /// Time.time of the last Trigger call. It starts at 0, so with a nonzero cooldown, checks fail
    /// until Time.time passes triggerCD.
    /// </summary>
    private float _TS;

    public virtual float triggerCD
    {
        get { return Physics2DManager.Settings.triggerCD; }
    }

    public static bool CanCheckStatic(GameObject go, bool needPlayer = true)
    {
        if (needPlayer)
        {
            return KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game && go.layer == 8;
        }

        return KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game;
    }

    public virtual void Clean(Physics2DObject obj)
    {

    }

    public bool CanCheck(GameObject go, bool needPlayer = true)
    {
        if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game)
        {
            // A cooldown of 0 turns off the time check.
            if (triggerCD == 0 || Time.time - _TS > triggerCD)
            {
                if (!needPlayer || (needPlayer && go.layer == 8))
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    
    public bool CanCheckWithoutTS(GameObject go, bool needPlayer = true)
    {
        if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game)
        {
            if (!needPlayer || (needPlayer && go.layer == 8))
            {
                return true;
            }

            return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Subclasses call this on an accepted contact to restart the cooldown.
    /// </summary>
    public void Trigger()
    {
        _TS = Time.time;
    }

    public virtual void Init(int objID, Physics2DObject obj)
    {
        id = objID;
        p2DObject = obj;
    }
}
