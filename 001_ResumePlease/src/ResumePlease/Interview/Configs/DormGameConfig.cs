/*
 * Serializable settings for the dorm game: commodity references for the dorm upgrade and
 * black-market activation, sprite lookup lists keyed by mail head type and by settlement rating,
 * the default player forum user, and lists that pair a day number with a dialog node graph.
 */
using DormSystem.DormGame.Map;
using ResumePlease.DormSystem.Config.So;
using System;
using System.Collections.Generic;
using UnityEngine;
using BrabeLio.Configs;
using BrabeLio.DialogSystem;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class DormGameConfig
    {
        [Serializable]
        public class IconConfig
        {
            public MailHeadType type;
            public Sprite icon;
        }

        [Serializable]
        public class SettlementRatingIconConfig
        {
            public SettlementRatingEnum rating;
            public Sprite icon;
        }

        public CommoditySo dormUpgradeItem;  // [商品] 宿舍等级提高
        public CommoditySo blackMarketActivationItem;// [商品] 黑市通道激活
        /// <summary>
        /// Type-to-sprite pairs; nothing here stops two entries from sharing the same type.
        /// </summary>
        public List<IconConfig> iconValue = new List<IconConfig>();
        public List<SettlementRatingIconConfig> calendarIcon = new List<SettlementRatingIconConfig>();
        public ForumUserSo playerForumUser; //[论坛用户]默认玩家
        
        
        [Serializable]
        public class A02DialogConfig
        {
            public int day;
            public DialogSystemNodeGraph dialogGraph;
        }
        
        public List<A02DialogConfig> a02DialogConfigs = new List<A02DialogConfig>();
        
        [Serializable]
        public class A02OvertimeDialogConfig
        {
            public int day;
            public DialogSystemNodeGraph dialogGraph;
        }
        
        /// <summary>
        /// Holds A02DialogConfig entries, the same day-and-graph shape that a02DialogConfigs uses.
        /// </summary>
        public List<A02DialogConfig> a02AutoDialogConfigs = new List<A02DialogConfig>();
        
    }
}
