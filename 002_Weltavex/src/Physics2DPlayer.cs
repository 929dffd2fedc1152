/*
 * Drives the player body: it registers itself in a static list, sets up child joints, colliders
 * and rigidbodies, and listens to the target, enemy and level-area trigger events until Clean or a
 * death unbinds it. Child Physics2DPlayerComponent parts report their collisions back here, which
 * feeds the impact sounds and the list of touching hinge joints. Update uses that list to start
 * random cramps: a motor on one touching joint, re-rolled by SetMotor on a timer until a duration
 * timer switches it off. Enemy contact or leaving the level area ends the game with blood effects
 * and detached parts. Reaching a target moves the player into it and then destroys the player.
 */
using System.Collections.Generic;
using DG.Tweening;
using Weltavex;
using UnityEngine;
using Random = UnityEngine.Random;

public class Physics2DPlayer : Physics2DObject
{
    /// <summary>
    /// Set to the latest initialised player's transform inside Init's callback, and shared by all
    /// players.
    /// </summary>
    public static Transform Trans;
    
    /// <summary>
    /// Time.time when the last cramp started; Update compares the time since then with _crampCD.
    /// </summary>
    private float _crampTS;

    /// <summary>
    /// Seconds to wait between cramps, re-rolled between crampCDL and crampCDH at Init and after
    /// each cramp.
    /// </summary>
    private float _crampCD;

    /// <summary>
    /// Handle for the repeating SetMotor timer; it is removed when a new cramp starts or when the
    /// current joint no longer uses its motor.
    /// </summary>
    private WTimerManager.Timer _crampChangeTimer;

    /// <summary>
    /// Joint of the latest cramp, and the only joint SetMotor drives.
    /// </summary>
    private HingeJoint2D _currJ2d;

    private Physics2DPlayerComponent[] _components;

    /// <summary>
    /// Hinge joints of the player's own parts that are touching something right now.
    /// Collision2D.otherCollider is the collider on the part that received the callback. Update
    /// picks cramp joints from this list.
    /// </summary>
    private List<HingeJoint2D> _collisionJ2dList = new List<HingeJoint2D>();

    private float _preVelocityLength;

    private float _breakTimer;

    /// <summary>
    /// Every player that ran Init and has not been unbound yet; Unbind removes its entry.
    /// </summary>
    private static List<Physics2DPlayer> _PlayerList = new List<Physics2DPlayer>();

    public static void DestroyAll()
    {
        // Walks backwards because Clean calls Unbind, which removes the current entry from
        // _PlayerList.
        for (var i = _PlayerList.Count - 1; i >= 0; i--)
        {
            _PlayerList[i].Clean();
        }
    }
    
    public void ChangeExpression(P2DExpressionData.ExpressionTypeEnum type)
    {
        switch (type)
        {
            case P2DExpressionData.ExpressionTypeEnum.Bad:
                break;
            case P2DExpressionData.ExpressionTypeEnum.Normal:
                break;
            case P2DExpressionData.ExpressionTypeEnum.Good:
                break;
        }
    }

    public void CheckCollision(Collision2D col)
    {
        float impulse = 0f;
        // Reads at most two contacts. Slots left unfilled keep a zero normalImpulse, so they never
        // win the maximum.
        ContactPoint2D[] contacts = new ContactPoint2D[2];
        col.GetContacts(contacts);
        for (int i = 0; i < contacts.Length; i++)
        {
            if (contacts[i].normalImpulse > impulse)
            {
                impulse = contacts[i].normalImpulse;
            }
        }

        // Only hits whose strongest contact impulse is above 3 give feedback. The light player
        // type flashes white and goes back to testC, taking 0.2 s each way; other types squeak.
        if (impulse > 3)
        {
            switch (Physics2DManager.Settings.playerType)
            {
                case P2DSettings.PlayerTypeEnum.Light:
                    var sr = GetComponentInChildren<SpriteRenderer>();
                    sr.DOColor(Color.white, 0.2f).SetEase(Ease.OutBounce).OnComplete(() =>
                    {
                        sr.DOColor(Physics2DManager.Instance.testC, 0.2f);
                    });
                    SoundManager.PlayLight();
                    break;
                default:
                    SoundManager.PlaySqueakSound();
                    break;
            }
        }
    }

    public void ChildCollisionEnter(Collision2D col)
    {
        var j2d = col.otherCollider.GetComponent<HingeJoint2D>();
        // Contains keeps each joint in the list only once, even when several contacts begin.
        if (j2d != null && !_collisionJ2dList.Contains(j2d))
        {
            _collisionJ2dList.Add(j2d);
        }
    }

    public void ChildCollisionExit(Collision2D col)
    {
        var j2d = col.otherCollider.GetComponent<HingeJoint2D>();
        if (j2d != null && _collisionJ2dList.Contains(j2d))
        {
            _collisionJ2dList.Remove(j2d);
        }
    }

