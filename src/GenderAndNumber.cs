/// <summary>
/// Grammatical gender and number of a unit's name.
/// </summary>
public enum GenderAndNumber
{
    SingularNeuter,
    PluralNeuter,
    SingularMasculine,
    SingularFeminine
}
