/*
 * Turns this object toward whichever entry of targetList is nearest in the XY plane and, once that
 * target is closer than excitingDistance, enlarges its first child, draws it in from radius toward
 * the centre, and jitters that child's own first child at random. The nearest-target scan runs
 * only every DistanceUpdateFrame frames, so _dis and _target keep their values between scans.
 * Nothing happens unless the game status is Game and targetList has entries.
 */
using System.Collections.Generic;
using UnityEngine;

using Weltavex;


public class Eyeball : MonoBehaviour
{                   
    public static int DistanceUpdateFrame = 10;
    public static float ShakeStrength = 0.1f;

    public List<Transform> targetList = new List<Transform>();
    public float radius;
    public float excitingDistance = 5;
    public float maxScale = 5;

    /// <summary>
    /// Starts at float.MaxValue, so the near branch stays off until the first scan has run.
    /// </summary>
    float _dis = float.MaxValue;
    float _tempDis;
    float _factor;
    Transform _target;
    bool _shakeFlag = false;

    void Update ()
    {
        if(KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game && targetList.Count > 0)
        {
            if (Time.frameCount % DistanceUpdateFrame == 0)
            {
                _dis = float.MaxValue;
                for (int i = 0; i < targetList.Count; i++)
                {
                    // Vector2.Distance drops z, so depth does not affect which target wins.
                    _tempDis = Vector2.Distance(transform.position,targetList[i].position);
                    if (_tempDis < _dis)
                    {
                        _dis = _tempDis;
                        _target = targetList[i];
                    }
                }
            }

            transform.LookAt(_target);

            if (_dis < excitingDistance)
            {
                // With excitingDistance 5 and _dis 2 the first argument is 3, out of the 0..5
                // range; the result drives scale, pull-in and shake together.
                _factor = KUtils.CalValueByLimit(excitingDistance - _dis, 0, excitingDistance, 0, 1, true);
                transform.GetChild(0).localScale = Vector3.one * KUtils.CalValueByLimit(_factor, 0, 1, 1, maxScale, true);
                transform.GetChild(0).localPosition = Vector3.forward * radius * (1 - _factor);
                transform.GetChild(0).GetChild(0).localPosition = KUtils.RandomPointOnCircle() * radius * _factor * ShakeStrength;
            }
            else
            {
                transform.GetChild(0).localScale = Vector3.one;
                transform.GetChild(0).localPosition = Vector3.forward * radius;
                transform.GetChild(0).GetChild(0).localPosition = Vector2.zero;
            }
        }          
	}
}
