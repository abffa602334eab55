/*
 * Shows a tinted shadow behind a document while it is selected. The first selection builds the
 * shadow from the prefab as a child, anchored at the document's bottom-right corner with a
 * top-left pivot moved by shadowOffset. Later selections and deselections only toggle that one
 * instance. ToggleSelection picks either path from the isSelected flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class DocumentShadow : MonoBehaviour
{
    [Header("Shadow Settings")]
    public GameObject shadowPrefab; // 阴影模板预制体
    public Color shadowColor = new Color(0, 0, 0, 0.2f); // 阴影颜色
    public Vector2 shadowOffset = new Vector2(5, -5); // 阴影偏移量
    
    /// <summary>
    /// Null until the first SelectFile with a prefab set; after that the same instance is reused
    /// for every later selection.
    /// </summary>
    private GameObject shadowInstance; // 当前生成的阴影实例
    private bool isSelected = false; // 是否被选中

    void Start()
    {
        // 初始化阴影
        if (shadowInstance != null)
        {
            shadowInstance.SetActive(false); // 默认隐藏阴影
        }
    }
    
    //被选中
    public void SelectFile()
    {
        isSelected = true;

        // 如果阴影模板存在
        if (shadowPrefab != null && shadowInstance == null)
        {
            // 创建阴影实例
            shadowInstance = Instantiate(shadowPrefab, transform.position, Quaternion.identity);
            shadowInstance.transform.SetParent(transform); // 设置为文件的子物体
            
            // 设置RectTransform参数
            RectTransform shadowRect = shadowInstance.GetComponent<RectTransform>();
            if (shadowRect != null)
            {
                // With a zero offset, the shadow's top-left corner would sit exactly on the
                // document's bottom-right corner; the default (5, -5) moves it 5 units right and 5
                // down.
                shadowRect.anchorMin = new Vector2(1f, 0f); // 右下角起始锚点
                shadowRect.anchorMax = new Vector2(1f, 0f); // 右下角锚点
                shadowRect.pivot = new Vector2(0f, 1f); // 左上角为中心
                
                // 设置阴影位置
                shadowRect.anchoredPosition = shadowOffset; // 使用偏移量来设置阴影位置
            }

            // 设置阴影颜色
            Image shadowImage = shadowInstance.GetComponent<Image>();
            if (shadowImage != null)
            {
                shadowImage.color = shadowColor;
            }
        }

        // 激活阴影
        if (shadowInstance != null)
        {
            shadowInstance.SetActive(true);
        }
    }

    // 取消选中时，隐藏阴影
    public void DeselectFile()
    {
        isSelected = false;

        // 隐藏阴影
        if (shadowInstance != null)
        {
            shadowInstance.SetActive(false);
        }
    }
    
    // 切换阴影显示状态
    public void ToggleSelection()
    {
        if (isSelected)
        {
            DeselectFile();
        }
        else
        {
            SelectFile();
        }
    }
}
