/*
 * Base class for UI panels, whose visibility runs through a required CanvasGroup. Start calls
 * Init, which turns input off. Open and Close toggle input, fade alpha when fadeFlag is true, and
 * report to UIManager. Both are guarded by _openFlag, so a repeated Open or Close does nothing.
 * Open ends by calling Refresh, which subclasses override to redraw their content.
 */
using UnityEngine;
using DG.Tweening;

namespace Weltavex
{
    [RequireComponent(typeof(CanvasGroup))]
    public class KWidget : MonoBehaviour
    {
        private bool _openFlag;
        /// <summary>
        /// Subclasses return false to animate visibility themselves, and must then set alpha on
        /// their own.
        /// </summary>
        public virtual bool fadeFlag => true;

        public bool openFlag => _openFlag;

        private CanvasGroup _cg;

        public virtual void Close(float duration = 0.5f)
        {
            if (_openFlag)
            {
                _openFlag = false;
                _cg.blocksRaycasts = false;
                _cg.interactable = false;

                if (fadeFlag)
                {
                    _cg.DOFade(0, duration);
                }

                UIManager.WidgetCloseRecord();
            }
        }

        public virtual void Init()
        {
            _cg = GetComponent<CanvasGroup>();
            // Every panel starts non-interactive and ignores clicks until Open.
            _cg.interactable = false;
            _cg.blocksRaycasts = false;
        }

        public virtual void Open(float duration = 0.5f)
        {
            if (!_openFlag)
            {
                _openFlag = true;
                _cg.blocksRaycasts = true;
                _cg.interactable = true;

                if (fadeFlag)
                {
                    _cg.DOFade(1, duration);
                }

                UIManager.WidgetOpenRecord(this);
                // Refresh runs only on a real transition to open, after input is enabled.
                Refresh();
            }
        }

        public virtual void Refresh()
        {
        }

        public virtual void Resume()
        {
        }

        private void Start()
        {
            Init();
        }
    }
}
