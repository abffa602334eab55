/*
 * Draws a scrolling, pixel-style heart trace into a runtime texture shown by this object's Image.
 * Start builds the texture, the sprite and a sample buffer holding one value per texture column. A
 * coroutine then runs every 0.05 s: it shifts the buffer left, appends one sample from a piecewise
 * wave indexed by the phase of Time.time within one beat, redraws the grid, joins neighbouring
 * samples with thick lines and uploads the texture. heartRate sets the beat length and amplitude
 * scales the wave; the context-menu methods change only these two values.
 */
using UnityEngine;
using UnityEngine.UI;

public class ECGDcontroller : MonoBehaviour
{
    [Header("心电图设置")]
    public int textureWidth = 512;
    public int textureHeight = 128;
    public Color lineColor = Color.green;
    public Color backgroundColor = Color.black;
    public Color gridColor = new Color(0.1f, 0.1f, 0.1f, 1f);

    [Header("心率控制")]
    [Range(40, 180)]
    public int heartRate = 72; // 正常心率范围: 60-100, 心动过速: >100, 心动过缓: <60
    [Range(0.1f, 1f)]
    public float amplitude = 0.3f; // 控制心电图波形的幅度

    [Header("像素风格")]
    public int pixelSize = 2; // 控制像素化颗粒度 (1-8推荐)

    private Texture2D texture;
    private Image image;
    private float[] ecgData;
    private int currentIndex = 0;

     void Start()
    {
        InitializeECG();
        StartCoroutine(UpdateECG());
    }

    void InitializeECG()
    {
        // 创建纹理，像素化设置
        texture = new Texture2D(textureWidth, textureHeight);
        texture.filterMode = FilterMode.Point; // 像素化效果
        texture.wrapMode = TextureWrapMode.Clamp;

        // 设置Image组件显示纹理
        image = GetComponent<Image>();
        image.sprite = Sprite.Create(texture, new Rect(0, 0, textureWidth, textureHeight), Vector2.one * 0.5f);
        image.type = Image.Type.Simple;

        // 初始化心电图数据数组
        ecgData = new float[textureWidth];
        
        // 清空纹理
        DrawBackground();
        // Apply uploads the SetPixel changes; without it, the pixels set above would not show on
        // the sprite.
        texture.Apply();
        
        Debug.Log("ECG初始化完成！");
    }

    System.Collections.IEnumerator UpdateECG()
    {
        while (true)
        {
            UpdateECGData();
            DrawECG();
            texture.Apply();
            
            // 控制更新频率
            float updateInterval = 0.05f; // 固定更新间隔，让心电图连续移动
            yield return new WaitForSeconds(updateInterval);
        }
    }

    /// <summary>
    /// One beat lasts 60/heartRate seconds: 72 bpm gives about 0.833 s, and 120 bpm gives 0.5 s.
    /// </summary>
    void UpdateECGData()
    {
        // 计算心电图周期（基于心率）
        float cycleTime = 60f / heartRate; // 每分钟心跳次数
        float pointsPerCycle = textureWidth / 4f;
        
        // 移动数据（从右到左滚动效果）- 所有数据点向左移动一位
        for (int i = 0; i < textureWidth - 1; i++)
        {
            ecgData[i] = ecgData[i + 1];
        }
        
        // 计算新的心电图点
        float position = (Time.time % cycleTime) / cycleTime;
        float newValue = GenerateECGWave(position) * amplitude;
        
        // 将新值添加到末尾（右侧）
        ecgData[textureWidth - 1] = newValue;
    }

    /// <summary>
    /// Maps a phase in [0,1) to a level between -0.8 and 1 using straight segments. For example,
    /// phase 0.25 is halfway up the first rise and gives 0.15, and phase 0.435 gives -0.8 + 0.5 ×
    /// 1.8 = 0.1.
    /// </summary>
    float GenerateECGWave(float position)
    {
        float value = 0f;
        
        // 生成更真实的心电图波形
        if (position < 0.2f) // 基线
        {
            value = 0f;
        }
        else if (position < 0.3f) // P波上升到0.3，然后返回0
        {
            value = (position - 0.2f) / 0.1f * 0.3f;
        }
        else if (position < 0.35f)
        {
            value = 0.3f - ((position - 0.3f) / 0.05f) * 0.3f;
        }
        else if (position < 0.4f) // 在0.35-0.40区间返回为0
        {
            value = 0f;
        }
        else if (position < 0.42f) // 先快速下降（在0.40-0.42区间下降到-0.8）
        {
            value = -((position - 0.4f) / 0.02f) * 0.8f; // 从0下降到-0.8，在0.02时间内
        }
        else if (position < 0.45f) // 然后快速上升（在0.42-0.45区间上升到1）
        {
            value = -0.8f + ((position - 0.42f) / 0.03f) * 1.8f; // 从-0.8上升到1，在0.03时间内
        }
        else if (position < 0.48f) // 在0.45-0.48区间回到-0.1
        {
            value = 1f - ((position - 0.45f) / 0.03f) * 1.1f; // 从1下降到-0.1
        }
        else if (position < 0.6f) // 在0.48-0.6区间保持为水平线（-0.1）
        {
            value = -0.1f;
        }
        else if (position < 0.7f) // T波
        {
            value = -0.1f + ((position - 0.6f) / 0.1f) * 0.5f;
        }
        else if (position < 0.8f)
        {
            value = 0.4f - ((position - 0.7f) / 0.1f) * 0.5f;
        }
        else
        {
            value = 0f; // 水平线
        }
        
        return value;
    }

