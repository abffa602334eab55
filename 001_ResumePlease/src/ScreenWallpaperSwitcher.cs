/*
 * Cycles a RawImage through the screen wallpapers the player owns. RefreshScreenWallpapers
 * rebuilds the owned ID list and the ID-to-texture map from dorm commodity storage, keeping only
 * IDs that have a texture in wallpaperDataList. It then appends the default wallpaper and moves to
 * the ID saved in PlayerPrefs. A left click on the left area steps back without refreshing, while
 * a click on the right area refreshes first and then steps forward. Every change is written back
 * to the same PlayerPrefs key.
 */
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen.UI;

public class ScreenWallpaperSwitcher : MonoBehaviour
{
    [Header("UI Components")]
    private RawImage rawImageComponent;
    [SerializeField] private RectTransform leftClickArea; // 左側點擊區域
    [SerializeField] private RectTransform rightClickArea; // 右側點擊區域

    [Header("Skin Management")]
    [SerializeField] private CommoditySkinType targetSkinType = CommoditySkinType.ScreenWallpaper;
    [SerializeField] private List<ScreenWallpaperData> wallpaperDataList; // 牆紙資料
    [SerializeField] private Texture2D defaultTexture; // 預設牆紙貼圖
    [SerializeField] private List<string> ownedWallpaperIDs = new List<string>();
    [SerializeField] private Dictionary<string, Texture2D> textureDict = new Dictionary<string, Texture2D>();
    [SerializeField] private int currentIndex = 0;

    [System.Serializable]
    public class ScreenWallpaperData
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
            Debug.LogError("Missing RawImage component! This script must be attached to a GameObject with a RawImage.");
            return;
        }
    }

    private void Start()
    {
        RefreshScreenWallpapers();
    }

    private void Update()
    {
        if (InputCompat.LeftClickDown())
        {
            Vector2 mousePosition = InputCompat.PointerPos();
            // The left area is tested first, so where the two areas overlap, a click goes back.
            if (IsMouseOverArea(leftClickArea, mousePosition))
            {
                ShowPreviousWallpaper();
            }
            else if (IsMouseOverArea(rightClickArea, mousePosition))
            {
                RefreshScreenWallpapers();
                ShowNextWallpaper();
            }
        }
    }

    public void RefreshScreenWallpapers(Dictionary<string, object> eventData = null)
    {
        string selectedID = PlayerPrefs.GetString("SelectedScreenWallpaperID", "default");

        ownedWallpaperIDs.Clear();
        textureDict.Clear();

        // 從 SingletonEntity<DormCommodityContext>.Instance 取得擁有的 ScreenWallpaper commodities
        var skinStorageCommdities = SingletonEntity<DormCommodityContext>.Instance.GetSkinStorageCommdities(targetSkinType);
        foreach (var commodity in skinStorageCommdities)
        {
            string skinId = commodity.id;
            var data = wallpaperDataList.FirstOrDefault(w => w.id == skinId);

            if (data != null && data.texture != null)
            {
                ownedWallpaperIDs.Add(skinId);
                // A commodity ID that appears twice is added to the list twice but keeps a single
                // texture entry.
                textureDict[skinId] = data.texture;
            }
            else
            {
                Debug.LogWarning($"Wallpaper ID '{skinId}' has no assigned texture in `wallpaperDataList`.");
            }
        }

        // 加入預設牆紙
        if (!textureDict.ContainsKey("default"))
        {
            ownedWallpaperIDs.Add("default");
            textureDict["default"] = defaultTexture;
        }

        int newIndex = ownedWallpaperIDs.IndexOf(selectedID);
        // An unsaved or no longer owned ID falls back to index 0. Example: owned [a, b, default]
        // with b saved gives index 1; a right click then refreshes to 1 and advances to 2,
        // default.
        currentIndex = newIndex >= 0 ? newIndex : 0;
        UpdateWallpaper();
    }

    /// <summary>
    /// 檢查滑鼠是否在指定區域內
    /// </summary>
    private bool IsMouseOverArea(RectTransform area, Vector2 mousePosition)
    {
        if (area == null) return false;

        Vector2 localMousePos;
        // A null camera maps the point as for a Screen Space Overlay canvas; the resulting local
        // point is then tested against the area's own rect.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(area, mousePosition, null, out localMousePos);
        return area.rect.Contains(localMousePos);
    }

    /// <summary>
    /// 顯示上一個牆紙
    /// </summary>
    private void ShowPreviousWallpaper()
    {
        if (ownedWallpaperIDs.Count == 0) return;

        currentIndex--;
        // Wraps from the first entry to the last; for example, with 3 IDs, index 0 becomes 2.
        if (currentIndex < 0)
        {
            currentIndex = ownedWallpaperIDs.Count - 1;
        }

        UpdateWallpaper();
    }

    /// <summary>
    /// 顯示下一個牆紙
    /// </summary>
    private void ShowNextWallpaper()
    {
        if (ownedWallpaperIDs.Count == 0) return;

        currentIndex++;
        if (currentIndex >= ownedWallpaperIDs.Count)
        {
            currentIndex = 0;
        }

        UpdateWallpaper();
    }
    /// <summary>
    /// 更新牆紙貼圖
    /// </summary>
    private void UpdateWallpaper()
    {
        if (ownedWallpaperIDs.Count == 0) return;

        string currentID = ownedWallpaperIDs[currentIndex];
        rawImageComponent.texture = textureDict[currentID];
        // Saving at once keeps the choice across sessions; WallpaperLoader reads this same key
        // when set to ScreenWallpaperID.
        PlayerPrefs.SetString("SelectedScreenWallpaperID", currentID);
        PlayerPrefs.Save();
    }
}
