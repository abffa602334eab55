using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen.SaveSystem;

namespace ResumePlease.DormSystem.Config.So
{
    [CreateAssetMenu(fileName = "Commodity", menuName = "ResumePlease/Commodity")]
    public class CommoditySo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public CommodityConfig config = new CommodityConfig();
    }

    [CreateAssetMenu(fileName = "ForumUser", menuName = "ResumePlease/ForumUser")]
    public class ForumUserSo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public ForumUserConfig config = new ForumUserConfig();
    }

    [CreateAssetMenu(fileName = "ItemToPay", menuName = "ResumePlease/ItemToPay")]
    public class ItemToPaySo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public ItemToPayConfig config = new ItemToPayConfig();
    }
}
