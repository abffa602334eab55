/*
 * Runs on every enable. ActiveToggles lists the group's toggles that are on, and only when that
 * list is empty is the first Toggle found on or under the group, in hierarchy order, switched on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// 保证每次enable时都会有一个toggle被选中
[RequireComponent(typeof(ToggleGroup))]
public class ToggleGroupEnableSelectFirst : MonoBehaviour
{
    private ToggleGroup toggleGroup;
    
    void Awake()
    {
        toggleGroup = GetComponent<ToggleGroup>();
    }

    void OnEnable()
    {
        if (toggleGroup == null)
            return;

        if (toggleGroup.ActiveToggles().ToList().Count == 0)
        {
            Toggle firstToggle = toggleGroup.GetComponentsInChildren<Toggle>().FirstOrDefault();
            if (firstToggle != null)
            {
                firstToggle.isOn = true;
            }
        }
    }
}
