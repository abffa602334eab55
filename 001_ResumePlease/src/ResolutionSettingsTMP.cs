/*
 * Fills the dropdown with the current screen size followed by fixed presets and applies the chosen
 * entry. The list is rebuilt on each enable, so entry 0 always matches the size at that moment.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class ResolutionSettingsTMP : MonoBehaviour
{
    public TMP_Dropdown resolutionDropdown;
    private readonly List<Resolution> customResolutions = new List<Resolution>
    {
        new Resolution { width = 2560, height = 1440 },
        new Resolution { width = 1920, height = 1080 },
        new Resolution { width = 1366, height = 768 },
        new Resolution { width = 1280, height = 800 },
        new Resolution { width = 960, height = 540 },
        new Resolution { width = 800, height = 600 }
    };
    private List<Resolution> resolutions;

    void OnEnable()
    {
        UpdateResolutionDropdown();
    }

    void UpdateResolutionDropdown()
    {
        resolutionDropdown.ClearOptions();

        // 添加当前游戏分辨率作为第一个选项
        Resolution currentGameResolution = new Resolution
        {
            width = Screen.width,
            height = Screen.height
        };

        // The preset list is copied, so removals never change customResolutions.
        resolutions = new List<Resolution>(customResolutions);
        // Example: at 1920 x 1080 the list becomes 1920 x 1080, 2560 x 1440, 1366 x 768, 1280 x
        // 800, 960 x 540, 800 x 600, with no duplicate.
        resolutions.RemoveAll(res => res.width == currentGameResolution.width && res.height == currentGameResolution.height);
        resolutions.Insert(0, currentGameResolution);

        List<string> options = new List<string>();

        foreach (Resolution resolution in resolutions)
        {
            string option = resolution.width + " x " + resolution.height;
            options.Add(option);
        }

        // The options are added in list order, so a dropdown index maps directly to an entry in
        // resolutions.
        resolutionDropdown.AddOptions(options);

        // 设置默认分辨率为当前游戏分辨率
        resolutionDropdown.value = 0;
        resolutionDropdown.RefreshShownValue();
    }

    public void SetResolution(int resolutionIndex)
    {
        // Index 0 keeps the current size; the others are the listed presets.
        Resolution resolution = resolutions[resolutionIndex];

        // Only the size changes; the current fullscreen state is passed through.
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }
}
