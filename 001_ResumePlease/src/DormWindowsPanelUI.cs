/*
 * When the window is clicked, moves movingObject to x 0, keeping its y, then pops the top UI
 * panel.
 */
using ResumePlease;
using GardeRen;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using UnityEngine;

public class DormWindowsPanelUI : GameUIPanelBhv
{
    [SerializeField] private RectTransform movingObject;

    public override UIPanelEnum PanelType
    {
        // Always reports DormWindows, whatever is stored in the field.
        get => UIPanelEnum.DormWindows;
        set => _panelType = value;
    }
    protected override void Awake()
    {
        base.Awake();
    }
    public void OnClickWindow()
    {
        if (movingObject != null)
        {
            Vector2 newPos = new Vector2(0, movingObject.anchoredPosition.y);
            movingObject.anchoredPosition = newPos;
        }
        GameUIManager.Instance.PopPanel();
    }
}
