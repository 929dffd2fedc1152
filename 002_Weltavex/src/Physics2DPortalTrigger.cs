/*
 * Teleports any object that enters the portal's trigger during play to the paired exit, flashing
 * both ends and keeping the object's speed.
 */
using Weltavex;
using UnityEngine;

public class Physics2DPortalTrigger : Physics2DTrigger
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (CanCheck(other.gameObject, false))
        {
            p2DObject.PlayEffect(new Color(0.17f, 0.77f, 0.83f), 1);
            var leftObj = other.GetComponentInParent<Physics2DObject>();
            if (!KUtils.IsNull(leftObj))
            {
                var exitID = (p2DObject as Physics2DPortal).exitID;
                var exitObj = p2DObject.level.p2DObjDic[exitID];
                exitObj.PlayEffect(new Color(1, 0.5f, 0.2f), 1);
                leftObj.transform.position = exitObj.transform.position;
                // The speed is kept but the direction becomes the exit's up: moving at speed 5
                // into a portal whose exit has up (0,1) gives a velocity of (0,5).
                leftObj.SetVelocity(exitObj.transform.up * leftObj.rig2D.velocity.magnitude);
                SoundManager.PlayPortalTeleport();
            }
        }
    }
}
