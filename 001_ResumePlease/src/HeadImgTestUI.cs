/*
 * Test screen for head images: Awake fills the dropdown with the ids of the HeadImgTempleteConfig
 * entries. A click builds one head image from the chosen entry and shows it on every listed UI
 * component.
 */
using System.Collections.Generic;
using ResumePlease;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.UI.Interview.Components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

public class HeadImgTestUI : MonoBehaviour
{
    public TMP_Dropdown dropdown;
    public Button clickButton;
    public Toggle illegalToggle;
    public List<CharacterHeadImgUIComponent> headImgs;

    private void Awake()
    {
        // Both singletons are created before the config list is read below.
        SingletonEntity<GameConfigManager>.CreateInstance();
        SingletonEntity<GameResourceManager>.CreateInstance();
        clickButton.onClick.AddListener(OnClick);

        dropdown.options.Clear();
        foreach (HeadImgTempleteConfig config in GameConfigManager.Instance.GetConfigList<HeadImgTempleteConfig>())
        {
            dropdown.options.Add(new TMP_Dropdown.OptionData(config.id));
        }
    }

    private void OnClick()
    {
        // The dropdown value works as a list index because the options were added in this list's
        // order.
        HeadImgTempleteConfig config = GameConfigManager.Instance.GetConfigList<HeadImgTempleteConfig>()[dropdown.value];
        HeadImg headImg = HeadImgGenerator.Generator(null,0,0,config,illegalToggle.isOn);
        foreach (CharacterHeadImgUIComponent headImgUI in headImgs)
        {
            headImgUI.SetHeadImg(headImg, playAnimation: true);
        }
    }
}
