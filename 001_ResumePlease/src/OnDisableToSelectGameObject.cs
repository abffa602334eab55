/*
 * Acts only when the current device kind is Gamepad. Null entries and inactive objects are
 * skipped, the search stops at the first match, and the selection stays unchanged if no entry
 * qualifies.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BrabeLio;

// 当本对象禁用时，将onDisableToSelect中第一个激活的GameObject设为EventSystem的当前选中对象。
// Warning：！！！该类只能用于Gamepad环境中使用。！！！
public class OnDisableToSelectGameObject : MonoBehaviour
{
    [Header("onDisable")] 
    public List<GameObject> onDisableToSelect;
    
    private void OnDisable()
    {
        if (SingletonGlobalBehaviour<GameInputController>.Instance.CurrentDeviceKind != InputDeviceKind.Gamepad)
        {
            return;
        }
        
        foreach (GameObject o in onDisableToSelect)
        {
            if(o != null && o.activeInHierarchy)
            {
                EventSystem.current.SetSelectedGameObject(o);
                return;
            }
        }
    }
}
