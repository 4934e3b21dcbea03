using System;
using System.Collections;
using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// Shows the crew's dialogue one line at a time, the next on a click.
/// </summary>
public class DialogueManager : Singleton<DialogueManager>
{
	#region References
	[Header("References")]
	public TMP_Text dialogueText;
	[Tooltip("Localization terms of the evening dialogue's lines")]
	public string[] eveningDialogueLocalizationPaths;
	#endregion

	#region Public Methods
	public void StartEveningDialogue(Action on_finished) {
		StartCoroutine(DialogueCoroutine(eveningDialogueLocalizationPaths, on_finished));
	}
	#endregion

	#region Private Methods
	private IEnumerator DialogueCoroutine(string[] localization_paths, Action on_finished) {
		dialogueText.gameObject.SetActive(true);
		foreach (string localization_path in localization_paths) {
			dialogueText.text = LocalizationManager.GetTranslation(localization_path);
			// A click is a press after a release, so one held press shows one line only.
			while (InputManager.Instance.isClicking) { yield return null; }
			while (!InputManager.Instance.isClicking) { yield return null; }
		}
		dialogueText.gameObject.SetActive(false);
		on_finished?.Invoke();
	}
	#endregion
}
