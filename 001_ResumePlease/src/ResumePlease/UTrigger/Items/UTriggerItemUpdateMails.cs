/*
 * On completion, has the dorm mail context refresh its mails for the current day stored in the
 * save data.
 */
using ResumePlease.DormSystem;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.UTrigger.Items
{
    [UTriggerItem("宿舍/刷新今天邮件", UTriggerItemAttribute.ItemGroup.StandardItem)]
    public class UTriggerItemUpdateMails : UTriggerItem
    {
        public override string Label()
        {
            return "刷新今天的邮件";
        }

        public override void OnComplete()
        {
            base.OnComplete();
            SingletonEntity<DormMailContext>.Instance.
                UpdateDay(SingletonEntity<GameSaveManager>.Instance.GameData.currentDay);
        }
    }
}
