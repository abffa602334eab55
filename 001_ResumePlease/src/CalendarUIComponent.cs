/*
 * Fills a calendar grid with day numbers and stamps. Each time the panel is enabled, it waits
 * until the dorm context singleton exists and reports init. It then numbers the cells from 1 in
 * list order and marks the cell whose day equals the first assessment level's day as probation.
 * Every other cell looks up the saved settlement for its day and shows the calendar icon
 * configured for that settlement's rating, hiding the stamp when the day has no settlement.
 */
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

public class CalendarGridCellUIComponent : ResumePlease.GameUIComponentBhv
{
    public GameObject probabtion;
    public Image stampPlace;
    public TextMeshProUGUI dayText;
    public void Setup(int day, bool isProbation)
    {

        dayText.text = day.ToString();
        probabtion.SetActive(isProbation);

        // Probation cells hide the stamp; other cells show it until the settlement lookup below
        // decides.
        stampPlace.gameObject.SetActive(!isProbation);
        var settlementModel = SingletonEntity<ResumePlease.GameSaveManager>.Instance.GameData.settlementHistories.Find(item => item.day == day);
        if (settlementModel == null)
        {
            stampPlace.sprite = null;
            stampPlace.gameObject.SetActive(false);
            return;
        }
        // Takes the icon of the first calendarIcon entry whose rating matches; a null icon keeps
        // whatever sprite the cell already had.
        var imageSprite = ResumePlease.GameManager.Setting.dormGameConfig.calendarIcon.Find(item => item.rating == settlementModel.rating).icon;
        if (imageSprite != null)
        {
            stampPlace.sprite = imageSprite;
        }
    }
}
public class CalendarUIComponent : ResumePlease.GameUIComponentBhv
{
    public List<CalendarGridCellUIComponent> grids = new List<CalendarGridCellUIComponent>();
    public Button closeButton;

    protected override void Awake()
    {
        closeButton.onClick.AddListener(() => gameObject.SetActive(false));
    }
    protected override void OnEnable()
    {
        // Runs on every enable, so reopening the calendar redraws all cells from the current save
        // data.
        StartCoroutine(WaitForInstance());
    }

    private IEnumerator WaitForInstance()
    {
        while (!SingletonEntity<ResumePlease.DormSystem.DormContext>.HasInstance() || !SingletonEntity<ResumePlease.DormSystem.DormContext>.Instance.init)
        {
            yield return null;
        }
        Init();
    }
    private void Init()
    {
        var levelConfig = SingletonEntity<ResumePlease.GameConfigManager>.Instance.levelList.Find(item => item.assessment);
        if (levelConfig == null)
        {
            throw new System.Exception("没有找到评估关卡配置");
        }
        int startDay = 1;
        for (int i = 0; i < grids.Count; i++)
        {
            var item = grids[i];
            // Example: with the assessment level on day 7, index 6 gets day 7 and the probation
            // marker.
            if (startDay + i == levelConfig.day)
            {
                item.Setup(i + startDay, true);
            }
            else
            {
                item.Setup(i + startDay, false);
            }
        }
    }
    public override void OnCmpAwake()
    {
        base.OnCmpAwake();
    }
}
