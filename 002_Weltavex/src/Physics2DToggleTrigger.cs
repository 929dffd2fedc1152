/*
 * A switch trigger. When the player touches it, it raises TriggerPlayerAction with its level, its
 * id and the object's visableFlag, flicks its lever and plays a sound. Its light colour comes from
 * the on or off colour list, chosen by toggleColorIndex.
 */
using System;
using Weltavex;
using UnityEngine;

public class Physics2DToggleTrigger : Physics2DTrigger
{
    public static Action<Physics2DLevel, int, bool> TriggerPlayerAction;

    public Color color;

    /// <summary>
    /// Set on an accepted entry and cleared on exit, so staying inside the trigger cannot fire it
    /// again.
    /// </summary>
    private bool _flag;

    private Transform _anchor;

    private SpriteRenderer _light;

    public override float triggerCD
    {
        get { return 1; }
    }

    public override void Init(int objID, Physics2DObject obj)
    {
        base.Init(objID, obj);

        _anchor = obj.meshGO.transform.Find("Anchor");
        // The lever parts are optional; without an Anchor child, no colour is set and no flick
        // happens.
        if (!KUtils.IsNull(_anchor))
        {
            _light = _anchor.Find("Stick/Light").GetComponent<SpriteRenderer>();
            if (obj.visableFlag)
            {
                color = Physics2DManager.Settings.toggleOnColorList[obj.toggleColorIndex];
            }
            else
            {
                color = Physics2DManager.Settings.toggleOffColorList[obj.toggleColorIndex];
            }

            _light.color = color;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (CanCheck(other.gameObject) && !_flag)
        {
            _flag = true;
            Trigger();
            p2DObject.PlayEffect(Color.white, 0.5f);
            if (TriggerPlayerAction != null)
            {
                TriggerPlayerAction(p2DObject.level, id, p2DObject.visableFlag);
            }

            if (!KUtils.IsNull(_anchor))
            {
                // Mirrors the lever angle for 0.1 s, for example from 30 to -30 and back.
                _anchor.localEulerAngles = -_anchor.localEulerAngles;
                WTimerManager.AddTimer(0.1f, () =>
                {
                    _anchor.localEulerAngles = -_anchor.localEulerAngles;
                }, this);
            }
            SoundManager.PlayToggleTrigger();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Exit skips the cooldown, so the cooldown cannot keep the flag set.
        if (CanCheckWithoutTS(other.gameObject) && _flag)
        {
            _flag = false;
        }
    }
}
