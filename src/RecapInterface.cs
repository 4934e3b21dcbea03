/*
 * Runs the end-of-day recap panel. It opens when the in-game UI state becomes Recapitulation,
 * decides which of its two buttons can be pressed and what the second one says, and can slide out
 * of view and back. The buttons hand control to GameManager, either through the evening dialogue
 * before the next day or directly to the next level. Start subscribes to the UI, phase and level
 * events before deactivating the panel, so the handlers stay registered while the panel is hidden.
 * The execution-order attribute makes this Start run after scripts that have the default order.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using I2.Loc;

[DefaultExecutionOrder(10)]
public class RecapInterface : MonoBehaviour
{
    public Button nextDayButton;
    public TMP_Text nextDayText;
    public Button nextLevelButton;
    public TMP_Text nextLevelText;

    public string nextDayLocalizationPath;
    public string nextAreaLocalizationPath;
    public string restartZoneLocalizationPath;
    public string leavePlanetLocalizationPath;

    [Space]
    public RectTransform topBar;

    public Image raycastBlocker;
    public AnimationCurve hideAnimationTransition;
    public AnimationCurve showAnimationTransition;
    public float hideTransitionDuration;

    public Animator dropDownAnimator;

    [Space]
    [Tooltip("This is played when the panel opens at the end of the day.")]
    public AudioAssetPlayer openAudioPlayer;
    [Tooltip("This is played when hiding the panel.")]
    public AudioAssetPlayer hideAudioPlayer;
    [Tooltip("This is played when showing the panel after being hidden.")]
    public AudioAssetPlayer showAudioPlayer;

    /// <summary>
    /// World Y of the panel and the blocker's alpha, both recorded in Start and restored when the
    /// panel is shown again.
    /// </summary>
    private float _baseYPosition;
    private float _baseRaycastBlockerAlpha;
    private bool _isHidden;

    /// <summary>
    /// Set from whether the loaded level's zone is onboarding; in the non-onboarding branch of
    /// OpenPanel, a true value keeps both buttons from becoming interactable.
    /// </summary>
    private bool _disableButtons;

    public void ToggleHideInterface()
    {
        _isHidden = !_isHidden;
        if (_isHidden)
        {
            // The target Y is the negated gap between the top bar's Y minus its rect height and
            // the panel's Y, divided by the parent canvas's Y scale; e.g. top bar at 500, height
            // 100, panel at 300 and scale 1 gives -100.
            transform.DOMoveY(-(topBar.position.y - topBar.rect.height - transform.position.y) / GetComponentInParent<Canvas>().transform.localScale.y, hideTransitionDuration).SetEase(hideAnimationTransition);
            SetRaycastBlockerAlpha(0);
            // While the panel is hidden the blocker stops catching UI raycasts, so clicks reach
            // what is behind it; showing the panel turns this back on.
            raycastBlocker.raycastTarget = false;
            // The IsUp animator flag follows the hidden state.
            dropDownAnimator.SetBool("IsUp", true);
            hideAudioPlayer.PlayAudioClip();
        }
        else
        {

            transform.DOMoveY(_baseYPosition, hideTransitionDuration).SetEase(showAnimationTransition);
            SetRaycastBlockerAlpha(_baseRaycastBlockerAlpha);
            raycastBlocker.raycastTarget = true;
            dropDownAnimator.SetBool("IsUp", false);
            showAudioPlayer.PlayAudioClip();
        }


    }

    private void SetRaycastBlockerAlpha(float alpha)
    {
        
        // Tweens only the alpha channel over the same duration as the slide, building a new Color
        // each step because Color is a struct.
        DOTween.To(() => raycastBlocker.color.a, (value) => raycastBlocker.color = new Color(raycastBlocker.color.r, raycastBlocker.color.g, raycastBlocker.color.b, value), alpha, hideTransitionDuration);
    }


    public void OnNextDayButtonPressed()
    {
        // Deactivates the panel and sets the phase to LateEvening before the evening dialogue
        // starts; the callback starts the next day only when the dialogue completes.
        gameObject.SetActive(false);
        GameManager.Instance.currentPhase = GamePhase.LateEvening;
        DialogueManager.Instance.StartEveningDialogue(() =>
        {
            gameObject.SetActive(false);
            GameManager.Instance.StartNextDay();
        }
        );
    }

    public void OnNextLevelButtonPressed()
    {
        gameObject.SetActive(false);
        GameManager.Instance.currentPhase = GamePhase.LateEvening;
        // Unlike the next-day path, no dialogue runs before the next level.
        GameManager.Instance.StartNextLevel();
    }


    private void InGameUIManager_OnStateChanged(InGameUIState state)
    {
        if (state == InGameUIState.Recapitulation)
        {
            OpenPanel();
        }
    }

    private void OpenPanel()
    {
        gameObject.SetActive(true);

        // Forces a canvas update and rebuilds the child layouts right after activation, so the
        // layout is computed immediately.
        Canvas.ForceUpdateCanvases();
        UIHelper.RebuildAllChildrenLayouts(transform);

        bool is_one_job_available = InteractableManager.Instance.IsAtLeastOneInteractableUsable();
        bool is_there_no_food = CrewManager.Instance.AreAllUnitsHungry();

        openAudioPlayer.PlayAudioClip();
        // Onboarding levels only relabel the next-level button; its interactable state stays as
        // the level-load handler left it.
        if (LevelManager.Instance.isCurrentLevelOnboarding)
        {
            nextLevelText.text = LocalizationManager.GetTranslation(nextAreaLocalizationPath);
        }
        else
        {
            // Next day requires at least one usable interactable and at least one unit that is not
            // hungry.
            nextDayButton.interactable = is_one_job_available && !is_there_no_food && !_disableButtons;

            // With all objectives done, the next-level button advances, and it reads as leaving
            // the planet on the last zone; otherwise it becomes a restart option only when the day
            // cannot continue, and is disabled if the day can continue.
            if (GameManager.Instance.AreAllObjectivesCompleted())
            {
                nextLevelButton.interactable = !_disableButtons;
                nextLevelText.text = LocalizationManager.GetTranslation(GameManager.Instance.IsLastZone() ? leavePlanetLocalizationPath : nextAreaLocalizationPath);
            }
            else
            {
                if (is_there_no_food || !is_one_job_available)
                {
                    nextLevelButton.interactable = !_disableButtons;
                    nextLevelText.text = LocalizationManager.GetTranslation(restartZoneLocalizationPath);
                }
                else
                {
                    nextLevelButton.interactable = false;
                    nextLevelText.text = LocalizationManager.GetTranslation(GameManager.Instance.IsLastZone() ? leavePlanetLocalizationPath : nextAreaLocalizationPath);
                }

            }
        }



        
    }

    private void GameManager_OnPhaseChanged(GamePhase phase)
    {
        if (phase == GamePhase.Morning)
        {
            // Each morning the next-day button is disabled and a hidden panel is slid back, so the
            // next recap opens in its shown position.
            nextDayButton.interactable = false;
            if (_isHidden)
            {
                ToggleHideInterface();
            }
        }
    }

    private void LevelManager_OnLateLevelLoaded(Level_ScriptableObject level_scriptable)
    {
        // Both buttons take the onboarding flag as their interactable state.
        _disableButtons = level_scriptable.linkedZone.IsOnBoarding();
        nextLevelButton.interactable = _disableButtons;
        nextDayButton.interactable = _disableButtons;
    }

    // Start is called before the first frame update
    void Start()
    {
        InGameUIManager.Instance.StateChanged += InGameUIManager_OnStateChanged;
        GameManager.Instance.PhaseChanged += GameManager_OnPhaseChanged;
        LevelManager.Instance.LateLevelLoaded += LevelManager_OnLateLevelLoaded;

        // Deactivated after subscribing, so the handlers keep receiving events while the panel is
        // hidden.
        gameObject.SetActive(false);

        nextDayText.text = LocalizationManager.GetTranslation(nextDayLocalizationPath);
        _baseYPosition = transform.position.y;
        _baseRaycastBlockerAlpha = raycastBlocker.color.a;
    }
}
