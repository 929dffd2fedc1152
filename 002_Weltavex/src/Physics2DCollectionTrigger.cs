/*
 * Acts as a collectible. When another object passes the base CanCheck test on trigger or collision
 * entry, it raises TriggerActionID, plays Settings.collectionFX through its owning object,
 * despawns itself by id and plays the collect sound.
 */
using DG.Tweening;
using Weltavex;
using UnityEngine;

public class Physics2DCollectionTrigger : Physics2DTrigger {
    public static int TriggerActionID;

    public override void Init(int objID, Physics2DObject obj) {
        base.Init(objID, obj);
        obj.PlayAnim("idle");
    }

    private void OnTriggerEnter2D(Collider2D other) {
        CheckEnter(other.gameObject);
    }

    private void OnCollisionEnter2D(Collision2D other) {
        CheckEnter(other.gameObject);
    }

    void CheckEnter(GameObject other) {
        if (CanCheck(other, true)) {
            KActionManager.InvokeAction(TriggerActionID);
            //吃特效
            p2DObject.PlayParticle(Physics2DManager.Settings.collectionFX, false, transform, false, 0f);
            //销毁自身
            Physics2DLevel.DespawnObjByID(id);
            SoundManager.PlayCollect();
        }
    }
}
