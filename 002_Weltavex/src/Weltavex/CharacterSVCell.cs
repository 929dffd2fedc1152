/*
 * A scroll-view cell that shows one character. Its first content update caches the Spine graphic,
 * the Animator and the child Image, sets the idle sprite for the item's player type, and colours
 * the cell. Position changes drive a frozen Animator clip. Refresh colours the image by the saved
 * unlock flag and plays or clears the idle animation depending on whether the shared context's
 * SelectedIndex matches this cell.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace Weltavex
{
    /// <summary>
    /// The cell for scroll view
    /// </summary>
    public class CharacterSVCell : FancyScrollView.FancyScrollViewCell<CharacterSVData, CharacterSVContext>
    {
        /// <summary>
        /// Hashed once for all cells, so UpdatePosition does no string lookup per frame.
        /// </summary>
        static readonly int scrollTriggerHash = Animator.StringToHash("scroll");

        private Animator _animator;
        private SkeletonGraphic _graphic;
        private Image _image;
        private bool _initFlag;

        public override void UpdateContent(CharacterSVData itemData)
        {
            // Setup runs on the first call only, so later calls with different data leave the
            // sprite unchanged.
            if (!_initFlag)
            {
                _initFlag = true;
                _graphic = GetComponentInChildren<SkeletonGraphic>();
                _animator = GetComponent<Animator>();
                _image = _graphic.GetComponentInChildren<Image>();

                _image.sprite = Physics2DManager.Settings.playerDic[itemData.playerType].idleSprite;
                _image.SetNativeSize();
                Refresh(itemData.index);
            }
        }

        public override void UpdatePosition(float position)
        {
            // Jumps the "scroll" state to normalized time equal to the position, and speed 0 holds
            // it there, so the clip works as a curve from position to pose.
            _animator.Play(scrollTriggerHash, -1, position);
            _animator.speed = 0;
        }

        public override void Refresh()
        {
            if (DataIndex >= 0 && DataIndex <= DataSaver.CharacterList.Count)
            {
                Refresh(DataIndex);
            }
        }

        private void Refresh(int index)
        {
            // The saved flag for this index picks the tint: cyan when unlocked, black when locked.
            if (DataSaver.CharacterList[index])
            {
                _image.color = Color.cyan;
            }
            else
            {
                _image.color = Color.black;
            }

            // Only the selected cell animates. Every other cell has track 0 cleared, which stops
            // its animation.
            if (Context.SelectedIndex == index)
            {
                Physics2DObject.PlayAnimStatic(_graphic.AnimationState, "idle");
            }
            else
            {
                _graphic.AnimationState.ClearTrack(0);
            }
        }
    }
}