    /// <summary>
    /// Repaints every pixel, then every tenth column and row. Lines on multiples of 50 get the full
    /// grid colour; the others get a 30% blend from the background toward it.
    /// </summary>
    void DrawBackground()
    {
        // 设置背景色
        for (int x = 0; x < textureWidth; x++)
        {
            for (int y = 0; y < textureHeight; y++)
            {
                texture.SetPixel(x, y, backgroundColor);
            }
        }

        // 绘制网格线
        for (int x = 0; x < textureWidth; x += 10)
        {
            for (int y = 0; y < textureHeight; y++)
            {
                if (x % 50 == 0) // 大网格线
                {
                    texture.SetPixel(x, y, gridColor);
                }
                else if (x % 10 == 0) // 小网格线，比大网格线更浅
                {
                    texture.SetPixel(x, y, Color.Lerp(backgroundColor, gridColor, 0.3f));
                }
            }
        }

        // 横向网格线
        for (int y = 0; y < textureHeight; y += 10)
        {
            for (int x = 0; x < textureWidth; x++)
            {
                if (y % 50 == 0) // 大网格线
                {
                    texture.SetPixel(x, y, gridColor);
                }
                else if (y % 10 == 0) // 小网格线，比大网格线更浅
                {
                    texture.SetPixel(x, y, Color.Lerp(backgroundColor, gridColor, 0.3f));
                }
            }
        }
    }

    /// <summary>
    /// Redraws the whole background on each update, then joins each pair of neighbouring samples. A
    /// sample of 0 maps to mid-height. With amplitude 0.3 and height 128, the wave's peak of 1
    /// becomes 0.3, so y = round(0.8 × 128) = 102; values beyond ±0.5 are clamped to the edge rows.
    /// </summary>
    void DrawECG()
    {
        // 清空背景然后重新绘制
        DrawBackground();
        
        // 绘制心电图线
        for (int x = 1; x < textureWidth; x++)
        {
            // 将数据值映射到纹理高度
            int y1 = Mathf.RoundToInt((0.5f + ecgData[x-1]) * textureHeight);
            int y2 = Mathf.RoundToInt((0.5f + ecgData[x]) * textureHeight);
            
            // 确保y坐标在有效范围内
            y1 = Mathf.Clamp(y1, 0, textureHeight - 1);
            y2 = Mathf.Clamp(y2, 0, textureHeight - 1);
            
            // 绘制线段
            DrawLine(x-1, y1, x, y2, lineColor);
        }
    }

    void DrawLine(int x1, int y1, int x2, int y2, Color color)
    {
        // 使用简单线性插值绘制线段
        int steps = Mathf.Max(Mathf.Abs(x2 - x1), Mathf.Abs(y2 - y1));
        
        // steps is the longer axis span, so neighbouring columns at y 64 and 102 give 38 steps and
        // a point on every row between. It is zero only when both ends coincide.
        if (steps == 0) return;
        
        for (int i = 0; i <= steps; i++)
        {
            float t = (float)i / (float)steps;
            int x = Mathf.RoundToInt(Mathf.Lerp(x1, x2, t));
            int y = Mathf.RoundToInt(Mathf.Lerp(y1, y2, t));
            
            // 确保坐标在有效范围内
            if (x >= 0 && x < textureWidth && y >= 0 && y < textureHeight)
            {
                // 根据像素大小绘制像素块（创建像素化效果）
                for (int dx = -pixelSize/2; dx <= pixelSize/2; dx++)
                {
                    // Each point is stamped as a square whose side is pixelSize/2*2+1 in integer
                    // maths: sizes 2 and 3 both give 3 pixels, and size 1 gives a single pixel.
                    for (int dy = -pixelSize/2; dy <= pixelSize/2; dy++)
                    {
                        int pixelX = x + dx;
                        int pixelY = y + dy;
                        
                        if (pixelX >= 0 && pixelX < textureWidth && 
                            pixelY >= 0 && pixelY < textureHeight)
                        {
                            texture.SetPixel(pixelX, pixelY, color);
                        }
                    }
                }
            }
        }
    }

    // 公共方法用于外部控制
    [ContextMenu("测试正常心率")]
    public void TestNormal()
    {
        heartRate = 72;
        amplitude = 0.4f;
    }

    [ContextMenu("测试心动过速")]
    public void TestTachycardia()
    {
        heartRate = 120;
        amplitude = 0.5f;
    }

    [ContextMenu("测试心动过缓")]
    public void TestBradycardia()
    {
        heartRate = 50;
        amplitude = 0.3f;
    }

    // 当参数改变时重新计算
    void OnValidate()
    {
        // Only the filter mode follows inspector edits; a pixelSize of 1 switches to bilinear.
        // Width and height are read only when the texture and buffer are built in Start.
        if (texture != null)
        {
            texture.filterMode = pixelSize > 1 ? FilterMode.Point : FilterMode.Bilinear;
        }
    }

    void OnDestroy()
    {
        if (texture != null)
        {
            // A texture and sprite created at runtime are not freed with their GameObject, so they
            // are destroyed here.
            Destroy(image.sprite);
            Destroy(texture);
        }
    }
}
