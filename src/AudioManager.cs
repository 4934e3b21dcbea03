using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Applies the player's volumes to the audio mixer and stores them.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	[Header("References")]
	public AudioMixer audioMixer;

	#region Public Methods
	public void SetMasterVolume(float value) {
		SetVolume("masterVolume", value);
	}

	public void SetMusicVolume(float value) {
		SetVolume("musicVolume", value);
	}

	public void SetGameplayVolume(float value) {
		SetVolume("gameplayVolume", value);
	}

	public void SetUIVolume(float value) {
		SetVolume("uiVolume", value);
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Stores the value under the key the settings menu reads back and gives the mixer its
	/// parameter of the same name in decibels.
	/// </summary>
	private void SetVolume(string key, float value) {
		PlayerPrefs.SetFloat(key, value);
		audioMixer.SetFloat(key, Mathf.Log10(Mathf.Max(value, 0.0001f)) * 20f);
	}
	#endregion
}
