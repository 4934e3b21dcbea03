/*
 * Shows the day's food balance whenever the recap is enabled, using the food held at the start of
 * the day, the food the crew ate today, and the food held now. The morning amount is captured in
 * Start and on each Morning phase change. The obtained amount is derived from these values rather
 * than tracked.
 */
using UnityEngine;
using TMPro;

public class RecapFoodInterface : MonoBehaviour
{

    public TMP_Text previousDayFoodAmountText;

    public TMP_Text obtainedFoodAmountText;
    public LocalizedTMP obtainedFoodLabelText;

    public TMP_Text consumedFoodAmountText;
    public LocalizedTMP consumedFoodLabelText;

    public TMP_Text remainingFoodAmountText;
    public LocalizedTMP remainingFoodLabelText;
    public LocalizedTMP remainingDaysAvailable;

    /// <summary>
    /// Food in the inventory at the last Morning phase, or at Start before any Morning has
    /// occurred.
    /// </summary>
    private int _morningFoodAmount = 0;
    
    /// <summary>
    /// Updates the recap panel.
    /// </summary>
    private void UpdateInterface()
    {
        int current_food_amount = GameManager.Instance.resourceInventory.GetResourceAmount(ResourceType.Food);

        previousDayFoodAmountText.text = $"{_morningFoodAmount}";

        // Obtained food is reconstructed as current stock plus what was eaten minus the morning
        // stock, e.g. 10 now, 4 eaten and 8 in the morning gives +6.
        int obtained_food = current_food_amount + CrewManager.Instance.foodConsumedToday - _morningFoodAmount;
        obtainedFoodAmountText.text = $"+{obtained_food}";
        obtainedFoodLabelText.UpdateText(obtained_food > 1 ? GenderAndNumber.PluralNeuter : GenderAndNumber.SingularNeuter);

        consumedFoodAmountText.text = $"-{CrewManager.Instance.foodConsumedToday}";
        consumedFoodLabelText.UpdateText(CrewManager.Instance.foodConsumedToday > 1 ? GenderAndNumber.PluralNeuter : GenderAndNumber.SingularNeuter);

        remainingFoodAmountText.text = $"{current_food_amount}/{GameManager.Instance.gameSettings.maxFood}";
        remainingFoodLabelText.UpdateText(current_food_amount > 1 ? GenderAndNumber.PluralNeuter : GenderAndNumber.SingularNeuter);

        // Days left is integer division of the stock by the available crew, with a divisor of 1
        // when no unit is available; e.g. 7 food and 3 units gives 2 days, and 7 food with no
        // units gives 7.
        int nb_days_available = current_food_amount / (CrewManager.Instance.availableUnitCount == 0 ? 1 : CrewManager.Instance.availableUnitCount);
        remainingDaysAvailable.UpdateText($"{nb_days_available}", nb_days_available > 1 ? GenderAndNumber.PluralNeuter : GenderAndNumber.SingularNeuter);
    }

    private void GameManager_OnPhaseChanged(GamePhase phase)
    {
        if (phase == GamePhase.Morning)
        {
            _morningFoodAmount = GameManager.Instance.resourceInventory.GetResourceAmount(ResourceType.Food);
        }
    }
    
    // Start is called before the first frame update
    void Start()
    {
        GameManager.Instance.PhaseChanged += GameManager_OnPhaseChanged;
        _morningFoodAmount = GameManager.Instance.resourceInventory.GetResourceAmount(ResourceType.Food);
    }

    private void OnEnable()
    {
        UpdateInterface();
    }
}
