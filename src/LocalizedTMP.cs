using I2.Loc;
using TMPro;
using UnityEngine;

/// <summary>
/// Sets its text from a localization term, plus a suffix per gender and number.
/// </summary>
public class LocalizedTMP : MonoBehaviour
{
    public string localizationPath;

    private TMP_Text _text => GetComponent<TMP_Text>();

    public void UpdateText(GenderAndNumber gender_and_number)
    {
        _text.text = GetTranslation(gender_and_number);
    }

    /// <summary>
    /// Puts the value into the translation's {0}.
    /// </summary>
    public void UpdateText(string value, GenderAndNumber gender_and_number)
    {
        _text.text = string.Format(GetTranslation(gender_and_number), value);
    }

    /// <summary>
    /// Puts the translation into the format's {0}.
    /// </summary>
    public void UpdateTextWithFormat(string format, GenderAndNumber gender_and_number)
    {
        _text.text = string.Format(format, GetTranslation(gender_and_number));
    }

    public static string GetLocalizationSuffix(GenderAndNumber gender_and_number)
    {
        return gender_and_number switch
        {
            GenderAndNumber.PluralNeuter => "_Plural",
            GenderAndNumber.SingularMasculine => "_Masculine",
            GenderAndNumber.SingularFeminine => "_Feminine",
            _ => ""
        };
    }

    private string GetTranslation(GenderAndNumber gender_and_number)
    {
        return LocalizationManager.GetTranslation(localizationPath + GetLocalizationSuffix(gender_and_number));
    }
}
