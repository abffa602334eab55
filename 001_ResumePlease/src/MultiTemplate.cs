/*
 * Keeps one GameObject of Templates active and remembers its index in Current.
 */
using UnityEngine;

public class MultiTemplate : MonoBehaviour
{
    public GameObject[] Templates;
    public int Current;

    // 设置指定索引的模板为激活状态
    public GameObject SetActiveTemplate(int index)
    {
        for (int i = 0; i < Templates.Length; i++)
        {
            Templates[i].SetActive(i == index);
        }
        // An out-of-range index deactivates every template, stores the index, then throws on the
        // lookup.
        this.Current = index;

        return Templates[Current];
    }

    // 获取当前激活的模板
    public GameObject GetActiveTemplate()
    {
        return Templates[Current];
    }
}
