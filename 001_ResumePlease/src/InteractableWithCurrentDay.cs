/*
 * Makes the Selectable interactable only once the saved current day reaches dayIndex. For example,
 * with dayIndex 3 it is locked on day 2 and usable from day 3; this is checked once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using ResumePlease;

public class InteractableWithCurrentDay : MonoBehaviour
{
    [SerializeField] private Selectable selectable;
    [SerializeField] private int dayIndex;
    
    private void Start()
    {
        if(selectable == null)
            return;

        selectable.interactable = GameSaveManager.Instance.GameData.currentDay >= dayIndex;
    }
}
