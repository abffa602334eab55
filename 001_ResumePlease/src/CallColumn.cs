/*
 * Each of the three private methods switches on one assigned object: the column, the people object
 * or the button.
 */
using UnityEngine;

public class CallColumn : MonoBehaviour
{
    public GameObject column;
    public GameObject people;
    public GameObject BUTTON;
    
    
    void Callcolumn()
    {
        column.SetActive(true);
    }

    void CallPeopleHead()
    {
        people.SetActive(true);
    }

    void CallButton()
    {
        BUTTON.SetActive(true);
    }
}
