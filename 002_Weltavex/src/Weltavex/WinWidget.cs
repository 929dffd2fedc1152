/*
 * The win screen. Open shows the next button only if another level follows, and starts a chase
 * that lights one Image under baseT at a time on a repeating timer. It plays confetti once the
 * open duration has passed and sets the win and shadow images from the player settings. Close
 * removes the chase timer and resets the chase index. Next advances LevelListIndex and restarts,
 * restart reloads the same level, and exit ends the game cleanly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Weltavex
{
    public class WinWidget : KWidget
    {
        public static WinWidget Instance;

        public Transform baseT;
        public Button exitButton;
        public Button nextButton;
        public Button restartButton;

        public ParticleSystem confettiBackPrefab;
        public ParticleSystem confettiFrontPrefab;

        private Image[] _lights;

        public float lightInterval = 0.2f;
        public Image win;
        public Image shadow;

        public SaveButton saveButton;
        /// <summary>
        /// -1 means no light has been lit yet, so the next call to Light lights index 0 first.
        /// </summary>
        private int _lastLightIndex = -1;
        private WTimerManager.Timer _timer;

        public override void Close(float duration = 0.5F)
        {
            base.Close(duration);
            WTimerManager.RemoveTimer(ref _timer);
            _lastLightIndex = -1;
        }

        public override void Init()
        {
            base.Init();
            // The light list is built only here, and Light indexes into it, so Init must run
            // before Open.
            _lights = baseT.OnlyGetComponentsInChildren<Image>();
            for (int i = 0; i < _lights.Length; i++)
            {
                _lights[i].color = Color.grey;
            }
            exitButton.onClick.AddListener(ExitButtonClicked);
            nextButton.onClick.AddListener(NextButtonClicked);
            restartButton.onClick.AddListener(RestartButtonClicked);
            saveButton.Init();
        }

        public override void Open(float duration = 0.5F)
        {
            base.Open(duration);
            // For example, with 5 levels, indices 0 to 3 show Next and index 4 hides it.
            nextButton.gameObject.SetActive(Physics2DManager.LevelListIndex < Physics2DManager.Instance.levelData.levelListList.Count - 1);
            Light();
            // Light runs once now, then again on the stored timer every lightInterval (0.2 s by
            // default) until Close removes that timer.
            _timer = WTimerManager.AddTimer(lightInterval, Light, this, false, -1);

            // The confetti waits for the open duration, which is 0.5 s by default.
            WTimerManager.AddTimer(duration, () =>
            {
                KUtils.PlayParticle(confettiFrontPrefab, baseT);
                KUtils.PlayParticle(confettiBackPrefab, baseT);
            }, this);

            win.sprite = Physics2DManager.PlayerSettings.winSprite;
            win.SetNativeSize();
            shadow.sprite = Physics2DManager.PlayerSettings.winSprite;
            shadow.SetNativeSize();
            saveButton.Refresh();
        }

        private void ExitButtonClicked()
        {
            Close();
            KGameManager.ChangeStatus(KGameManager.GameStatusEnum.GameEndClean);
            SoundManager.PlayButtonClick();
        }

        private void Light()
        {
            // For example, with 4 lights the index goes -1 to 0, then 1, 2 and 3, and from 3 back
            // to 0; each step turns the previous light grey and the new one white.
            if (_lastLightIndex < _lights.Length)
            {
                if (_lastLightIndex != -1)
                {
                    _lights[_lastLightIndex].color = Color.grey;
                }

                if (_lastLightIndex < _lights.Length - 1)
                {
                    _lastLightIndex++;
                }
                else
                {
                    _lastLightIndex = 0;
                }
                _lights[_lastLightIndex].color = Color.white;
            }
        }

        private void NextButtonClicked()
        {
            Close();
            // This only raises the index; the next button was shown only when a following level
            // exists.
            Physics2DManager.LevelListIndex++;
            Physics2DManager.RestartLevel();
            SoundManager.PlayButtonClick();
        }

        private void RestartButtonClicked()
        {
            Close();
            Physics2DManager.RestartLevel();
            SoundManager.PlayButtonClick();
        }

        void Awake()
        {
            Instance = this;
        }
    }
}
