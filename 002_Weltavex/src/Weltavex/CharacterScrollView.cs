/*
 * A character carousel built on FancyScrollView. Init links the ScrollPositionController's
 * position updates and item selections to this view, and installs a context whose selection
 * callback forwards to the static OnSelectedIndexChanged. Init must run before UpdateData or
 * UpdateSelection, because both use the controller.
 */
using System.Collections.Generic;
using FancyScrollView;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Weltavex;

namespace Weltavex
{
    public class CharacterScrollView : FancyScrollView<CharacterSVData, CharacterSVContext>
    {
        private ScrollPositionController _controller;

        public static System.Action<int> OnSelectedIndexChanged;

        public void Init()
        {
            _controller = GetComponent<ScrollPositionController>();
            _controller.OnUpdatePosition(p =>
            {
                UpdatePosition(p);    
            });
            _controller.OnItemSelected(HandleItemSelected);
            
            base.SetContext(new CharacterSVContext()
            {
                OnSelectedIndexChanged = index =>
                {
                    if (OnSelectedIndexChanged != null)
                    {
                        OnSelectedIndexChanged(index);
                    }
                }
            });
        }

        public void UpdateData(List<CharacterSVData> data)
        {
            cellData = data;
            // The controller needs the new count before the contents refresh.
            _controller.SetDataCount(cellData.Count);
            
            UpdateContents();
        }
        
        public void UpdateSelection(int index)
        {
            // Out-of-range indices are ignored, which includes every index when the data is empty.
            if (index < 0 || index >= cellData.Count)
            {
                return;
            }

            // Scrolls over 0.4 s, while the selection is applied at once.
            _controller.ScrollTo(index, 0.4f);

            Context.SelectedIndex = index;
            UpdateContents();
        }

        private void HandleItemSelected(int selectedItemIndex)
        {
            Context.SelectedIndex = selectedItemIndex;
            UpdateContents();
        }
    }
}