    public override void Clean()
    {
        // Despawns pooled children first, then drops the event subscriptions and the _PlayerList
        // entry.
        Recovery();
        Unbind();
    }

    public override void Init(Physics2DLevel l)
    {
        _PlayerList.Add(this);
        
        shape = Physics2DManager.PlayerSettings.shape;
        meshPrefab = Physics2DManager.PlayerSettings.model;
        density = DensityEnum.Middle;
        
        base.Init(l);

        // Eyeballs in the body get the current level's target list.
        var eyeball = GetComponentsInChildren<Eyeball>();
        for (int i = 0; i < eyeball.Length; i++)
        {
            eyeball[i].targetList = Physics2DLevel.CurrLevel.targetList;
        }

        KUtils.EditorDelayCall(() =>
        {
            Trans = transform;
            
            KTransform.SetLayer(gameObject, 8);

            // Joints with no connected body are anchored to the player's main rigidbody, which
            // ties loose parts to the trunk.
            var j2dList = GetComponentsInChildren<HingeJoint2D>();
            foreach (var jt in j2dList)
            {
                if (jt.connectedBody == null)
                {
                    jt.connectedBody = rig2D;
                }
            }

            // Each part gets a back reference to this player. Its collider, if it has one, gets
            // the player physics material and is enabled.
            _components = GetComponentsInChildren<Physics2DPlayerComponent>();
            for (int i = 0; i < _components.Length; i++)
            {
                _components[i].Init(this);
                var j2d = _components[i].GetComponent<Collider2D>();
                if (!KUtils.IsNull(j2d))
                {
                    j2d.sharedMaterial = Physics2DManager.Settings.playerPM2D;
                    j2d.enabled = true;
                }
            }

            var rigs = GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < rigs.Length; i++)
            {
                rigs[i].drag = Physics2DManager.Settings.playerLinearDrag;
            }
        });

        // The first cramp waits a random cooldown. _crampTS starts at 0, so a cramp can happen
        // once Time.time passes this value.
        _crampCD = Random.Range(Physics2DManager.PlayerSettings.crampCDL, Physics2DManager.PlayerSettings.crampCDH);
        
        _preVelocityLength = 0f;
        _breakTimer = 0f;

