using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.DormSystem;
using ResumePlease.Interview.Configs;
using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen.Core.Singletons;
using GardeRen.SaveSystem;

namespace ResumePlease
{
    /// <summary>
    /// 所有配置资源（Resources/Configs 下的 *So），按配置类型和ID索引
    /// </summary>
    public class GameConfigManager : SingletonEntity<GameConfigManager>
    {
        private const string ConfigFolder = "Configs";

        private readonly Dictionary<Type, Dictionary<string, BaseConfigSo>> _configs = new Dictionary<Type, Dictionary<string, BaseConfigSo>>();

        public Dictionary<string, LevelConfig> levels;
        public List<LevelConfig> levelList;
        public List<InterviewCharacterConfig> characterList;
        public List<ItemToPayConfig> billList;
        public List<MailConfig> mailList;
        public List<DormSystem.Config.CommodityConfig> decorationList;
        public List<WikiConfig> wikiList;
        public Dictionary<string, DormSystem.Config.CommodityConfig> commodityDict;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            foreach (var so in Resources.LoadAll<GameScriptableObject>(ConfigFolder))
            {
                var config = so.Config;
                // Null and disabled configs are dropped before indexing, so no list or dictionary
                // ever contains them.
                if (config == null || !config.IsEnable()) continue;
                // The key is the runtime type. A config of a derived type is filed under that type
                // and is not returned by GetConfigDict of its base type.
                if (!_configs.TryGetValue(config.GetType(), out var dict))
                {
                    dict = new Dictionary<string, BaseConfigSo>();
                    _configs[config.GetType()] = dict;
                }
                // A second asset with the same id replaces the earlier one without any warning.
                dict[config.GetID() ?? so.name] = config;
            }
            levels = GetConfigDict<LevelConfig>();
            // levelList is ordered by day. levels stays keyed by id.
            levelList = levels.Values.OrderBy(item => item.day).ToList();
            characterList = GetConfigList<InterviewCharacterConfig>();
            billList = GetConfigList<ItemToPayConfig>();
            mailList = GetConfigList<MailConfig>();
            decorationList = GetConfigList<DormSystem.Config.CommodityConfig>();
            wikiList = GetConfigList<WikiConfig>();
            commodityDict = GetConfigDict<DormSystem.Config.CommodityConfig>();
        }

        public Dictionary<string, T> GetConfigDict<T>() where T : BaseConfigSo
        {
            // A new dictionary is built on every call, so editing it leaves the index untouched.
            // An unknown type gives an empty dictionary, not null.
            return _configs.TryGetValue(typeof(T), out var dict)
                ? dict.ToDictionary(item => item.Key, item => (T)item.Value)
                : new Dictionary<string, T>();
        }

        public List<T> GetConfigList<T>() where T : BaseConfigSo
        {
            // The list follows dictionary enumeration order and is not sorted.
            return GetConfigDict<T>().Values.ToList();
        }
    }
}
