/*
 * Static wrappers that play music and effects by ID through AudioController, plus a scene
 * component that switches the music when the game status changes. Start subscribes
 * GameStatusChangeHandler to KActionManager's game action. Update keeps the pitch of the last
 * blood explosion sound tied to Time.timeScale.
 */
using UnityEngine;

namespace Weltavex
{
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// The last blood explosion sound, kept so that Update can adjust its pitch.
        /// </summary>
        private static AudioObject _ao;

        public static bool MusicFlag
        {
            // Write-only; there is no getter.
            set { AudioController.EnableMusic(value); }
        }

        public static bool SFXFlag
        {
            // Mutes or restores the whole SFX category through its volume, setting it to 0 or 1.
            set { AudioController.GetCategory("SFX").Volume = value ? 1 : 0; }
        }

        public static void PlayUIMusic()
        {
            var ao = AudioController.GetCurrentMusic();
            // Restarts UI music only when a different track is playing, so moving between MainUI and
            // Loading does not restart it.
            if (ao == null || ao.audioID != "UI")
            {
                AudioController.PlayMusic("UI");
            }
        }

        public static void PlayGameMusic()
        {
            // The game, win and lose tracks start without the same-track check that PlayUIMusic
            // makes.
            AudioController.PlayMusic("Game");
        }
        
        public static void PlayWinMusic()
        {
            AudioController.PlayMusic("Win");
        }
        
        public static void PlayLoseMusic()
        {
            AudioController.PlayMusic("Lose");
        }

        public static void PlayGear()
        {
            AudioController.Play("Gear");
        }
        
        public static void PlayLight()
        {
            AudioController.Play("Light");
        }

        public static void PlaySqueakSound()
        {
            AudioController.Play("ToySqueak");
        }

        public static void PlayBloodExplosion()
        {
            // Stored in _ao; the other effects are fire-and-forget.
            _ao = AudioController.Play("BloodExplosion");
        }

        public static void PlayPusherFire()
        {
            AudioController.Play("PusherFire");
        }

        public static void PlayPusherLoad()
        {
            AudioController.Play("PusherLoad");
        }
        
        public static void PlayAirbagTrigger()
        {
            AudioController.Play("AirbagTrigger");
        }
        
        public static void PlayButtonClick()
        {
            AudioController.Play("ButtonClick");
        }

        public static void PlayCollect()
        {
            AudioController.Play("Collect");
        }

        public static void PlayFollowerCut()
        {
            AudioController.Play("FollowerCut");
        }

        public static void PlayGateIn()
        {
            AudioController.Play("GateIn");
        }
        
        public static void PlayGateOut()
        {
            AudioController.Play("GateOut");
        }

        public static void PlayPortalTeleport()
        {
            AudioController.Play("PortalTeleport");
        }

        public static void PlayToggleTrigger()
        {
            AudioController.Play("ToggleTrigger");
        }
        
        public static void PlayDoorOpen()
        {
            AudioController.Play("DoorOpen");
        }
        
        public static void PlayDoorClose()
        {
            AudioController.Play("DoorClose");
        }

        private void GameStatusChangeHandler()
        {
            switch (KGameManager.CurrStatus)
            {
                // MainUI and Loading share the UI track.
                case KGameManager.GameStatusEnum.MainUI:
                case KGameManager.GameStatusEnum.Loading:
                    PlayUIMusic();
                    break;
                case KGameManager.GameStatusEnum.Game:
                    PlayGameMusic();
                    break;
                case KGameManager.GameStatusEnum.GameWin:
                    // Win music waits for the player's gate entry plus one second, for example 2.5
                    // s with playerEnterGateDuration 1.5.
                    WTimerManager.AddTimer(Physics2DManager.Settings.playerEnterGateDuration + 1, () =>
                    {
                        PlayWinMusic();
                    }, this);
                    break;
                case KGameManager.GameStatusEnum.GameLose:
                    PlayLoseMusic();
                    break;
            }
        }

        private void Start()
        {
            // Hooks the handler to the game action, so each status change picks its music.
            KActionManager.AddAction(KGameManager.GameActionID, GameStatusChangeHandler);
        }

        private void Update()
        {
            if (!KUtils.IsNull(_ao))
            {
                // A Time.timeScale of 0.5 plays the explosion at half pitch, following the slow
                // motion.
                _ao.pitch = Time.timeScale;
            }
        }
    }
}
