using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 宿舍的商品：待验证（领取）的在readyGotList，已拥有的在storage
    /// </summary>
    public class DormCommodityContext : SingletonEntity<DormCommodityContext>
    {
        private static DormCommoditySaveData SaveData => SingletonEntity<GameSaveManager>.Instance.GameData.commoditySaveData;

        public void GotCommodity(string commodityId, bool needVerify)
        {
            (needVerify ? SaveData.readyGotList : SaveData.storage).Add(commodityId);
        }

        public int GetNeedVerifyCount()
        {
            return SaveData.readyGotList.Count;
        }
    }
}
