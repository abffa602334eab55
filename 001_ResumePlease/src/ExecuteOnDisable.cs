/*
 * Invokes an Inspector-assigned UnityEvent whenever this component or its GameObject is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class ExecuteOnDisable : MonoBehaviour
{
    public UnityEvent ExeOnDisable;
    
    private void OnDisable()
    {
        ExeOnDisable?.Invoke();
    }
}
