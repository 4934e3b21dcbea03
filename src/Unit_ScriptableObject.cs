using I2.Loc;
using UnityEngine;

/// <summary>
/// A crew member: the term of its name and its gender.
/// </summary>
public class Unit_ScriptableObject : ScriptableObject
{
    public string nameLocalizationPath;
    [Tooltip("SingularMasculine or SingularFeminine")]
    public GenderAndNumber gender;

    public string GetGenderLocalizationSuffix()
    {
        return LocalizedTMP.GetLocalizationSuffix(gender);
    }

    public string GetTranslatedName()
    {
        return LocalizationManager.GetTranslation(nameLocalizationPath);
    }
}
