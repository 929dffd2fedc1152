/*
 * The lose screen. Open starts an endless grey-to-white pulse on the tombstone light, shows one of
 * two titles based on the language code, and picks a tip. When the current level is savable, it
 * also fades the exit and restart buttons in. Close stops the pulse and hides the Spine object.
 * Exit ends the game cleanly, and restart reloads the level. Instance is set in Awake, and Init
 * must run before Open so the buttons have listeners and the save button has its Button.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using I2.Loc;

namespace Weltavex
{
    public class LoseWidget : KWidget
    {

        public static LoseWidget Instance;

        public Image tombstoneLight;

        public Button exitButton;
        public Button restartButton;
        public SaveButton saveButton;

        public GameObject spineGO;

        public float lightInterval = 1.5f;

        public GameObject engTitle;

        public GameObject cnTitle;

        public Text tipsText;

        public int tipsCount = 3;

        public override void Close(float duration = 0.5F)
        {
            base.Close(duration);
            // Kills the endless loop started in Open; false leaves the colour where it stopped
            // instead of jumping to the tween's end.
            tombstoneLight.DOKill(false);
            spineGO.SetActive(false);
        }

        public override void Init()
        {
            base.Init();
            exitButton.onClick.AddListener(ExitButtonClicked);
            restartButton.onClick.AddListener(RestartButtonClicked);
            saveButton.Init();
            // The first Text under the save button is set to the save point price.
            saveButton.GetComponentInChildren<Text>().text = Physics2DManager.Settings.savePointPrice.ToString();
        }

        public override void Open(float duration = 0.5F)
        {
            base.Open(duration);
            spineGO.SetActive(true);
            tombstoneLight.color = Color.grey;
            // SetLoops(-1, Yoyo) repeats forever: grey to white over lightInterval (1.5 s by
            // default), then back again.
            tombstoneLight.DOColor(Color.white,lightInterval).SetLoops(-1, LoopType.Yoyo);

            // Any language code other than "en" shows cnTitle.
            if (LocalizationManager.CurrentLanguageCode == "en")
            {
                engTitle.SetActive(true);
                cnTitle.SetActive(false);
            }
            else
            {
                engTitle.SetActive(false);
                cnTitle.SetActive(true);
            }

            // With a stored value of 0 for this level, the tip is always Tip2. Otherwise it is a
            // random TipN: Range(0, 3) returns 0 to 2, so adding 1 gives Tip1 to Tip3.
            if (DataSaver.SavePointList[Physics2DManager.LevelListIndex] == 0)
            {
                tipsText.text = LocalizationManager.GetTranslation("Tip2");
            }
            else
            {
                int id = UnityEngine.Random.Range(0, tipsCount) + 1;
                tipsText.text = LocalizationManager.GetTranslation("Tip" + id);
            }

            // Both buttons start invisible and disabled, then fade in over 0.5 s after a 1 s
            // delay. OnStart re-enables each button when its fade begins, so neither can be
            // pressed during the first second.
            if (Physics2DManager.CurrLevelIsSavable())
            {
                exitButton.interactable = false;
                exitButton.GetComponent<Image>().color = Color.clear;
                exitButton.GetComponent<Image>().DOColor(Color.white, 0.5f).SetDelay(1).OnStart(() =>
                 {
                     exitButton.interactable = true;
                 });

                restartButton.interactable = false;
                restartButton.GetComponent<Image>().color = Color.clear;
                restartButton.GetComponent<Image>().DOColor(Color.white, 0.5f).SetDelay(1).OnStart(() =>
                 {
                     restartButton.interactable = true;
                 });
            }
            else
            {
                // Here the buttons are enabled at once with no fade, and their image colour is
                // left as it is.
                exitButton.interactable = true;
                restartButton.interactable = true;
            }
            saveButton.Refresh();
        }

        private void ExitButtonClicked()
        {
            Close();
            KGameManager.ChangeStatus(KGameManager.GameStatusEnum.GameEndClean);
            SoundManager.PlayButtonClick();
        }

        private void RestartButtonClicked()
        {
            Close();
            Physics2DManager.RestartLevel();
            SoundManager.PlayButtonClick();
        }

        private void SaveButtonClicked()
        {
            Close();
            Physics2DManager.SetSavePoint(true);
            Physics2DManager.RestartLevel();
            SoundManager.PlayButtonClick();
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
