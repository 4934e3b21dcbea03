/*
 * Drives the running game through scripted UI commands to check the language toggle, the saved and
 * applied volume settings, and the hold-to-skip of the morning cinematic.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 4, 5 and 12: the language, the settings menu and the cinematic skip.
/// </summary>
public class SettingsTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a fresh zone "0" on
    /// StandardMap.
    /// </summary>
    public SettingsTests()
    {
        Zone("0", StandardMap);
        Play();
    }

    [Fact]
    public void LanguageButtonSwitchesFrenchAndEnglishAndTheRecapReadsTheNewOne()
    {
        Assert.Equal("English", LocalizationManager.CurrentLanguage);

        Run("click settingsButton", "click languageButton");
        Assert.Equal("Français", Text("languageButtonText"));
        // Ending the day shows the recap, whose next-level text must already be in French.
        Run("endday");
        Assert.Equal("Quitter la planète", Text("nextLevelText"));

        Run("click languageButton");
        Assert.Equal(("English", "English"), (LocalizationManager.CurrentLanguage, Text("languageButtonText")));
    }

    [Fact]
    public void SettingsMenuLoadsStoresAndAppliesTheVolumesAndBackClosesIt()
    {
        Run("click settingsButton");
        Assert.Equal((0.75f, 1f, 1f, 1f), (Find<Slider>("masterVolumeSlider").value, Find<Slider>("musicVolumeSlider").value, Find<Slider>("gameplayVolumeSlider").value, Find<Slider>("uiVolumeSlider").value));

        Run("slide musicVolumeSlider 0.1", "click backButton");
        Assert.Null(GameObject.Find("SettingsMenu"));
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("musicVolume"));
        AudioManager.Instance.audioMixer.GetFloat("musicVolume", out float decibels);
        // A slider value of 0.1 must reach the mixer as -20 dB, which is 20 × log10(0.1), checked
        // to three decimals.
        Assert.Equal(-20f, decibels, 3);

        Run("click settingsButton");
        Assert.Equal(0.1f, Find<Slider>("musicVolumeSlider").value);
    }

    [Fact]
    public void HoldingTheMouseThroughTheMorningCinematicSkipsItAndLettingGoStartsOver()
    {
        GameManager.Instance.StartNextDay();
        Run("hold 0.6");
        Assert.True(Find<Image>("skipImage").fillAmount > 0.5f);
        // A second 0.6 s hold does not finish the skip, since releasing between holds resets the
        // progress.
        Run("hold 0.6");
        Assert.Equal(GamePhase.MorningCinematic, GameManager.Instance.currentPhase);

        Run("hold 1.1");
        Assert.Equal(GamePhase.Morning, GameManager.Instance.currentPhase);
        Run("wait 1");
        // The icon must have faded out within one second after the skip.
        Assert.Equal(0, Find<CanvasGroup>("SkipIcon").alpha);
    }
}
