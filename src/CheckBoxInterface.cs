/*
 * Shows or hides its check mark child to mark a selection.
 */
using UnityEngine;

public class CheckBoxInterface : MonoBehaviour
{
    public GameObject checkMark;

    public void SetSelected(bool is_selected)
    {
        checkMark.SetActive(is_selected);
    }
}
