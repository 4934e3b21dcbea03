using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettingsInterface : MonoBehaviour
{
    public TMP_Text languageButtonText;
    public Slider masterVolumeSlider;
    public Slider musicVolumeSlider;
    public Slider gameplayVolumeSlider;
    public Slider uiVolumeSlider;

    /// <summary>
    /// Initializes the interface.
    /// </summary>
    public void Start()
    {
        // The menu starts hidden. Each opening triggers OnEnable, which reloads the sliders.
        gameObject.SetActive(false);
    }

    public void OnEnable()
    {
        // Assigning slider values can fire the volume callbacks, so loading waits until
        // AudioManager exists.
        StartCoroutine(LoadVolumeSettings());
    }

    /// <summary>
    /// Callback function which is triggered when the back button is pressed.
    /// </summary>
    public void OnBackButtonClicked()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Callback function which is triggered when the language button is pressed.
    /// </summary>
    public void OnLanguageButtonClicked()
    {
        LocalizationCustomManager.Instance.SwitchLanguage();
        // The label key is built from the current language name, so each language needs a matching
        // "InGameUI/SettingsMenu_" entry.
        languageButtonText.text = I2.Loc.LocalizationManager.GetTranslation("InGameUI/SettingsMenu_" + I2.Loc.LocalizationManager.CurrentLanguage);
    }

    /// <summary>
    /// Callback function changes the audio master volume.
    /// </summary>
    /// <param name="value">The new value to commit to the master volume.</param>
    public void OnMasterVolumeChanged(float value)
    {
        AudioManager.Instance.SetMasterVolume(value);
    }

    /// <summary>
    /// Callback function changes the audio music volume.
    /// </summary>
    /// <param name="value">The new value to commit to the music volume.</param>
    public void OnMusicVolumeChanged(float value)
    {
        AudioManager.Instance.SetMusicVolume(value);
    }

    /// <summary>
    /// Callback function changes the audio gameplay volume.
    /// </summary>
    /// <param name="value">The new value to commit to the gameplay volume.</param>
    public void OnGameplayVolumeChanged(float value)
    {
        AudioManager.Instance.SetGameplayVolume(value);
    }

    /// <summary>
    /// Callback function changes the audio UI volume.
    /// </summary>
    /// <param name="value">The new value to commit to the UI volume.</param>
    public void OnUiVolumeChanged(float value)
    {
        AudioManager.Instance.SetUIVolume(value);
    }

    private IEnumerator LoadVolumeSettings()
    {
        while (!AudioManager.Instance)
        {
            yield return null;
        }
        // These defaults are used when nothing is stored: 0.75 for master and 1 for the other
        // channels.
        masterVolumeSlider.value = PlayerPrefs.GetFloat("masterVolume",0.75f);
        musicVolumeSlider.value = PlayerPrefs.GetFloat("musicVolume", 1f);
        gameplayVolumeSlider.value = PlayerPrefs.GetFloat("gameplayVolume", 1f);
        uiVolumeSlider.value = PlayerPrefs.GetFloat("uiVolume", 1f);
    }
}
