/*
 * Character selection screen. Init builds one scroll-view item per configured character and
 * creates a hidden preview level. Open shows that level rotating and syncs the scroll view to the
 * current choice. When the selection changes, _currSelect is updated and Refresh respawns the
 * preview player. Refresh then shows either the go button or a priced buy button, depending on the
 * unlock flag, and redraws both the new and the previous cell. Init must run before Open or
 * Refresh, because both use the level and scroll view it creates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System.Linq;
using DG.Tweening;
using I2.Loc;

namespace Weltavex
{
    public class CharacterWidget : KWidget
    {
        public static CharacterWidget Instance;

        public Text coinText;
        public Button settingsButton;
        public Button goButton;
        public Button goCNButton;
        public Button buyButton;
        public Physics2DLevel levelPrefab;

        private Physics2DLevel _level;
        private int _lastSelect = -1;
        private int _price;
        private Physics2DPlayer _player;
        private CharacterScrollView _scrollView;

        private int _currSelect;

        /// <summary>
        /// Hides the preview level, stops its endless rotation tween and cleans the preview player.
        /// The player object itself is destroyed only on the next Refresh.
        /// </summary>
        public override void Close(float duration = 0.5f)
        {
            base.Close(duration);
            _level.gameObject.SetActive(false);
            _level.baseR2D.DOKill();
            _player.Clean();
        }

        public override void Init()
        {
            // Starts from the character stored in DataSaver.
            _currSelect = DataSaver.CurrCharacter;
            base.Init();
            buyButton.onClick.AddListener(BuyButtonClicked);
            goButton.onClick.AddListener(GoButtonClicked);
            goCNButton.onClick.AddListener(GoButtonClicked);
            settingsButton.onClick.AddListener(SettingsButtonClicked);
            SettingsWidget.LanguageChangeEvent += LanguageChangeHandler;

            // The preview level is created once and kept inactive until Open.
            _level = KTransform.InstantiateByPrefab(levelPrefab, null, true);
            _level.Init();
            _level.gameObject.SetActive(false);

            _scrollView = GetComponentInChildren<CharacterScrollView>();
            _scrollView.Init();
            CharacterScrollView.OnSelectedIndexChanged += OnSelectedChanged;

            // One data item per entry of characterList, with index equal to list position. For
            // example, three characters give indices 0, 1 and 2.
            var items = Enumerable.Range(0, Physics2DManager.Settings.characterList.Count).Select(i => new CharacterSVData
            {
                playerType = Physics2DManager.Settings.characterList[i],
                index = i
            }).ToList();

            _scrollView.UpdateData(items);
        }

        public override void Open(float duration = 0.5f)
        {
            _level.gameObject.SetActive(true);
            // Incremental looping adds another 30 degrees each second without end, so the level
            // spins until Close kills the tween.
            _level.baseR2D.DORotate(30, 1)
                .SetEase(Ease.Linear)
                .SetLoops(-1, LoopType.Incremental);

            // Cells are refreshed after the selection is applied, so their unlock colours and idle
            // animation match the saved data.
            _scrollView.UpdateSelection(_currSelect);

            foreach (var cell in _scrollView.cells)
            {
                cell.Refresh();
            }

            base.Open(duration);
        }

        public override void Refresh()
        {
            base.Refresh();
            coinText.text = DataSaver.Coin.ToString();

            // clean
            if (_player != null)
            {
                _player.Clean();
                KTransform.SafeDestroyGO(_player);
            }

            // The static current level and object dictionary are pointed at the preview level
            // before NewObject, and PlayerSettings is taken from the selected character, so the
            // new player is built for this screen.
            Physics2DLevel.CurrLevel = _level;
            Physics2DLevel.P2DObjDic = _level.p2DObjDic;
            Physics2DManager.PlayerSettings = Physics2DManager.Settings.playerDic[Physics2DManager.Settings.characterList[_currSelect]];
            _player = Physics2DLevel.NewObject<Physics2DPlayer>();
            _player.transform.localPosition = Vector3.zero;
            _player.Init(_level);

            if (DataSaver.CharacterList[_currSelect])
            {
                // already unlocked
                GoButtonRefresh();
            }
            else
            {
                // not unlock
                goCNButton.gameObject.SetActive(false);
                goButton.gameObject.SetActive(false);
                buyButton.gameObject.SetActive(true);

                // The price is cached for BuyButtonClicked.
                _price = Physics2DManager.PlayerSettings.price;

                // The buy button is enabled only when coins cover the price. For example, price
                // 200 with 150 coins disables it.
                buyButton.interactable = _price <= DataSaver.Coin;
                buyButton.GetComponentInChildren<Text>().text = _price.ToString();

                // A locked character is shown as a black silhouette. A successful purchase turns
                // it white.
                Physics2DObject.SetColorStatic(_player.gameObject, Color.black);
            }

            // Both the new and the previous cell redraw, so the idle animation moves from one to
            // the other. _lastSelect is -1 before the first change, which skips the second redraw.
            _scrollView.cells[_currSelect].Refresh();

            if (_lastSelect >= 0)
            {
                _scrollView.cells[_lastSelect].Refresh();
            }
        }

        private void BuyButtonClicked()
        {
            // The price is checked again before spending.
            if (_price <= DataSaver.Coin)
            {
                DataSaver.UnlockCharacter(_currSelect, _price);
                coinText.text = DataSaver.Coin.ToString();

                // After unlocking, the go button replaces the buy button and the preview and cell
                // show the unlocked look without a full Refresh.
                GoButtonRefresh();
                Physics2DObject.SetColorStatic(_player.gameObject, Color.white);
                _scrollView.cells[_currSelect].Refresh();
            }
            SoundManager.PlayButtonClick();
        }

        private void GoButtonRefresh()
        {
            // Chinese uses its own go button, so exactly one of the two go buttons is active.
            if (LocalizationManager.CurrentLanguageCode == "zh-CN")
            {
                goCNButton.gameObject.SetActive(true);
                goButton.gameObject.SetActive(false);
            }
            else
            {
                goCNButton.gameObject.SetActive(false);
                goButton.gameObject.SetActive(true);
            }

            buyButton.gameObject.SetActive(false);
        }

        private void LanguageChangeHandler()
        {
            // For a locked character the buy button stays up, so nothing changes.
            if (DataSaver.CharacterList[_currSelect])
            {
                GoButtonRefresh();
            }
        }

        private void GoButtonClicked()
        {
            // Saves the choice, closes instantly and opens the level map with no fade.
            DataSaver.SelectCharacter(_currSelect);
            Close(0);
            LevelWidget.Instance.Open(0);
            SoundManager.PlayButtonClick();
        }

        private void OnSelectedChanged(int index)
        {
            _currSelect = index;

            Refresh();

            // Updated only after Refresh, so during Refresh _lastSelect still holds the previous
            // index.
            _lastSelect = _currSelect;
        }

        private void SettingsButtonClicked()
        {
            SettingsWidget.Instance.Open();
            SoundManager.PlayButtonClick();
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
