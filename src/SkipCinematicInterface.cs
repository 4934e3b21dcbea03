/*
 * Lets the player skip the morning cinematic by holding a click. While the click is held, a fill
 * image grows toward full over CinematicManager's press duration and the canvas group fades in.
 * Releasing the click resets the fill and fades the group out. Reaching a full fill calls
 * SkipSequence. Updating is switched on at the MorningCinematic phase and switched off by FadeOut,
 * which runs on any other phase or on a skip.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipCinematicInterface : MonoBehaviour
{
    [Tooltip("The time it takes for the skip icon to fade out.")]
    public float durationToFadeOut = 0.5f;
    public Image skipImage;

    private CanvasGroup _canvasGroup;

    private float _skipPercentage;

    /// <summary>
    /// Gates both Update and FadeOut; FadeOut returns early when this is already false, so the
    /// fade-out starts only once.
    /// </summary>
    private bool _shouldUpdate;

    /// <summary>
    /// Triggered when the phase is updated.
    /// </summary>
    /// <param name="phase">The current GamePhase state.</param>
    private void GameManager_OnPhaseChanged(GamePhase phase)
    {
        if (phase == GamePhase.MorningCinematic)
        {
            _shouldUpdate = true;
            _canvasGroup.alpha = 0;
            _skipPercentage = 0;
        }
        else
        {
            FadeOut();
        }
    }

    /// <summary>
    /// Fades out the canvas group.
    /// </summary>
    private void FadeOut()
    {
        if (!_shouldUpdate)
        {
            return;
        }

        _shouldUpdate = false;

        DoTweenHelpers.AlphaTo(_canvasGroup, 0, durationToFadeOut);
    }

    /// <summary>
    /// Skips the current cinematic.
    /// </summary>
    private void SkipCinematic()
    {
        FadeOut();

        CinematicManager.Instance.SkipSequence();
    }

    // Start is called before the first frame update
    void Start()
    {
        GameManager.Instance.PhaseChanged += GameManager_OnPhaseChanged;
        _canvasGroup = GetComponent<CanvasGroup>();
        _canvasGroup.alpha = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (!_shouldUpdate)
        {
            return;
        }

        if (InputManager.Instance.isClicking)
        {
            // Progress adds frame time divided by the press duration and is clamped at 1; e.g.
            // with a press duration of 2, each 0.1 s held adds 0.05. The clamp makes the exact
            // equality test below reachable.
            _skipPercentage = Mathf.Min(_skipPercentage + Time.deltaTime / CinematicManager.Instance.pressDurationToSkip, 1);
            _canvasGroup.alpha = Mathf.Min(_canvasGroup.alpha + Time.deltaTime / durationToFadeOut, 1);

            skipImage.fillAmount = _skipPercentage;
            if (_skipPercentage == 1)
            {
                SkipCinematic();
            }
        }
        else
        {
            _skipPercentage = 0;
            _canvasGroup.alpha = Mathf.Max(_canvasGroup.alpha - Time.deltaTime / durationToFadeOut, 0);
        }
    }
}
