/*
 * Two components change the I2 Localization current language. SetLanguage applies its fixed
 * _Language name only when LocalizationManager knows it. SetLanguageDropdown fills a UI Dropdown
 * with every language whenever it is enabled and selects the current one. Picking an option then
 * sets the current language from that option's text.
 */
using UnityEngine;
using System;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Button")]
	public class SetLanguage : MonoBehaviour
	{
		public string _Language;

		void OnClick()
		{
			ApplyLanguage();
		}

		public void ApplyLanguage()
		{
			if (LocalizationManager.HasLanguage(_Language))
				LocalizationManager.CurrentLanguage = _Language;
		}
	}

	[AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
	public class SetLanguageDropdown : MonoBehaviour
	{
		void OnEnable()
		{
			var dd = GetComponent<UnityEngine.UI.Dropdown>();
            if (dd == null)
                return;

			var current = LocalizationManager.CurrentLanguage;
			if (LocalizationManager.Sources.Count==0)
				LocalizationManager.UpdateSources();

			var Languages = LocalizationManager.GetAllLanguages();
				
			dd.ClearOptions();
            dd.AddOptions(Languages);
            dd.value = Languages.IndexOf(current);

			
			// Removing before adding keeps repeated enables from registering the handler twice.
			dd.onValueChanged.RemoveListener(OnValueChanged);
			dd.onValueChanged.AddListener(OnValueChanged);
		}
		
		void OnValueChanged(int index)
		{
			var dd = GetComponent<UnityEngine.UI.Dropdown>();
            // A negative index is moved to the first option, both in the dropdown and in the
            // language applied.
            if (index < 0)
            {
                index = 0;
                dd.value = index;
            }
			LocalizationManager.CurrentLanguage = dd.options[index].text;
		}
	}

}//namespace
