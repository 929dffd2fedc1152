/*
 * In-game HUD showing coins, the level label, a saved marker and a pause button. Init registers
 * handlers with KActionManager for the collection-trigger and game-status actions. A collection
 * flashes the coin icon's material, shakes the icon, replays particles and updates the count.
 * While playing, Update watches the level tilt and retires the finger guide once the player has
 * learned the control.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Weltavex
{
    public class GameWidget : KWidget
    {
        public static GameWidget Instance;

        public Text coinText;
        public Button pauseButton;
        public GameObject finger;
        public Transform coinIcon;
        public ParticleSystem collectionFX;
        public Text levelText;
        public GameObject saved;
        private Material _coinMat;

        public override void Close(float duration = 0.5f)
        {
            base.Close(duration);
            // A flash can be cut off mid-tween, so the material is reset to black on close.
            _coinMat.SetColor(Physics2DManager.BlackColorHash, Color.black);
        }

        public override void Init()
        {
            base.Init();
            pauseButton.onClick.AddListener(PauseButtonClicked);

            // CollectionHandler is registered under the collection trigger action, together with
            // DataSaver's handler.
            KActionManager.AddAction(Physics2DCollectionTrigger.TriggerActionID, CollectionHandler, DataSaver.CollectionTriggerHandler);

            // The coin Image's material is cached so the flash can set its colour on every tween
            // update.
            _coinMat = coinIcon.GetComponent<Image>().material;

            KActionManager.AddAction(KGameManager.GameActionID, GameStatusChangeHandler, Physics2DManager.GameStatusChangeHandler);
        }


        public override void Open(float duration = 0.5f)
        {
            base.Open(duration);

            // control guide
            if (!DataSaver.ControlGuide)
            {
                // The finger guide plays only until DataSaver.ControlGuide is set in Update.
                finger.SetActive(true);
                finger.GetComponent<Animator>()
                    .Play("Guide");
            }

            coinText.text = DataSaver.Coin.ToString();
        }

        private void CollectionHandler()
        {
            Color tempC = Color.black;
            // Tweens a local colour from black to white in 0.2 s and yoyos back, about 0.4 s in
            // all. Each step is written into the material, ending black.
            DOTween.To(() => tempC, x => tempC = x, Color.white, 0.2f)
                .SetLoops(2, LoopType.Yoyo)
                .OnUpdate(() =>
                {
                    _coinMat.SetColor(Physics2DManager.BlackColorHash, tempC);
                });
            // The shake starts 0.18 s in, and scale is reset to one afterwards so no residue of
            // the shake remains.
            coinIcon.DOShakeScale(0.3f, 0.5f, 20, 90)
                .SetDelay(0.18f)
                .OnComplete(() =>
                {
                    coinIcon.localScale = Vector3.one;
                });

            // Clear before Play restarts the burst even if the previous one is still running.
            collectionFX.Clear();
            collectionFX.Play();

            coinText.text = DataSaver.Coin.ToString();
        }

        private void GameStatusChangeHandler()
        {
            switch (KGameManager.CurrStatus)
            {
                case KGameManager.GameStatusEnum.GameLoading:
                case KGameManager.GameStatusEnum.Game:

                    // Both indexes are zero-based and shown plus one. For example, LevelListIndex
                    // 0 and LevelIndex 2 read "1 -3".
                    levelText.text = (Physics2DManager.LevelListIndex + 1) + " -" + (Physics2DManager.LevelIndex + 1);
                    saved.SetActive(!Physics2DManager.CurrLevelIsSavable());
                    break;
            }
        }

        private void PauseButtonClicked()
        {
            // Pause works only while playing, so presses during loading or menus do nothing.
            if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game)
            {
                KGameManager.ChangeStatus(KGameManager.GameStatusEnum.Pause);
                SoundManager.PlayButtonClick();
            }
        }

        private void SaveButtonClicked()
        {
            Physics2DManager.SetSavePoint();
            SoundManager.PlayButtonClick();
        }

        private void Awake()
        {
            Instance = this;
        }

        private void Update()
        {
            // The check runs only while playing and only until the guide is marked learned.
            if (KGameManager.CurrStatus == KGameManager.GameStatusEnum.Game && !DataSaver.ControlGuide)
            {
                // Once the player tilts the level more than 30 degrees either way the guide counts
                // as learned and is never shown again. localEulerAngles is in 0 to 360, so a tilt
                // of -10 reads as 350 and is taken back to -10 first.
                if (Mathf.Abs(Mathf.DeltaAngle(0, Physics2DLevel.CurrLevel.baseR2D.transform.localEulerAngles.z)) > 30)
                {
                    DataSaver.ControlGuide = true;
                    finger.SetActive(false);
                }
            }
        }
    }
}
