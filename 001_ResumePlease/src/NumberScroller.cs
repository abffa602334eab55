using UnityEngine;

/// <summary>
/// 数字滚动器的标记；SettlementManager的编辑器菜单用它识别数字滚动元素
/// </summary>
public class NumberScroller : MonoBehaviour
{
}
