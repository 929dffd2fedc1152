/*
 * A settings screen that switches the language between "en" and "zh-CN", toggles music and sound
 * effects, and clears the save point. Refresh paints each language and sound button yellow when
 * its setting is active and gray otherwise. The music and SFX flags live in DataSaver and are
 * copied to SoundManager both in Init and on every toggle. Instance is set in Awake so that other
 * screens, such as the pause screen, can open this one.
 */
using System;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;

namespace Weltavex
{
    public class SettingsWidget : KWidget
    {
        /// <summary>
        /// Raised after each actual language change, before this widget refreshes its buttons.
        /// </summary>
        public static Action LanguageChangeEvent;

        public static SettingsWidget Instance;
        public Button clearButton;
        public Button chineseButton;
        public Button closeButton;
        public Button englishButton;
        public Button musicButton;
        public Button sfxButton;

        private void ButtonRefresh(Button button, bool flag)
        {
            // Yellow marks the active choice and gray the inactive one.
            button.image.color = flag ? Color.yellow : Color.gray;
        }

        private void ClearButtonClicked()
        {
            // Clearing does not call Refresh, because none of the highlighted buttons depend on
            // the save point.
            Physics2DManager.CleanSavePoint();
            SoundManager.PlayButtonClick();
        }

        private void ChineseButtonClicked()
        {
            LanguageChange("zh-CN");
            SoundManager.PlayButtonClick();
        }

        private void CloseButtonClicked()
        {
            Close();
            SoundManager.PlayButtonClick();
        }

        private void EnglishButtonClicked()
        {
            LanguageChange("en");
            SoundManager.PlayButtonClick();
        }

        private void LanguageChange(string language)
        {
            // Comparing first means tapping the language already in use raises no event and skips
            // the refresh.
            if (LocalizationManager.CurrentLanguageCode != language)
            {
                LocalizationManager.CurrentLanguageCode = language;
                if (LanguageChangeEvent != null)
                {
                    LanguageChangeEvent();
                }
                Refresh();
            }
            
        }

        private void MusicButtonClicked()
        {
            // DataSaver is toggled first and SoundManager is set from it, so both end with the
            // same value; for example, music on becomes off in both.
            DataSaver.Music = !DataSaver.Music;
            SoundManager.MusicFlag = DataSaver.Music;
            Refresh();
            SoundManager.PlayButtonClick();
        }

        private void SfxButtonClicked()
        {
            DataSaver.SFX = !DataSaver.SFX;
            SoundManager.SFXFlag = DataSaver.SFX;
            Refresh();
            SoundManager.PlayButtonClick();
        }

        public override void Init()
        {
            base.Init();
            // Copying the stored flags at Init applies the saved sound settings even if this
            // widget is never opened.
            SoundManager.MusicFlag = DataSaver.Music;
            SoundManager.SFXFlag = DataSaver.SFX;
            clearButton.onClick.AddListener(ClearButtonClicked);
            chineseButton.onClick.AddListener(ChineseButtonClicked);
            closeButton.onClick.AddListener(CloseButtonClicked);
            englishButton.onClick.AddListener(EnglishButtonClicked);
            musicButton.onClick.AddListener(MusicButtonClicked);
            sfxButton.onClick.AddListener(SfxButtonClicked);
        }

        public override void Refresh()
        {
            base.Refresh();
            ButtonRefresh(englishButton,LocalizationManager.CurrentLanguageCode == "en");
            ButtonRefresh(chineseButton, LocalizationManager.CurrentLanguageCode == "zh-CN");
            ButtonRefresh(musicButton, DataSaver.Music);
            ButtonRefresh(sfxButton, DataSaver.SFX);
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
