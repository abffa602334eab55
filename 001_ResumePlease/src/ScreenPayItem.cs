/*
 * One row in the phone's bill or shop list. ItemSetUp copies the config, its ID and its after-pay
 * effect names, then fills whichever UI fields are assigned. A pay click sends OnClickPayBill with
 * the row itself as ToPayItem, and DormScreenUIController passes it on to DormBillContext.Pay.
 * Once AfterPaidItemUIChange runs, the row stops sending pay requests.
 */
using System.Collections.Generic;
using Basic;
using DG.Tweening;
using Newtonsoft.Json;
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.Interview.Helpers;
using ResumePlease.Utils;
using UnityEngine;
using TMPro;
using UnityEngine.Serialization;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

public class ScreenPayItem : MonoBehaviour
{
    [Header("账单UI和交互")]
    [SerializeField]
    private PayButtonHandler payButtonHandler; // 购物按钮

    [SerializeField] private TextMeshProUGUI itemNameText; // 物品名文本

    [SerializeField] private TextMeshProUGUI billText; // 账单文本

    [SerializeField] private TextMeshProUGUI descriptionText; // 描述文本

    [SerializeField] private TextMeshProUGUI dateText; // 日期
    [SerializeField] private Image itemThumbnail; // 物品缩略图

    [SerializeField] private RawImage onPayButtonClickImage; // 当点击pay按钮时的出现图片的渐变动画

    [FormerlySerializedAs("IDEventName")]
    public List<string> afterPayIDEventName;

    [HideInInspector] public ItemToPayConfig itemToPayConfig;
    
    /// <summary>
    /// These read through itemToPayConfig, so they can be used only after ItemSetUp.
    /// </summary>
    public int bill => itemToPayConfig.bill;
    public string itemName => itemToPayConfig.name.Value;
    public string description => itemToPayConfig.description.Value;

    public string ID;

    private float buttonClickTime = 0.1f;

    /// <summary>
    /// Starts true and is cleared only by AfterPaidItemUIChange. Rows are rebuilt rather than
    /// reset, so each new row is payable until it is checked.
    /// </summary>
    private bool canPay = true;

    private int amount;

    void Start()
    {
    }

    void Update()
    {
    }


    public void OnItemSelected()
    {
        // Sends the row component itself, so listeners can read its config and ID.
        var message = new Dictionary<string, object> { { "ToPayItem", this } };
        EventManager.Instance.TriggerEvent("OnItemSelected", message);
    }

    public void OnPayButtonClicked()
    {
        // 玩家点击购买按钮时，发布购买事件
        if (canPay)
        {
            var message = new Dictionary<string, object> { { "ToPayItem", this } };
            EventManager.Instance.TriggerEvent("OnClickPayBill", message);
        }
    }

    // 将数据填入账单
    public void ItemSetUp(ItemToPayConfig itemToPayConfigInput)
    {
        itemToPayConfig = itemToPayConfigInput;
        ID = itemToPayConfig.GetID();
        afterPayIDEventName = itemToPayConfig.afterPayEffectName;
        ItemUITextSetUP();
    }

    public void ItemUITextSetUP()
    {
        if (itemNameText != null)
        {
            itemNameText.SetLocalizationLabel(itemToPayConfig.name);
        }

        if (billText != null)
        {
            // Shows the bill followed by P, so a bill of 120 reads 120P.
            billText.text = $"{itemToPayConfig.bill}P";
        }

        if (descriptionText != null)
        {
            descriptionText.SetLocalizationLabel(itemToPayConfig.description);
        }

        if (itemThumbnail != null)
        {
            itemThumbnail.sprite = itemToPayConfig.thumbnail;
        }

        if (dateText != null)
        {
            // Shows the current day's date, not a date stored on the item.
            dateText.text = DateTimeHelper.GetDateString(SingletonEntity<GameSaveManager>.Instance.GameData.currentDay);
        }
    }

    public void AfterPaidItemUIChange()
    {
        canPay = false;
        if (payButtonHandler != null)
        {
            // Calls the pay button handler's OnButtonClick directly, without any click from the
            // player.
            payButtonHandler.OnButtonClick();
        }
    }
}
