/*
 * Drives the dorm phone screen: a top bar with money, BI and date, and a content area that lists
 * bills, shop items, mail or forum topics depending on dormScreenState. Awake registers
 * EventManager listeners and Start subscribes to DormContext BI changes; OnDestroy removes all of
 * them. Pay requests arrive as OnClickPayBill from pay rows and are handed to DormBillContext.
 * Each OnPaySuccess refreshes the top bar and rebuilds the current list, so rows that can no
 * longer be paid are redrawn as paid. Every list refresh clears its parent and builds fresh rows
 * from save data and config.
 */
using System.Collections.Generic;
using Basic;
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.Interview.Helpers;
using ResumePlease.Table;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using GardeRen.Core.Singletons;
using BrabeLio.Extensions;

public class DormScreenUIController : MonoBehaviour
{
    /// <summary>
    /// Selects which list RefreshScreenUI builds. It is set in the inspector or through
    /// ChangeDormScreenState.
    /// </summary>
    [SerializeField] private DormScreenState dormScreenState;

    [Header("上边栏显示")] [SerializeField] private TextMeshProUGUI moneyText;

    [SerializeField] private TextMeshProUGUI BITitle;
    [SerializeField] private TextMeshProUGUI BIText;
    [SerializeField] private TextMeshProUGUI dateTimeText;

    [SerializeField] private ForumButtonToggle forumButtonToggle;

    [Header("商店物品顺序")]
    [SerializeField] private List<ItemToPaySo> manualItemOrder = new List<ItemToPaySo>();

    [FormerlySerializedAs("shopUIPanel")] [SerializeField]
    private GameObject homeUIPanel;

    [Header("论坛界面")]
    [SerializeField]
    private Transform forumTopicParent;
    [SerializeField]
    private GameObject forumTopicPrefabUI;
    [SerializeField]
    private GameObject forumTopicUIPanel;
    [SerializeField]
    private GameObject forumDetailUIPanel;

    [Header("账单、商店和邮件列表")]
    [SerializeField] private Transform payItemParent;
    [SerializeField] private ScreenPayItem payItemPrefab;
    [SerializeField] private Transform mailParent;
    [SerializeField] private MailButton mailButtonPrefab;

    /// <summary>
    /// Holds the exact delegate given to Subscribe so that OnDestroy can unsubscribe the same
    /// instance; a fresh lambda would not match it.
    /// </summary>
    private System.Action<Event_Dorm_BIChange> _onDormBIChange;
    
    
    private void Awake()
    {
        EventManager.Instance.StartListening("OnPaySuccess", OnPaySuccess);
        EventManager.Instance.StartListening("OnMoneyChange", RefreshMoneyUI);
        EventManager.Instance.StartListening("OnBIChange", RefreshBIUI);
        // OnPaySuccess has two listeners: the top-bar refresh above and a full rebuild of the
        // current list here.
        EventManager.Instance.StartListening("OnPaySuccess", RefreshScreenUI); // 对应监听shop引起的变化
        EventManager.Instance.StartListening("OnClickPayBill", OnClickPayBill);
    }

    private void OnDestroy()
    {
        // Each listener added in Awake and Start is removed here. Instance may already be null at teardown.
        EventManager.Instance?.StopListening("OnPaySuccess", OnPaySuccess);
        EventManager.Instance?.StopListening("OnMoneyChange", RefreshMoneyUI);
        EventManager.Instance?.StopListening("OnBIChange", RefreshBIUI);
        EventManager.Instance?.StopListening("OnPaySuccess", RefreshScreenUI);
        EventManager.Instance?.StopListening("OnClickPayBill", OnClickPayBill);
        if (SingletonEntity<DormContext>.HasInstance())
        {
            SingletonEntity<DormContext>.Instance.UnSubscribe(_onDormBIChange);
        }
    }

