/*
 * A body part of the player. While the game runs, it forwards its collisions to the owning
 * Physics2DPlayer, and on death it swaps to a blood sprite.
 */
using UnityEngine;

namespace Weltavex
{
    public class Physics2DPlayerComponent : MonoBehaviour
    {
        private Physics2DPlayer _player;

        private Sprite _sprite;
        
        private SpriteRenderer _sr;

        public Sprite bloodSprite;

        public void Init(Physics2DPlayer p)
        {
            _player = p;
            _sr = GetComponent<SpriteRenderer>();
            // The first Init caches the renderer's original sprite; later Inits restore it, which
            // undoes a blood sprite.
            if (_sprite == null)
            {
                _sprite = _sr.sprite;
            }
            else
            {
                _sr.sprite = _sprite;
            }
        }

        public void Blood()
        {
            if (!KUtils.IsNull(bloodSprite))
            {
                _sr.sprite = bloodSprite;
            }
        }
        
        private void OnCollisionEnter2D(Collision2D col)
        {
            if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game)
            {
                // Impact feedback comes first, then the touching-joint list used for cramps.
                _player.CheckCollision(col);
                _player.ChildCollisionEnter(col);
            }
        }

        private void OnCollisionExit2D(Collision2D col)
        {
            if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game)
            {
                _player.ChildCollisionExit(col);
            }
        }
    }
}
