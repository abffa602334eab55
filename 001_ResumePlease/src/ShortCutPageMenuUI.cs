/*
 * Selects the first key bind table's button first and links the top button's down navigation to
 * it.
 */
using ResumePlease.UI.Start;
using UnityEngine;
using UnityEngine.UI;

public class ShortCutPageMenuUI :MenuUI
{
    [SerializeField] private Button _topNavigationButton;

    public override GameObject GetFirstSelected()
    {
        //返回按鈕
        KeyBindTable keyBindTable = GetComponent<KeyBindGroupUI>().KeyBindTables[0];
        // Navigation is a struct, so the edited copy must be assigned back.
        Navigation navigation = _topNavigationButton.navigation;
        //鍵位設置按鈕
        navigation.selectOnDown = keyBindTable.BindButton;
        _topNavigationButton.navigation = navigation;
        
        return keyBindTable.BindButton.gameObject;
    }
}
