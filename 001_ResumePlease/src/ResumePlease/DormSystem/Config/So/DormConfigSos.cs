using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen.SaveSystem;
using ResumePlease.Table;

namespace ResumePlease.DormSystem.Config.So
{
    [CreateAssetMenu(fileName = "Commodity", menuName = "ResumePlease/Commodity")]
    public class CommoditySo : GameScriptableObject
    {
        /// <summary>
        /// Exposes the serialized field below as the base config type. Both give the same object.
        /// </summary>
        public override BaseConfigSo Config => config;

        /// <summary>
        /// The initialiser gives a newly created asset a config with default values, for example
        /// enable true.
        /// </summary>
        public CommodityConfig config = new CommodityConfig();
    }

    [CreateAssetMenu(fileName = "ForumUser", menuName = "ResumePlease/ForumUser")]
    public class ForumUserSo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public ForumUserConfig config = new ForumUserConfig();
    }

    [CreateAssetMenu(fileName = "Mail", menuName = "ResumePlease/Mail")]
    public class MailSo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public MailConfig config = new MailConfig();
    }

    [CreateAssetMenu(fileName = "ForumItem", menuName = "ResumePlease/ForumItem")]
    public class ForumItemSo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public ForumItemConfig config = new ForumItemConfig();
    }
}
