/*
 * Forces one immediate layout rebuild of this RectTransform when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class VerticalLayoutFixer : MonoBehaviour
{
    void Start()
    {
        // 强制重新计算布局
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }
}