    void Start()
    {
        // 生成手机界面上方的钱数和日期
        RefreshMoneyUI(null);
        RefreshBIUI(null);
        RefreshDateTime(null);
        
        // The lambda is stored in the same expression that passes it to Subscribe. It ignores the
        // event payload and rereads BI from the save data.
        SingletonEntity<DormContext>.Instance.Subscribe<Event_Dorm_BIChange>(_onDormBIChange = (_) =>
        {
            RefreshBIUI(null);
        });
    }

    void Update()
    {
    }

    public void OnClickBackButton()
    {
        EventManager.Instance.TriggerEvent("DormChangeFromScreenToScene", null);
    }


    /// <summary>
    /// OnEnable runs after Awake and before Start on first activation, and again on every
    /// reactivation, so the list, money and BI are current whenever the screen is shown.
    /// </summary>
    public void OnEnable()
    {
        RefreshScreenUI(null);
        RefreshMoneyUI(null);
        RefreshBIUI(null);
    }

    public void ChangeDormScreenState(int dormScreenStateInput)
    {
        // There is no range check. A value outside the enum reaches the default branch of
        // RefreshScreenUI, which logs an error and builds nothing.
        dormScreenState = (DormScreenState)dormScreenStateInput; // 将整数转换为枚举
        RefreshScreenUI(null);
    }

    #region 顶部信息栏刷新UI

    // 刷新钱
    void RefreshMoneyUI(Dictionary<string, object> message)
    {
        moneyText.text = $"{SingletonEntity<GameSaveManager>.Instance.GameData.money}";
    }

    void OnClickPayBill(Dictionary<string, object> message)
    {
        // The message comes from ScreenPayItem.OnPayButtonClicked, which stores the row itself
        // under ToPayItem. The row's config is what DormBillContext.Pay receives.
        SingletonEntity<DormBillContext>.Instance.Pay(((ScreenPayItem)message["ToPayItem"]).itemToPayConfig);
    }

    void OnPaySuccess(Dictionary<string, object> message)
    {
        RefreshMoneyUI(null);
        RefreshBIUI(null);
    }

    void RefreshBIUI(Dictionary<string, object> message)
    {
        // BI is hidden through day 4 and shown from day 5: currentDay 4 hides both labels and
        // currentDay 5 shows them. The value text is updated either way.
        if (SingletonEntity<GameSaveManager>.Instance.GameData.currentDay <= 4)
        {
           BITitle.gameObject.SetActive(false);
           BIText.gameObject.SetActive(false);
        }
        else
        {
            BITitle.gameObject.SetActive(true);
            BIText.gameObject.SetActive(true);
        }
        BIText.text = SingletonEntity<GameSaveManager>.Instance.GameData.BI.ToString();
    }

    // 刷新天数
    void RefreshDateTime(Dictionary<string, object> message)
    {
        dateTimeText.text = DateTimeHelper.GetDateString(SingletonEntity<GameSaveManager>.Instance.GameData.currentDay);
    }

    #endregion

    #region 刷新界面UI

    /// <summary>
    /// 接受客户端数据（现在主要是账单界面），刷新不同手机界面
    /// </summary>
    public void RefreshScreenUI(Dictionary<string, object> messageInput)
    {
        Debug.Log("RefreshScreenUI");

        // Bill and Shop send OnDormScreenStateChange with the number of rows listed. Mail and Forum
        // send nothing.
        int itemCount = 0;
        var message = new Dictionary<string, object>();
        var bills = SingletonEntity<DormBillContext>.Instance;
        switch (dormScreenState)
        {
            case DormScreenState.Bill:
                // Bills and Shop both build rows through RefreshPayItems, and the row count it
                // returns is sent as itemCount.
                itemCount = RefreshPayItems(bills.Bills);
                message["itemCount"] = itemCount;
                EventManager.Instance.TriggerEvent("OnDormScreenStateChange", message);
                break;
            case DormScreenState.Shop:
                var shopItems = bills.ShopItems;
                // Sorts the ShopItems list in place before rows are built. With manualItemOrder
                // [A, B] and items C, B, A, the indices are int.MaxValue, 1 and 0, which gives A,
                // B, C. List.Sort is not stable, so unlisted items, which all share int.MaxValue,
                // have no guaranteed order among themselves.
                shopItems.Sort((a, b) => GetManualSortIndex(a).CompareTo(GetManualSortIndex(b)));
                itemCount = RefreshPayItems(shopItems);
                message["itemCount"] = itemCount;
                EventManager.Instance.TriggerEvent("OnDormScreenStateChange", message);
                break;
            case DormScreenState.Mail:
                RefreshMails();
                break;
            case DormScreenState.Forum:
                RefreshForum();
                break;
            default:
                Debug.LogError("The Dorm State is Wrong,Please Check Again");
                break;
        }
    }

