using UnityEngine;

/// <summary>
/// A rating shown as stars.
/// </summary>
public class RatingPanelInterface : MonoBehaviour
{
    public CheckBoxInterface[] stars;

    /// <summary>
    /// Selects the first rating stars.
    /// </summary>
    public void UpdateInterface(int rating)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetSelected(i < rating);
        }
    }
}