        // These are static events, so Unbind must remove the same handlers, or a cleaned player
        // would still react to them.
        Physics2DTargetTrigger.TriggerPlayerAction += TriggeredTargetHandler;
        Physics2DEnemyTrigger.TriggerPlayerAction += TriggeredEnemyCollision;
        Physics2DLevelAreaTrigger.PlayerOutAction += OutHandler;
    }

    public override void Recovery()
    {
        for (int i = 0; i < recoverChildList.Count; i++)
        {
            KSpawnPool.Despawn(recoverChildList[i]);
        }
    }

    public override void SetMesh()
    {
        // Prefab assets get no mesh instance. Scene instances spawn meshPrefab under this
        // transform and keep the result in meshGO.
        if (!KUtils.IsPrefab(this))
        {
            KUtils.EditorDelayCall(() =>
            {
                if (meshPrefab != null)
                {
                    meshGO = KTransform.InstantiateByPrefab(meshPrefab, transform, true);
                }
            });
        }
    }

    private void OutHandler()
    {
        // Leaving the level area counts the same as an enemy hit.
        TriggeredEnemyCollision();
    }

    private void TriggeredEnemyCollision()
    {
        // Unbinds right after setting the lose status, so later trigger events no longer reach
        // this player.
        KGameManager.ChangeStatus(KGameManager.GameStatusEnum.GameLose);

        Unbind();
        
        KCamera.FocusOn(transform);

        SoundManager.PlayBloodExplosion();
        PlayParticle(Physics2DManager.Settings.bloodExplosionFX, false, transform, false);
        // Plays headBleedFXCount bleed effects on the body, rotated between 150 and 210 degrees
        // around z (180 plus or minus up to 30).
        for (int i = 0; i < Physics2DManager.Settings.headBleedFXCount; i++)
        {
            var ps = PlayParticleWithReturn(Physics2DManager.Settings.bleedFX, true, transform, true);
            ps.transform.localEulerAngles = new Vector3(0, 0, 180 + Random.Range(-30, 30f));
        }

        for (int i = 0; i < _components.Length; i++)
        {
            _components[i].Blood();
            // For each part held by a hinge, a bleed effect is placed at the joint anchor and
            // turned by the signed angle from up to the anchor; for example, anchor (1,0) gives
            // -90 degrees. The joint is then disabled, so the part flies off with a random push of
            // up to deadRandomSpeed and a spin of random sign.
            var j2d = _components[i].GetComponent<HingeJoint2D>();
            if (!KUtils.IsNull(j2d))
            {
                var ps = PlayParticleWithReturn(Physics2DManager.Settings.bleedFX, false, j2d.transform, true);
                ps.transform.localPosition = j2d.anchor;
                ps.transform.localEulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.up, j2d.anchor));
                j2d.enabled = false;
                var rig = j2d.GetComponent<Rigidbody2D>();
                rig.velocity += KUtils.RandomPointOnCircle() *
                                Random.Range(0, Physics2DManager.Settings.deadRandomSpeed);
                rig.angularVelocity = Random.Range(Physics2DManager.Settings.deadRandomRotateSpeedL,
                                          Physics2DManager.Settings.deadRandomRotateSpeedH) *
                                      KUtils.RandomSign();
            }
        }
    }

    private void TriggeredTargetHandler(Physics2DObject target)
    {
        // Notifies the manager and tweens into the target over playerEnterGateDuration. One second
        // after the tween ends, it cleans up and destroys the player.
        Physics2DManager.TargetTriggered();

        MoveToTarget(target, Physics2DManager.Settings.playerEnterGateDuration).OnComplete(() =>
        {
            WTimerManager.AddTimer(1, () =>
            {
                Clean();
                KTransform.SafeDestroy(gameObject);
            }, this);
        });
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // Impact feedback happens only while the game is running.
        if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game)
        {
            CheckCollision(col);
        }
    }

    private void ScaleBody(float trunkScale, float limbScale)
    {
        meshGO.transform.localScale = Vector3.one * trunkScale;
        for (int i = 0; i < meshGO.transform.childCount; i++)
        {
            meshGO.transform.GetChild(i).localScale = Vector3.one * limbScale;
        }

        ((CircleCollider2D) col2D).radius = trunkScale * 1.25f;
    }

    private void SetMotor()
    {
        // Runs only while the cramp joint still has its motor on. When the cramp-duration timer
        // turns useMotor off, the chain ends at the next tick.
        if (_currJ2d != null && _currJ2d.useMotor)
        {
            JointMotor2D motor = new JointMotor2D();
            // The direction is the negated ClampAbs1 of the joint's current motor speed; when that
            // is 0, a random sign is used instead.
            var speed = -_currJ2d.motor.motorSpeed.ClampAbs1();
            if (speed == 0)
            {
                speed = KUtils.RandomSign();
            }

            motor.motorSpeed = Random.Range(Physics2DManager.PlayerSettings.motorSpeedL,
                                   Physics2DManager.PlayerSettings.motorSpeedH) * speed;
            motor.maxMotorTorque = Physics2DManager.PlayerSettings.motorForce;
            _currJ2d.motor = motor;

            // Reschedules itself after a random interval, so the motor speed keeps changing for as
            // long as the cramp lasts.
            _crampChangeTimer = WTimerManager.AddTimer(
                Random.Range(Physics2DManager.PlayerSettings.crampChangeIntervalL,
                    Physics2DManager.PlayerSettings.crampChangeIntervalH), SetMotor, this);
        }
        else
        {
            WTimerManager.RemoveTimer(ref _crampChangeTimer);
        }
    }

    private void Unbind()
    {
        // Removing a handler that is not subscribed does nothing, and so does removing a missing
        // list entry, so Unbind can run twice, for example on death and then on Clean.
        Physics2DTargetTrigger.TriggerPlayerAction -= TriggeredTargetHandler;
        Physics2DEnemyTrigger.TriggerPlayerAction -= TriggeredEnemyCollision;
        Physics2DLevelAreaTrigger.PlayerOutAction -= OutHandler;

        _PlayerList.Remove(this);
    }

    private void Update()
    {
        if (_collisionJ2dList.Count > 0)
        {
            // A cramp starts only when a part is touching something, the body is almost still
            // (squared speed under 0.1, about 0.32 units per second) and the cooldown has passed.
            if (rig2D.velocity.sqrMagnitude < 0.1f && Time.time - _crampTS > _crampCD)
            {
                _crampCD = Random.Range(Physics2DManager.PlayerSettings.crampCDL,
                    Physics2DManager.PlayerSettings.crampCDH);
                // Integer Random.Range excludes the upper bound, so with 3 touching joints the
                // index is 0, 1 or 2.
                var index = Random.Range(0, _collisionJ2dList.Count);

                _currJ2d = _collisionJ2dList[index];
                _currJ2d.useMotor = true;
                HingeJoint2D j2d = _currJ2d;
                
                // A cramp still running leaves its motor change chain to this one.
                WTimerManager.RemoveTimer(ref _crampChangeTimer);
                SetMotor();

                // After a random crampDuration, this joint's motor is switched off, and SetMotor
                // stops at its next tick.
                WTimerManager.AddTimer(
                    Random.Range(Physics2DManager.PlayerSettings.crampDurationL,
                        Physics2DManager.PlayerSettings.crampDurationH), () =>
                    {
                        // This cramp's own joint is switched off, even after a newer cramp has
                        // taken _currJ2d.
                        if (j2d != null)
                        {
                            j2d.useMotor = false;
                        }
                    }, this);

                // Stamped last, so the next cooldown counts from the start of this cramp.
                _crampTS = Time.time;
            }
        }
    }
}
