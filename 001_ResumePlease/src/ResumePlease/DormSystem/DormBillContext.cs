using System.Linq;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 宿舍的账单：账单配置在GameConfigManager.billList，付款记录在存档里
    /// </summary>
    public class DormBillContext : SingletonEntity<DormBillContext>
    {
        /// <summary>
        /// 有账单今天还没付过
        /// </summary>
        public bool CheckAnyBillNotPaid()
        {
            var gameData = SingletonEntity<GameSaveManager>.Instance.GameData;
            return SingletonEntity<GameConfigManager>.Instance.billList.Any(bill => gameData.GetCurrentDayPaidItemCount(bill.id) == 0);
        }

        /// <summary>
        /// 付款时已记进存档，这里没有另外要存的
        /// </summary>
        public void SaveBillData()
        {
        }
    }
}
