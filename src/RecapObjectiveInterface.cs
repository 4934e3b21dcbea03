/*
 * Updates the objective rows of the recap whenever it is enabled: one row for the crew members
 * missing in this area and one for its ship pieces. Each row is hidden when the area has none of
 * those. Each visible row ticks its checkbox from GameManager and shows either the found text or
 * the missing text, localized.
 */
using UnityEngine;

public class RecapObjectiveInterface : MonoBehaviour
{
    public CheckBoxInterface crewMemberCheckBox;
    public TMPro.TMP_Text crewMemberText;
    public string crewMemberFoundLocalizationPath;
    public string crewMemberMissingLocalizationPath;

    [Space]
    public CheckBoxInterface shipPieceCheckBox;
    public TMPro.TMP_Text shipPieceText;
    public string shipPieceObtainedLocalizationPath;
    public string shipPieceMissingLocalizationPath;

    /// <summary>
    /// Updates the recap panel.
    /// </summary>
    private void UpdateInterface()
    {
        if (GameManager.Instance.missingCrewMembersInThisArea.Count > 0)
        {
            crewMemberText.transform.parent.gameObject.SetActive(true);
            
            crewMemberCheckBox.SetSelected(GameManager.Instance.AreAllCrewMembersBack());

            // The unit shown is picked from CrewManager's unit list by the available count: the
            // last available unit when all crew are back, otherwise the next one, e.g. with 3
            // available it uses index 2 or index 3.
            Unit_ScriptableObject usedUnitSO = CrewManager.Instance.unitsSO[GameManager.Instance.AreAllCrewMembersBack() ? CrewManager.Instance.availableUnitCount - 1 : CrewManager.Instance.availableUnitCount];
            // The key gets the unit's gender suffix appended, and the translation is then
            // formatted with the unit's translated name.
            string localizationPath = (GameManager.Instance.AreAllCrewMembersBack() ? crewMemberFoundLocalizationPath : crewMemberMissingLocalizationPath) + usedUnitSO.GetGenderLocalizationSuffix();
            
            crewMemberText.text = string.Format(I2.Loc.LocalizationManager.GetTranslation(localizationPath), usedUnitSO.GetTranslatedName());
        }
        else
        {
            crewMemberText.transform.parent.gameObject.SetActive(false);
        }

        if (GameManager.Instance.shipPiecesInThisArea.Count > 0)
        {
            shipPieceText.transform.parent.gameObject.SetActive(true);
            shipPieceCheckBox.SetSelected(GameManager.Instance.AreAllShipPiecesCollected());

            string localizationPath = GameManager.Instance.AreAllShipPiecesCollected() ? shipPieceObtainedLocalizationPath : shipPieceMissingLocalizationPath;
            shipPieceText.text = I2.Loc.LocalizationManager.GetTranslation(localizationPath);
        }
        else
        {
            shipPieceText.transform.parent.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        UpdateInterface();
    }
}