    /// <summary>
    /// 账单或商品一行一个；付不了的（已付、已买）显示为已付
    /// </summary>
    private int RefreshPayItems(List<ItemToPayConfig> items)
    {
        // Old rows go first. Each new row is filled from its config, then switched to the paid
        // look when DormBillContext says it cannot be paid, which also stops that row from sending
        // pay requests.
        payItemParent.DestroyChildren();
        foreach (var item in items)
        {
            var row = Instantiate(payItemPrefab, payItemParent);
            row.ItemSetUp(item);
            if (!SingletonEntity<DormBillContext>.Instance.CanPay(item))
            {
                row.AfterPaidItemUIChange();
            }
        }
        // Returns the number of rows created, which equals the input count, unpayable rows
        // included.
        return items.Count;
    }

    /// <summary>
    /// 收到的邮件，一封一个按钮，按钮上是标题
    /// </summary>
    private void RefreshMails()
    {
        mailParent.DestroyChildren();
        var mailList = SingletonEntity<GameConfigManager>.Instance.mailList;
        // Mail buttons follow the order of mailModels in the save data. Each saved mail is matched
        // to its config by mailConfigID, and the title goes into the first TMP_Text found in the
        // button, inactive ones included.
        foreach (var mailSaveData in SingletonEntity<GameSaveManager>.Instance.GameData.mailModels)
        {
            var mail = mailList.Find(item => item.id == mailSaveData.mailConfigID);
            var button = Instantiate(mailButtonPrefab, mailParent);
            button.MailPanelSetup(mail);
            button.GetComponentInChildren<TMP_Text>(true).text = mail.title.Value;
        }
    }

    /// <summary>
    /// 到今天为止出现的话题；点一个打开它的详情
    /// </summary>
    private void RefreshForum()
    {
        forumTopicParent.DestroyChildren();
        int day = SingletonEntity<GameSaveManager>.Instance.GameData.currentDay;
        // Lists topics whose day is at or before currentDay, in config order; on day 3, topics for
        // days 1 to 3 appear.
        var topics = SingletonEntity<GameConfigManager>.Instance.GetConfigList<ForumItemConfig>().FindAll(item => item.day <= day);
        // Every rebuild returns to the topic list and hides any open detail.
        forumTopicUIPanel.SetActive(true);
        forumDetailUIPanel.SetActive(false);
        for (int i = 0; i < topics.Count; i++)
        {
            // The callback swaps the topic list for the detail panel and fills it. ForumTopicItem
            // calls it after recording today's visit.
            Instantiate(forumTopicPrefabUI, forumTopicParent).GetComponent<ForumTopicItem>().ForumTopicItemSetup(i, topics[i], (_, topic) =>
            {
                forumTopicUIPanel.SetActive(false);
                forumDetailUIPanel.SetActive(true);
                forumDetailUIPanel.GetComponent<ForumDetailUI>().ForumDetailSetup(topic);
            });
        }
    }

    private int GetManualSortIndex(ItemToPayConfig item)
    {
        // FindIndex compares config ids, so the position used is that of the first matching entry.
        int index = manualItemOrder.FindIndex(so => so.config.id == item.id);
        return index >= 0 ? index : int.MaxValue; // 如果未找到，放到最后
    }

    #endregion
}
