using System;
using GardeRen.ConfigSo;

namespace ResumePlease.DormSystem.Config
{
    /// <summary>
    /// 宿舍商店的商品
    /// </summary>
    [Serializable]
    public class CommodityConfig : BaseConfigSo
    {
        /// <summary>
        /// GetID returns this id, and DormBillContext passes it to DormCommodityContext to check
        /// and grant ownership.
        /// </summary>
        public string id;
        /// <summary>
        /// True by default, so a new commodity is enabled until switched off.
        /// </summary>
        public bool enable = true;
        public CommoditySkinType skinType;
        public UnityEngine.Sprite icon;
        public BrabeLio.Localization.FormattableLocalizationLabel name;
        /// <summary>
        /// 在宿舍里点它时的说明
        /// </summary>
        public BrabeLio.Localization.FormattableLocalizationLabel description;

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }

    /// <summary>
    /// 论坛用户
    /// </summary>
    [Serializable]
    public class ForumUserConfig : BaseConfigSo
    {
        public string id;
        public bool enable = true;

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }

    /// <summary>
    /// 商品作为哪种皮肤使用
    /// </summary>
    public enum CommoditySkinType
    {
        /// <summary>
        /// None is first, so a new commodity defaults to no skin.
        /// </summary>
        None,
        Wallpaper,
        ScreenWallpaper,
    }

    /// <summary>
    /// 宿舍的操作键
    /// </summary>
    public enum CTRLType
    {
        None,
    }
}
