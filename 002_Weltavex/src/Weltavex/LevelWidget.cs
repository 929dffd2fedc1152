/*
 * Level map screen framed by two door images, upAnchor and downAnchor. Init sizes the doors to the
 * canvas width, records their start positions, and spawns one button per level list at posArr
 * positions, joined by a LineRenderer. Refresh gives newly unlocked buttons their sprite and
 * number, and colours the line light up to the unlocked fraction and dark beyond. fadeFlag is
 * false, so Close plays a door sequence instead of a fade. Choosing an unlocked level starts
 * GameLoading after moveDuration.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Weltavex
{
    public class LevelWidget : KWidget
    {
        public static LevelWidget Instance;

        public Button settingsButton, backButton;

        public RectTransform ItemPrefab;
        public Vector2[] posArr;
        public RectTransform upAnchor, downAnchor;

        public RectTransform container;

        public float topAddedH = 200f;

        public Sprite unlockLevel;

        public Color lineLightColor, lineDarkColor;

        public float lineFactor = 0.015f;

        public float moveDuration = 0.3f;
        public float stayDuration = 0.3f;

        public Ease moveEase = Ease.InCubic;

        private Button[] _buttonArr;

        private List<Item> _items;

        private int _unlockIndex = -1;

        private LineRenderer _line;

        private float _upInitY, _downInitY, _moveY;

        public override bool fadeFlag => false;

        /// <summary>
        /// The doors move toward each other over moveDuration, hold for stayDuration, then move out
        /// to 100 and -100. The map is hidden while they are shut, and the panel alpha reaches 0 at
        /// the end.
        /// </summary>
        public override void Close(float duration = 0.5f)
        {
            base.Close(duration);

            SoundManager.PlayDoorOpen();
            
            // move down
            upAnchor.DOAnchorPosY(_upInitY - _moveY, moveDuration)
                .SetEase(moveEase)
                .OnComplete(() =>
                {
                    // The map content and line are hidden while the doors cover the screen.
                    container.parent.GetComponent<CanvasGroup>().alpha = 0;
                    _line.DOColor(new Color2(Color.white, Color.white), new Color2(Color.clear, Color.clear), 0);
                });

            upAnchor.DOAnchorPosY(100, moveDuration)
                .SetDelay(moveDuration + stayDuration)
                .SetEase(moveEase)
                .OnStart(() => { SoundManager.PlayDoorClose(); });

            downAnchor.DOAnchorPosY(_downInitY + _moveY, moveDuration)
                .SetEase(moveEase);
            downAnchor.DOAnchorPosY(-100, moveDuration)
                .SetDelay(moveDuration + stayDuration)
                .SetEase(moveEase)
                .OnComplete(() =>
                {
                    GetComponent<CanvasGroup>().alpha = 0;
                });
        }


        public override void Init()
        {
            base.Init();

            settingsButton.onClick.AddListener(() => { SettingsWidget.Instance.Open(); });
            backButton.onClick.AddListener(BackButtonClicked);

            _upInitY = upAnchor.anchoredPosition.y;
            _downInitY = downAnchor.anchoredPosition.y;
            // For example, upInit 640 and downInit -640 give (1280 + 640 + 640) / 2 = 1280, the
            // distance each door travels in Close.
            _moveY = (1280 - _downInitY + _upInitY) / 2f;

            var im = upAnchor.GetComponentInChildren<Image>();
            var v2 = (Vector2) im.sprite.bounds.size;
            // Width matches the canvas and height keeps the sprite's aspect. For example, a 4 by 2
            // sprite on a 720-wide canvas becomes 720 by 360.
            im.rectTransform.sizeDelta = new Vector2(UIManager.CanvasSize.x, UIManager.CanvasSize.x * (v2.y / v2.x));

            im = downAnchor.GetComponentInChildren<Image>();
            v2 = (Vector2) im.sprite.bounds.size;
            im.rectTransform.sizeDelta = new Vector2(UIManager.CanvasSize.x, UIManager.CanvasSize.x * (v2.y / v2.x));

            InitLevels();
        }

        public override void Open(float duration = 0.5f)
        {
            base.Open(duration);

            // Without a fade, alpha must be set directly, and the doors go back to their recorded
            // start positions.
            GetComponent<CanvasGroup>().alpha = 1;
            container.parent.GetComponent<CanvasGroup>().alpha = 1;
            upAnchor.anchoredPosition = new Vector2(0, _upInitY);
            downAnchor.anchoredPosition = new Vector2(0, _downInitY);
        }

        public override void Refresh()
        {
            // Only the range from _unlockIndex (or 0) to the saved index, inclusive, is redrawn.
            // For example, 2 then 4 updates items 2, 3 and 4.
            if (DataSaver.CurrUnlockedLevelArray > _unlockIndex)
            {
                for (int i = _unlockIndex >= 0 ? _unlockIndex : 0; i <= DataSaver.CurrUnlockedLevelArray; i++)
                {
                    _items[i].button.image.sprite = unlockLevel;
                    _items[i].label.text = (i + 1).ToString();
                }

                _unlockIndex = DataSaver.CurrUnlockedLevelArray;
            }

            // p is the unlocked fraction along the line; for example, index 2 with 5 save points
            // gives 0.5. The two keys at p + 0.0001 make a hard edge between light and dark.
            // Assigning a fresh full-alpha gradient also makes the line visible again after Close
            // or Back cleared it.
            var p = (float) _unlockIndex / (DataSaver.SavePointList.Count - 1);
            Gradient gr = new Gradient();

            gr.SetKeys(
                new GradientColorKey[]
                {
                    new GradientColorKey(lineLightColor, 0f),
                    new GradientColorKey(lineLightColor, p + 0.0001f),
                    new GradientColorKey(lineDarkColor, p + 0.0001f),
                    new GradientColorKey(lineDarkColor, 1f)
                },
                new GradientAlphaKey[]
                {
                    new GradientAlphaKey(1f, 0),
                    new GradientAlphaKey(1f, 1),
                });
            _line.colorGradient = gr;
        }

        private void BackButtonClicked()
        {
            // base.Close skips the overridden door animation, so leaving this way is instant.
            base.Close(0);
            GetComponent<CanvasGroup>().alpha = 0;
            CharacterWidget.Instance.Open(0);

            // A zero-duration tween sets the line straight to clear.
            _line.DOColor(new Color2(Color.white, Color.white), new Color2(Color.clear, Color.clear), 0);
            SoundManager.PlayButtonClick();
        }

        private void InitLevels()
        {
            _items = new List<Item>();
            // The container height is the last level's y plus topAddedH, so posArr needs at least
            // one entry per level list.
            var h = posArr[Physics2DManager.Instance.levelData.levelListList.Count - 1].y + topAddedH;
            container.sizeDelta = new Vector2(container.sizeDelta.x, h);
            _line = container.Find("Line").GetComponent<LineRenderer>();
            float lineDistance = 0;

            _line.positionCount = Physics2DManager.Instance.levelData.levelListList.Count;

            for (int i = 0; i < Physics2DManager.Instance.levelData.levelListList.Count; i++)
            {
                var rt = KSpawnPool.SpawnByDefault(ItemPrefab, container, true);
                rt.name = i.ToString();
                rt.anchoredPosition = posArr[i];
                Item item = new Item();
                item.rt = rt;
                item.label = rt.gameObject.GetComponentInChildren<Text>();
                item.button = rt.GetComponentInChildren<Button>();

                // The copy gives each listener its own index, not the final loop value.
                var temp = i;
                item.button.onClick.AddListener(() => { LevelButtonClicked(temp); });
                _items.Add(item);

                _line.SetPosition(i, posArr[i]);

                if (i > 0)
                {
                    // The summed path length times lineFactor sets the texture tiling. For
                    // example, 1000 units times 0.015 gives 15 repeats.
                    lineDistance += Vector2.Distance(posArr[i], posArr[i - 1]);
                }
            }

            _line.material.SetTextureScale("_MainTex", new Vector2(lineDistance * lineFactor, 1));

            _line.DOColor(new Color2(Color.white, Color.white), new Color2(Color.clear, Color.clear), 0);
        }

        private void LevelButtonClicked(int i)
        {
            // Locked levels ignore clicks.
            if (DataSaver.CurrUnlockedLevelArray >= i)
            {
                Physics2DManager.LevelListIndex = i;
                Close();
                // The delay equals the doors' closing time, so loading starts once they have shut.
                WTimerManager.AddTimer(moveDuration, () => { KGameManager.ChangeStatus(KGameManager.GameStatusEnum.GameLoading); }, this);
                SoundManager.PlayButtonClick();
            }
        }

        /// <summary>
        /// Inspector button that writes the spawned items' current positions back into posArr. It
        /// needs _items, which InitLevels fills.
        /// </summary>
        [Button(ButtonSizes.Medium)]
        private void RefreshPosArr()
        {
            for (int i = 0; i < _items.Count; i++)
            {
                posArr[i] = _items[i].rt.anchoredPosition;
            }
        }

        private void Awake()
        {
            Instance = this;
        }

        public class Item
        {
            public RectTransform rt;
            public Button button;
            public Text label;
        }
    }
}
