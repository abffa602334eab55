/*
 * Invokes an Inspector-assigned UnityEvent on each enable, either at once when Delay is zero or
 * after Delay seconds through a coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ExecuteOnEnable : MonoBehaviour
{
    public UnityEvent ExeOnEnable;
    public float Delay = 0f;
    void OnEnable()
    {
        if (Delay == 0)
        {
            ExeOnEnable?.Invoke();   
            return;
        }
        
        StartCoroutine(Execute());
    }

    private IEnumerator Execute()
    {
        yield return new WaitForSeconds(Delay);
        ExeOnEnable?.Invoke(); 
    }

    private void OnDisable()
    {
        // Cancels a pending delayed invoke so it cannot fire after disable.
        StopAllCoroutines();
    }
}
