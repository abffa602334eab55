using System.Collections.Generic;
using System.Linq;
using ResumePlease.DormSystem.Config;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 宿舍的商品：待验证（领取）的在readyGotList，已拥有的在storage
    /// </summary>
    public class DormCommodityContext : SingletonEntity<DormCommodityContext>
    {
        private static DormCommoditySaveData SaveData => SingletonEntity<GameSaveManager>.Instance.GameData.commoditySaveData;

        /// <summary>
        /// needVerify decides where the id goes. Pending items wait in readyGotList until they are
        /// claimed; the others are owned at once. No duplicate check is made here.
        /// </summary>
        public void GotCommodity(string commodityId, bool needVerify)
        {
            (needVerify ? SaveData.readyGotList : SaveData.storage).Add(commodityId);
        }

        public int GetNeedVerifyCount()
        {
            return SaveData.readyGotList.Count;
        }

        public bool Owns(string commodityId)
        {
            return SaveData.storage.Contains(commodityId);
        }

        /// <summary>
        /// 已拥有的这种皮肤，按得到的顺序
        /// </summary>
        public IEnumerable<CommodityConfig> GetSkinStorageCommdities(CommoditySkinType skinType)
        {
            var configs = SingletonEntity<GameConfigManager>.Instance.GetConfigDict<CommodityConfig>();
            // Stored ids with no enabled config are skipped instead of throwing. Results keep the
            // storage order, which is the order the items were acquired.
            return SaveData.storage.Where(configs.ContainsKey).Select(id => configs[id]).Where(config => config.skinType == skinType);
        }
    }
}
