/*
 * A trigger item that grants a commodity when it completes. Inside the dorm, where the commodity
 * context exists, the commodity is granted at once; otherwise its id is queued in the save data's
 * ready-got list.
 */
using ResumePlease.DormSystem;
using ResumePlease.DormSystem.Config.So;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.UTrigger.Items
{
    [UTriggerItem("宿舍/获得商品", UTriggerItemAttribute.ItemGroup.StandardItem)]
    public class UTriggerItemGotCommodity : UTriggerItem
    {
        public CommoditySo commoditySo;
        public override string Label()
        {
            // The null-conditional lets the label be built even when no commodity is assigned, in
            // which case the id is simply missing from the text.
            return "获得" + commoditySo?.config.GetID() + "商品";
        }

        public override void OnComplete()
        {
            base.OnComplete();
            if (SingletonEntity<DormCommodityContext>.HasInstance())
            {
                SingletonEntity<DormCommodityContext>.Instance.
                    GotCommodity(commoditySo.config.id, true);
            }
            else
            {
                SingletonEntity<GameSaveManager>.Instance.
                    GameData.commoditySaveData.readyGotList.Add(
                    commoditySo.config.id);
            }
        }
        
        
    }
}
