/*
 * A buy-a-save-point button used by the lose, pause and win screens. While the current level is
 * savable, it shows the buy state and is enabled only when the coins cover the price. Otherwise it
 * shows the saved state and stays disabled. Init must run before Refresh, because Refresh uses the
 * Button cached there.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Weltavex
{
    public class SaveButton : MonoBehaviour
    {
        public GameObject buy;

        public GameObject saved;

        public Text priceText;

        private Button _button;

        public void Init()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(SaveButtonClicked);
            priceText.text = Physics2DManager.Settings.savePointPrice.ToString();
        }

        public void Refresh()
        {
            if (Physics2DManager.CurrLevelIsSavable())
            {
                buy.SetActive(true);
                saved.SetActive(false);
                // For example, with a price of 50, 49 coins leave the button disabled and 50 coins
                // enable it.
                _button.interactable = DataSaver.Coin >= Physics2DManager.Settings.savePointPrice;
            }
            else
            {
                buy.SetActive(false);
                saved.SetActive(true);
                _button.interactable = false;
            }
        }

        private void SaveButtonClicked()
        {
            Physics2DManager.SetSavePoint(true);
            // Refreshing right after saving switches to the saved state as soon as the level is no
            // longer savable.
            Refresh();
            SoundManager.PlayButtonClick();
        }
    }
}
