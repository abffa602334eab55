/*
 * Rebuilds the parent layout whenever the watched text changes, and once on each enable, by
 * listening to TextMesh Pro's global text-changed event.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// TMP テキスト変更時に親の LayoutGroup を再計算させるヘルパー。
/// </summary>
public class TMPParentLayoutRefresher : MonoBehaviour
{
    public TextMeshProUGUI tmp;
    public RectTransform parentToRebuild;

    void Awake()
    {
        if (!tmp) tmp = GetComponent<TextMeshProUGUI>();
        if (!parentToRebuild && transform.parent) parentToRebuild = transform.parent as RectTransform;
    }

    void OnEnable()
    {
        // The event is global, so it is removed in OnDisable, and OnTMPChanged filters by sender.
        TMPro_EventManager.TEXT_CHANGED_EVENT.Add(OnTMPChanged);
        StartCoroutine(DeferredRebuild());
    }

    void OnDisable()
    {
        TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(OnTMPChanged);
    }

    void OnTMPChanged(UnityEngine.Object obj)
    {
        if (obj == tmp)
            StartCoroutine(DeferredRebuild());
    }

    IEnumerator DeferredRebuild()
    {
        // Apart from this break there is no yield, so the whole rebuild runs in the same frame
        // StartCoroutine is called.
        if (!parentToRebuild) yield break;
        var lg = parentToRebuild.GetComponent<LayoutGroup>();
        if (lg) lg.SetLayoutHorizontal();
        if (lg) lg.SetLayoutVertical();
        LayoutRebuilder.ForceRebuildLayoutImmediate(parentToRebuild);
    }
}
