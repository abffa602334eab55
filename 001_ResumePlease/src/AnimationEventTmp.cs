/*
 * Watches layer 0 of this object's Animator and activates the next object once the current state
 * has started and reached the end of its first loop.
 */
using UnityEngine;

public class AnimationEventTmp : MonoBehaviour
{
    
    public GameObject next;

    private Animator _animator;

    private bool start;
    
    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    void shownext()
    {
        next.SetActive(true);
    }

    private void Update()
    {
        if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime>0)
        {
            start = true;
        }

        if (start)
        {
            if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            {
                shownext();
                start = false;
            }
        }
    }
}
