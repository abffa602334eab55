/*
 * Lets the player cycle the main dorm wallpaper forward among owned ones using the Dorm
 * WallpaperSwitch input action, only while the pointer is over clickArea and not over
 * foregroundClickArea. The owned list, texture map and current index are rebuilt from commodity
 * storage of targetSkinType on Start and before every switch. Each shown ID is saved under
 * SelectedWallpaperID, the key WallpaperLoader reads in its WallpaperID mode.
 */
using ResumePlease;
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using GardeRen.UI;
using BrabeLio;

// 這個script會在Start時讀取目前存進dormSkinStorage的牆紙並顯示出來。玩家按下切換鍵時，會刷新牆紙清單並切換到下一張牆紙
public class WallpaperSwitcher : MonoBehaviour
{
    [Header("UI Components")]
    private RawImage rawImageComponent;
    [SerializeField] private RectTransform clickArea;  // 可切換牆紙的點擊區域
    [SerializeField] private RectTransform foregroundClickArea;  // 前景UI區塊，滑鼠在其上時不切換牆紙

    [Header("Skin Management")]
    [SerializeField] private CommoditySkinType targetSkinType;
    [SerializeField] private List<WallpaperData> wallpaperDataList;  // 所有牆紙配置
    [SerializeField] private Texture2D defaultTexture;  // 預設牆紙貼圖
    [SerializeField] private List<string> ownedWallpaperIDs = new List<string>();  // 已擁有的牆紙ID
    [SerializeField] private Dictionary<string, Texture2D> textureDict = new Dictionary<string, Texture2D>();  // ID對應的貼圖
    [SerializeField] private int CurrentIndex = 0;

    [System.Serializable]
    public class WallpaperData
    {
        public string id;
        public Texture2D texture;
    }

    private void Awake()
    {
        // 取得RawImage組件
        rawImageComponent = GetComponent<RawImage>();
        if (rawImageComponent == null)
        {
            Debug.LogError("Missing RawImage component! Attach this script to a GameObject with RawImage.");
            return;
        }
    }

    private void Start()
    {
        RefreshWallpapers();
    }

    private void Update()
    {
        if (SingletonGlobalBehaviour<GameInputController>.Instance.PlayerInput.Dorm.WallpaperSwitch.WasPressedThisFrame())
        {
            // The foreground check comes first, so UI covering the wall blocks switching even
            // inside clickArea.
            if (IsMouseOverArea(foregroundClickArea))
                return;
            if (IsMouseOverArea(clickArea))
            {
                RefreshWallpapers();
                ShowNextWallpaper();
            }
        }
    }

    private bool IsMouseOverArea(RectTransform area)
    {
        if (area == null) return false;
        Vector2 localMousePos;
        // A null camera maps the pointer as for a Screen Space Overlay canvas before testing the
        // area's local rect.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(area, InputCompat.PointerPos(), null, out localMousePos);
        return area.rect.Contains(localMousePos);
    }


    public void RefreshWallpapers(Dictionary<string, object> eventData = null)
    {
        string selectedID = PlayerPrefs.GetString("SelectedWallpaperID", "default");

        // 清空已擁有ID
        ownedWallpaperIDs.Clear();
        textureDict.Clear();


        // 從dormSkinStorage獲取已擁有的牆紙
        var skinStorageCommdities = SingletonEntity<DormCommodityContext>.Instance.GetSkinStorageCommdities(targetSkinType);
        foreach (var commodity in skinStorageCommdities)
        {
            string wallpaperID = commodity.id;
            // Only commodities with a texture in wallpaperDataList are kept; the first matching
            // entry supplies that texture.
            var data = wallpaperDataList.FirstOrDefault(w => w.id == wallpaperID);

            if (data != null && data.texture != null)
            {
                ownedWallpaperIDs.Add(wallpaperID);
                textureDict[wallpaperID] = data.texture;
            }
            else
            {
                Debug.LogWarning($"Wallpaper ID '{wallpaperID}' has no assigned texture in `wallpaperDataList`.");
            }
        }

        // 加入預設牆紙
        if (!textureDict.ContainsKey("default"))
        {
            // Appended last unless a commodity already has the ID "default", so the default
            // wallpaper is always in the list.
            ownedWallpaperIDs.Add("default");
            textureDict["default"] = defaultTexture;
        }

        int newIndex = ownedWallpaperIDs.IndexOf(selectedID);
        // A saved ID that is no longer owned falls back to index 0; otherwise the switch that
        // follows continues from the saved wallpaper.
        CurrentIndex = newIndex >= 0 ? newIndex : 0;
        UpdateWallpaper();
    }

    private void ShowNextWallpaper()
    {
        if (ownedWallpaperIDs.Count == 0) return;

        CurrentIndex++;
        // Wraps to the first wallpaper; for example, with 3 IDs, index 2 advances to 3 and resets
        // to 0.
        if (CurrentIndex >= ownedWallpaperIDs.Count)
        {
            CurrentIndex = 0;
        }

        UpdateWallpaper();
    }

    private void UpdateWallpaper()
    {
        if (ownedWallpaperIDs.Count == 0) return;

        string currentID = ownedWallpaperIDs[CurrentIndex];
        rawImageComponent.texture = textureDict[currentID];
        // Saved immediately so the choice survives a restart.
        PlayerPrefs.SetString("SelectedWallpaperID", currentID);
        PlayerPrefs.Save();
    }
}
