using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 账单或商品的付款按钮：付过款后不能再按
    /// </summary>
    public class PayButtonHandler : MonoBehaviour
    {
        public void OnButtonClick()
        {
            // This only turns the button off. It does not pay.
            GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// 电脑首页上的论坛按钮
    /// </summary>
    public class ForumButtonToggle : MonoBehaviour
    {
    }
}
