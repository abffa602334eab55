using System;
using System.Collections.Generic;
using ResumePlease.DormSystem.Config.So;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen.SaveSystem;
using BrabeLio.Localization;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 宿舍电脑上要付的账单；带商品的是商店里卖的东西
    /// </summary>
    [Serializable]
    public class ItemToPayConfig : BaseConfigSo
    {
        public string id;
        public bool enable = true;
        public int bill;
        public LocalizationLabel name;
        public LocalizationLabel description;
        public Sprite thumbnail;
        /// <summary>
        /// 付款后的效果，"Electricity"：拖欠时停电
        /// </summary>
        public List<string> afterPayEffectName = new List<string>();
        /// <summary>
        /// 买到的商品；账单为空
        /// </summary>
        public CommoditySo commodity;

        public string GetID()
        {
            // May return null. GameConfigManager then keys the config by the asset name.
            return id;
        }

        public bool IsEnable()
        {
            // False keeps the config out of every GameConfigManager list and dictionary.
            return enable;
        }
    }

    [CreateAssetMenu(fileName = "ItemToPay", menuName = "ResumePlease/ItemToPay")]
    public class ItemToPaySo : GameScriptableObject
    {
        /// <summary>
        /// GameConfigManager indexes the config returned here, not the ScriptableObject.
        /// </summary>
        public override BaseConfigSo Config => config;

        public ItemToPayConfig config = new ItemToPayConfig();
    }
}
