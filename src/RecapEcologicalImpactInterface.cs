/*
 * Fills the ecological section of the end-of-day recap each time the panel is enabled. It reads
 * the day's action counters from ScoreManager and multiplies them by the per-action amounts in the
 * game settings. OnEnable calls UpdateInterface, which sets the previous and current totals, shows
 * or hides each breakdown row, picks an impact title and description from the penalty level, and
 * passes the rating to the rating panel if one is assigned. The previous total is captured in
 * Start and again whenever the phase changes to LateEvening, so it holds the score from the end of
 * the previous day.
 */
using UnityEngine;
using TMPro;

public class RecapEcologicalImpactInterface : MonoBehaviour
{
    public GameSettings_ScriptableObject gameSettings;

    public TMP_Text previousDayScoreAmountText;
    public TMP_Text landingScoreAmountText;
    [Space]
    public TMP_Text treesCutDownScoreAmountText;
    public LocalizedTMP treesCutDownLabelText;
    [Space]
    public TMP_Text treesPlantedScoreAmountText;
    public LocalizedTMP treesPlantedLabelText;
    [Space]
    public TMP_Text rocksDestroyedScoreAmountText;
    public LocalizedTMP rocksDestroyedLabelText;
    [Space]
    public TMP_Text pollutionCleanedScoreAmountText;
    public LocalizedTMP pollutionCleanedLabelText;
    [Space]
    public TMP_Text currentScoreAmountText;
    [Space]
    public TMP_Text impactTitle;
    public TMP_Text impactDescription;

    public string ecologicalImpactTitleLocalizationPath;
    public string badEcologicalImpactLocalizationPath;
    public Color badEcologicalImpactColor;
    public string goodEcologicalImpactLocalizationPath;
    public Color goodEcologicalImpactColor;

    [Space]
    public RatingPanelInterface ratingPanel;

    /// <summary>
    /// Ecological score at the last snapshot, shown as the recap's starting value; written in Start
    /// and on each LateEvening phase change.
    /// </summary>
    private int _lastDayScore = 0;

    /// <summary>
    /// Updates the recap panel.
    /// </summary>
    private void UpdateInterface()
    {
        previousDayScoreAmountText.text = $"{_lastDayScore}";

        // The landing row and the breakdown rows below each hide their parent object when they
        // have nothing to show, so only today's contributions appear.
        UpdateLandingText();

        UpdateTreesCutDownText();
        UpdateDestroyedRocksText();
        UpdateTreesPlantedText();
        UpdatePollutionCleanedText();

        currentScoreAmountText.text = $"{ScoreManager.Instance.currentEcologicalScore}";

        UpdateEcologicalImpactText();
        // The null-conditional skips the rating update when no rating panel is assigned.
        ratingPanel?.UpdateInterface(ScoreManager.Instance.GetEcologicalRating());

        // Runs after the description's text and colour have been set, so the object is switched
        // off and on again with its final content.
        StartCoroutine(UpdateLateFrame());

    }

