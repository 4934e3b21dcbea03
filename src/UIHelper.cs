using UnityEngine;
using UnityEngine.UI;

public static class UIHelper
{
    /// <summary>
    /// Rebuilds the layout of every RectTransform below the transform, children first.
    /// </summary>
    public static void RebuildAllChildrenLayouts(Transform transform)
    {
        foreach (Transform child in transform)
        {
            RebuildAllChildrenLayouts(child);
        }
        if (transform is RectTransform rect_transform)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect_transform);
        }
    }
}
