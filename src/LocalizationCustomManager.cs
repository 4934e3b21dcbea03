/*
 * Sets I2 Localization's current language from the inspector value at start, and toggles between
 * French and English on demand.
 */
using I2.Loc;
using UnityEngine;

public class LocalizationCustomManager : Singleton<LocalizationCustomManager> {
	[Tooltip("The starting language in english.\ne.g. \"English\" or \"French\"")] public string language;

	public void SwitchLanguage() {
		// Any other language stays as it is.
		LocalizationManager.CurrentLanguage =
			LocalizationManager.CurrentLanguage switch {
				"French" => "English",
				"English" => "French",
				_ => LocalizationManager.CurrentLanguage
			};
	}

	private void Start() {
		LocalizationManager.CurrentLanguage = language;
	}
}