    /// <summary>
    /// Updates the ecological score text with the score obtained for landing.
    /// </summary>
    private void UpdateLandingText()
    {
        // The row appears only when the player landed today and the zone linked to the loaded
        // level gives a nonzero landing score; a zero score hides the row even after a landing.
        if (ScoreManager.Instance.landedToday && LevelManager.Instance.currentLoadedLevel.linkedZone.landingScore != 0)
        {
            landingScoreAmountText.transform.parent.gameObject.SetActive(true);
            landingScoreAmountText.text = $"{LevelManager.Instance.currentLoadedLevel.linkedZone.landingScore}";
        }
        else
        {
            landingScoreAmountText.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Updates the ecological score text with the score obtained in regards to cut down trees.
    /// </summary>
    private void UpdateTreesCutDownText()
    {
        if (ScoreManager.Instance.treesCutDownTodayAmount > 0)
        {
            treesCutDownScoreAmountText.transform.parent.gameObject.SetActive(true);
            // Row total is the count times the per-tree amount from the settings, e.g. 3 trees
            // with an amount of 4 shows 12; this row prints the product as it is, while the
            // planted and cleaned rows prefix a plus sign.
            treesCutDownScoreAmountText.text = $"{ScoreManager.Instance.treesCutDownTodayAmount * gameSettings.treeCutDownScoreAmount}";
            // The doubled braces keep a literal {0} placeholder and append the count in brackets,
            // e.g. "{0} (3)"; the plural form is picked only for counts above 1, so a count of 1
            // takes the singular.
            treesCutDownLabelText.UpdateTextWithFormat($"{{0}} ({ScoreManager.Instance.treesCutDownTodayAmount})", ScoreManager.Instance.treesCutDownTodayAmount > 1 ? GenderAndNumber.PluralNeuter : GenderAndNumber.SingularNeuter);
        }
        else
        {
            treesCutDownScoreAmountText.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Updates the ecological score text with the score obtained in regards to destroyed rocks.
    /// </summary>
    private void UpdateDestroyedRocksText()
    {
        if (ScoreManager.Instance.rockDestroyedTodayAmount > 0)
        {
            rocksDestroyedScoreAmountText.transform.parent.gameObject.SetActive(true);
            // Same pattern as the cut-trees row: the count times the per-rock amount, printed
            // without a prefixed sign.
            rocksDestroyedScoreAmountText.text = $"{ScoreManager.Instance.rockDestroyedTodayAmount * gameSettings.rockDestroyedScoreAmount}";
            rocksDestroyedLabelText.UpdateTextWithFormat($"{{0}} ({ScoreManager.Instance.rockDestroyedTodayAmount})", ScoreManager.Instance.rockDestroyedTodayAmount > 1 ? GenderAndNumber.PluralNeuter : GenderAndNumber.SingularNeuter);
        }
        else
        {
            rocksDestroyedScoreAmountText.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Updates the ecological score text with the score obtained in regards to replanted trees.
    /// </summary>
    private void UpdateTreesPlantedText()
    {
        if (ScoreManager.Instance.treesPlantedTodayAmount > 0)
        {
            treesPlantedScoreAmountText.transform.parent.gameObject.SetActive(true);
            // The planted total gets a leading plus sign, e.g. 2 trees with an amount of 5 shows
            // "+10".
            treesPlantedScoreAmountText.text = $"+{ScoreManager.Instance.treesPlantedTodayAmount * gameSettings.treePlantedScoreAmount}";
            treesPlantedLabelText.UpdateTextWithFormat($"{{0}} ({ScoreManager.Instance.treesPlantedTodayAmount})", ScoreManager.Instance.treesPlantedTodayAmount > 1 ? GenderAndNumber.PluralNeuter : GenderAndNumber.SingularNeuter);
        }
        else
        {
            treesPlantedScoreAmountText.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Updates the ecological score text with the score obtained in regards to cleaned pollution.
    /// </summary>
    private void UpdatePollutionCleanedText()
    {
        if (ScoreManager.Instance.pollutionCleanedTodayAmount > 0)
        {
            pollutionCleanedScoreAmountText.transform.parent.gameObject.SetActive(true);
            // Same pattern as the planted row: the count times the per-cleaning amount, with a
            // leading plus sign.
            pollutionCleanedScoreAmountText.text = $"+{ScoreManager.Instance.pollutionCleanedTodayAmount * gameSettings.pollutionCleanedScoreAmount}";
            pollutionCleanedLabelText.UpdateTextWithFormat($"{{0}} ({ScoreManager.Instance.pollutionCleanedTodayAmount})", ScoreManager.Instance.pollutionCleanedTodayAmount > 1 ? GenderAndNumber.PluralNeuter : GenderAndNumber.SingularNeuter);
        }
        else
        {
            pollutionCleanedScoreAmountText.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Updates the ecological impact text.
    /// </summary>
    private void UpdateEcologicalImpactText()
    {
        // The penalty level picks both texts: the title key is the base path with the level
        // appended, e.g. a level of -2 appends "-2".
        int penalty_level = ScoreManager.Instance.GetEcologicalPenaltyLevel();

        string title_localization_path = $"{ecologicalImpactTitleLocalizationPath}{penalty_level}";
        impactTitle.text = I2.Loc.LocalizationManager.GetTranslation(title_localization_path);

        // Zero and positive levels share one good description and colour; each negative level gets
        // its own description key, built the same way as the title key.
        if (penalty_level >= 0)
        {
            impactDescription.text = I2.Loc.LocalizationManager.GetTranslation(goodEcologicalImpactLocalizationPath);
            impactDescription.color = goodEcologicalImpactColor;
        }
        else
        {
            impactDescription.color = badEcologicalImpactColor;
            string localization_path = $"{badEcologicalImpactLocalizationPath}{penalty_level}";
            impactDescription.text = I2.Loc.LocalizationManager.GetTranslation(localization_path);
        }
    }

    /// <summary>
    /// Fired when the game phase changes.
    /// </summary>
    /// <param name="phase">The current GamePhase state.</param>
    private void GameManager_OnPhaseChanged(GamePhase phase)
    {
        // LateEvening is the phase RecapInterface assigns when a next-day or next-level button is
        // pressed, so the next recap's previous value is the score at the end of this day.
        if (phase == GamePhase.LateEvening)
        {
            _lastDayScore = ScoreManager.Instance.currentEcologicalScore;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        GameManager.Instance.PhaseChanged += GameManager_OnPhaseChanged;
        // Initial baseline, so a recap has a previous value before any LateEvening has occurred.
        _lastDayScore = ScoreManager.Instance.currentEcologicalScore;
    }

    private void OnEnable()
    {
        // The panel is rebuilt on every activation, so its values reflect the state at the moment
        // it is shown.
        UpdateInterface();
    }

    /// <summary>
    /// Deactivates the impact description for one frame; yield return null resumes on the next
    /// frame, where the description is activated again.
    /// </summary>
    private System.Collections.IEnumerator UpdateLateFrame()
    {
        impactDescription.gameObject.SetActive(false);

        yield return null;

        impactDescription.gameObject.SetActive(true);
    }
}
