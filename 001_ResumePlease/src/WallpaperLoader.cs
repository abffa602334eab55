/*
 * Shows a saved wallpaper on a RawImage without letting the player switch it. Awake builds an
 * ID-to-texture map once from the inspector list plus the default texture. Each OnEnable reads the
 * ID stored under the PlayerPrefs key picked by source and applies its texture, so re-enabling
 * picks up the latest choice saved by the switchers.
 */
using ResumePlease.DormSystem.Config;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WallpaperLoader : MonoBehaviour
{
    private RawImage rawImageComponent; // 直接取得掛載在本物件上的 RawImage

    [SerializeField] private WallpaperSource source = WallpaperSource.WallpaperID;

    [Header("Skin Management")]
    [SerializeField] private List<WallpaperData> wallpaperDataList; // Inspector 中配置的牆紙資料
    [SerializeField] private Texture2D defaultTexture; // 預設牆紙貼圖
    private Dictionary<string, Texture2D> textureDict = new Dictionary<string, Texture2D>();

    [System.Serializable]
    public class WallpaperData
    {
        public string id;
        public Texture2D texture;
    }

    private void Awake()
    {
        // 取得 RawImage 組件
        rawImageComponent = GetComponent<RawImage>();

        if (rawImageComponent == null)
        {
            Debug.LogError("Missing RawImage component! Attach this script to a GameObject with RawImage.");
            return;
        }

        // 初始化 textureDict
        textureDict.Clear();
        foreach (var data in wallpaperDataList)
        {
            // Null entries and entries without a texture are skipped; for a repeated ID, the first
            // entry wins.
            if (data != null && data.texture != null && !textureDict.ContainsKey(data.id))
            {
                textureDict[data.id] = data.texture;
            }
        }

        // 確保預設牆紙存在
        if (!textureDict.ContainsKey("default") && defaultTexture != null)
        {
            textureDict["default"] = defaultTexture;
        }
    }

    private void OnEnable()
    {
        LoadWallpaper(); // 啟動時更新牆紙
    }

    private void LoadWallpaper()
    {
        // 根據來源設定讀取不同的 PlayerPrefs key
        string key = source == WallpaperSource.WallpaperID ? "SelectedWallpaperID" : "SelectedScreenWallpaperID";

        // 取得選取的牆紙 ID，若無則使用預設
        string selectedID = PlayerPrefs.GetString(key, "default");

        // 嘗試取得對應貼圖，若不存在則使用預設貼圖
        if (textureDict.TryGetValue(selectedID, out var texture))
        {
            rawImageComponent.texture = texture;
        }
        else
        {
            rawImageComponent.texture = defaultTexture;
        }
    }
    public enum WallpaperSource
    {
        WallpaperID,           // 來自 "SelectedWallpaperID"
        ScreenWallpaperID      // 來自 "SelectedScreenWallpaperID"
    }
}
