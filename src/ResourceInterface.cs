/*
 * Shows one resource's inventory count, padded to two digits (5 shows "05"), and refreshes it when
 * the inventory reports a change for that resource type. The food counter pulses while the stock
 * is below the available crew count, e.g. 2 food for 3 units.
 */
using TMPro;
using UnityEngine;

public class ResourceInterface : MonoBehaviour
{
    public TMP_Text countText;
    public Animator animator;

    [Space]
    public Resource_ScriptableObject resourceSO;

    private void UpdateInterface()
    {
        int resource_amount = GameManager.Instance.resourceInventory.GetResourceAmount(resourceSO.resourceType);

        countText.text = string.Format("{0:D2}", resource_amount);

        SetPulsationActive(resourceSO.resourceType == ResourceType.Food && resource_amount < CrewManager.Instance.availableUnitCount);
    }

    private void SetPulsationActive(bool is_pulsating)
    {
        animator.SetBool("IsPulsating", is_pulsating);
    }

    private void GameManager_OnResourceInventoryUpdated(ResourceType resource_type)
    {
        if (resource_type == resourceSO.resourceType)
        {
            UpdateInterface();
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        GameManager.Instance.resourceInventory.ResourceInventoryUpdated += GameManager_OnResourceInventoryUpdated;
        UpdateInterface();
        // Keeps the animator's state, including the pulsing, when the object is disabled.
        animator.keepAnimatorStateOnDisable = true;
    }
}
