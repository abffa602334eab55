using System.Collections.Generic;
using System.Linq;
using Basic;
using GardeRen.Core.Singletons;
using GardeRen.Localization;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 宿舍的账单和商店：配置在GameConfigManager.billList（带商品的是商店里的东西），付款和拖欠记在存档里。
    /// 账单每天一张，当天没付的记为拖欠，付款时先付拖欠的。
    /// </summary>
    public class DormBillContext : SingletonEntity<DormBillContext>
    {
        private static GameData GameData => SingletonEntity<GameSaveManager>.Instance.GameData;

        /// <summary>
        /// billList holds both kinds: entries without a commodity are bills, entries with one are
        /// shop items. Each access filters again and returns a new list.
        /// </summary>
        public List<ItemToPayConfig> Bills => SingletonEntity<GameConfigManager>.Instance.billList.FindAll(item => item.commodity == null);

        public List<ItemToPayConfig> ShopItems => SingletonEntity<GameConfigManager>.Instance.billList.FindAll(item => item.commodity != null);

        private static DelayPayItem FindLate(string id)
        {
            return GameData.delayPayItems.Find(item => item.itemToPayConfigID == id);
        }

        /// <summary>
        /// 账单：拖欠着或今天的还没付；商品：还没买
        /// </summary>
        public bool CanPay(ItemToPayConfig item)
        {
            if (item.commodity != null) return !SingletonEntity<DormCommodityContext>.Instance.Owns(item.commodity.config.id);
            // Example: a bill unpaid on day 3 is marked late at day end, so on day 4 it can be
            // paid for day 3. Once that is done, today's own payment is still open until paid.
            return FindLate(item.id) != null || GameData.GetCurrentDayPaidItemCount(item.id, GameData.currentDay) == 0;
        }

        /// <summary>
        /// 有账单今天还没付或拖欠着
        /// </summary>
        public bool CheckAnyBillNotPaid()
        {
            return Bills.Any(CanPay);
        }

        /// <summary>
        /// 付款：钱不够时不付并提示；付了扣钱、记录，商品归玩家
        /// </summary>
        public bool Pay(ItemToPayConfig item)
        {
            var gameData = GameData;
            // If money is short, nothing is changed or recorded.
            if (gameData.money < item.bill)
            {
                EventManager.Instance.TriggerEvent("OnNotify", new Dictionary<string, object> { { "NotificationText", GameLocalizationManager.GetTranslation("UI", "Dorm_NoMoney") } });
                return false;
            }
            // The late entry is looked up before recording, so the payment is booked to the owed
            // day and then that entry removed. With both a late bill and today's outstanding, the
            // first Pay settles the late one and the second settles today's.
            var late = FindLate(item.id);
            gameData.money -= item.bill;
            gameData.AddPaidItem(item.id, late?.originalDay ?? gameData.currentDay, gameData.currentDay);
            if (late != null) gameData.RemoveDelayPayItem(late);
            if (item.commodity != null) SingletonEntity<DormCommodityContext>.Instance.GotCommodity(item.commodity.config.id, false);
            // Electricity is refreshed after every payment, bills and shop items alike.
            SingletonEntity<DormContext>.Instance.RefreshElectricity();
            EventManager.Instance.TriggerEvent("OnMoneyChange", null);
            EventManager.Instance.TriggerEvent("OnPaySuccess", null);
            return true;
        }

        /// <summary>
        /// 一天结束：今天没付的账单记为拖欠，最晚拖到第二天
        /// </summary>
        public void DelayUnpaidBills()
        {
            var gameData = GameData;
            // Called at the end of a day. Bills paid today are skipped.
            foreach (var bill in Bills.Where(bill => gameData.GetCurrentDayPaidItemCount(bill.id, gameData.currentDay) == 0))
            {
                // For example, a bill unpaid on day 5 is recorded with days 5 and 6.
                gameData.AddDelayPayItem(bill.id, gameData.currentDay, gameData.currentDay + 1);
            }
        }

        /// <summary>
        /// 付款时已记进存档，这里没有另外要存的
        /// </summary>
        public void SaveBillData()
        {
        }
    }
}
