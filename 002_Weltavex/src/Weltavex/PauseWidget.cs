/*
 * A pause screen whose buttons resume the game, end it cleanly, restart the level or open
 * settings. Its save button is refreshed whenever the widget refreshes or resumes. Init registers
 * the status-change handler, which is the only code here that opens and closes the widget, so Init
 * must run before pausing shows anything.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Weltavex
{
    /// <summary>
    /// The pause screen follows game status: it opens on Pause and closes on GameLoading, Game or
    /// GameEndClean.
    /// </summary>
    public class PauseWidget : KWidget
    {

        public Button exitButton;
        public Button restartButton;
        public Button closeButton;
        public Button settingsButton;
        public SaveButton saveButton;

        public override void Init()
        {
            base.Init();
            exitButton.onClick.AddListener(ExitButtonClicked);
            restartButton.onClick.AddListener(RestartButtonClicked);
            closeButton.onClick.AddListener(CloseButtonClicked);
            settingsButton.onClick.AddListener(SettingsButtonClicked);
            saveButton.Init();
            KActionManager.AddAction(KGameManager.GameActionID, GameStatusChangeHandler);
        }

        public override void Refresh()
        {
            base.Refresh();
            saveButton.Refresh();
        }

        /// <summary>
        /// UIManager.WidgetCloseRecord calls Resume on the widget left on top of its stack.
        /// Refreshing then updates the save button, whose state may have changed while another
        /// widget was open.
        /// </summary>
        public override void Resume()
        {
            base.Resume();
            Refresh();
        }

        private void SettingsButtonClicked()
        {
            SettingsWidget.Instance.Open();
            SoundManager.PlayButtonClick();
        }

        private void CloseButtonClicked()
        {
            // This only sets the status back to Game; the status handler then closes this widget.
            KGameManager.ChangeStatus(KGameManager.GameStatusEnum.Game);
            SoundManager.PlayButtonClick();
        }

        private void ExitButtonClicked()
        {
            KGameManager.ChangeStatus(KGameManager.GameStatusEnum.GameEndClean);
            SoundManager.PlayButtonClick();
        }

        private void GameStatusChangeHandler()
        {

            switch (KGameManager.CurrStatus)
            {
                case KGameManager.GameStatusEnum.Pause:
                    Open();
                    break;
                case KGameManager.GameStatusEnum.GameLoading:
                case KGameManager.GameStatusEnum.Game:
                // These three statuses close the screen; any status not listed leaves it as it is.
                case KGameManager.GameStatusEnum.GameEndClean:
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Unlike exit and close, restart does not call ChangeStatus here.
        /// </summary>
        private void RestartButtonClicked()
        {
            Physics2DManager.RestartLevel();
            SoundManager.PlayButtonClick();
        }
    }
}
