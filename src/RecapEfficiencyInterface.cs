/*
 * Fills the efficiency section of the recap whenever the panel is enabled. It shows the crew
 * count, a tally of interactions, the crew's average activity rate as a whole percentage, and the
 * efficiency rating. The tally is kept by event handlers subscribed in Start and is reset at each
 * Morning phase, so it counts one day's completed tasks.
 */
using UnityEngine;
using TMPro;

public class RecapEfficiencyInterface : MonoBehaviour
{

    public TMP_Text crewCountText;
    public LocalizedTMP crewCountLabelText;

    [Space]
    public TMP_Text tasksCompletedCountText;
    public LocalizedTMP tasksCompletedCountLabelText;

    [Space]
    public TMP_Text activityRateText;

    [Space]
    public RatingPanelInterface ratingPanel;

    /// <summary>
    /// Incremented once per interactable interaction and set to zero at Morning.
    /// </summary>
    private int tasksCompletedCount;

    /// <summary>
    /// Updates the recap panel.
    /// </summary>
    private void UpdateInterface()
    {
        crewCountText.text = $"{CrewManager.Instance.availableUnitCount}";
        crewCountLabelText.UpdateText(CrewManager.Instance.availableUnitCount > 1 ? GenderAndNumber.PluralNeuter : GenderAndNumber.SingularNeuter);

        tasksCompletedCountText.text = $"{tasksCompletedCount}";
        tasksCompletedCountLabelText.UpdateText(tasksCompletedCount > 1 ? GenderAndNumber.PluralNeuter : GenderAndNumber.SingularNeuter);

        // The rate is multiplied by 100 and formatted with no decimals, e.g. 0.456 shows "46%".
        activityRateText.text = $"{CrewManager.Instance.GetAverageActivityRate() * 100:0}%";

        ratingPanel.UpdateInterface(ScoreManager.Instance.GetEfficiencyRating());
    }

    private void GameManager_OnPhaseChanged(GamePhase phase)
    {
        if (phase == GamePhase.Morning)
        {
            tasksCompletedCount = 0;
        }
    }

    private void InteractableManager_OnInteractableInteracted(InteractableDynamic interactable)
    {
        tasksCompletedCount++;
    }

    

    // Start is called before the first frame update
    void Start()
    {
        GameManager.Instance.PhaseChanged += GameManager_OnPhaseChanged;
        InteractableManager.Instance.InteractableInteracted += InteractableManager_OnInteractableInteracted;
    }

    private void OnEnable()
    {
        UpdateInterface();
    }
}
