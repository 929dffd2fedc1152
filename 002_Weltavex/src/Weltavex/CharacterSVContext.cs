/*
 * Shared selection state for the character scroll view. Setting SelectedIndex raises
 * OnSelectedIndexChanged with the new index, but only when the value actually changes.
 */
using System;

namespace Weltavex
{
    /// <summary>
    /// The context for scroll view
    /// </summary>
    public class CharacterSVContext
    {
        public Action<int> OnSelectedIndexChanged;

        // variables
        int selectedIndex = -1;

        // properties
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // Assigning the current value again returns early, so listeners never see a
                // duplicate notification.
                if (value == selectedIndex)
                {
                    return;
                }

                selectedIndex = value;
                OnSelectedIndexChanged?.Invoke(selectedIndex);
            }
        }
    }
}
