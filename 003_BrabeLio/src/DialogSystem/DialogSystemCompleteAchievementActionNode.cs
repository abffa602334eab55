/*
 * Action node that unlocks each listed achievement through GameService.achievement when the node
 * runs.
 */
using GardeRen.Core.Singletons;
using XNode;
using VallaLio;
using System.Collections.Generic;
using BrabeLio.Configs;
namespace BrabeLio.DialogSystem
{
    [CreateNodeMenu("Core/Action/完成成就")]
    [NodeWidth(300)]
    public class DialogSystemCompleteAchievementActionNode : DialogSystemActionNode
    {
        public List<AchievementSo> values;
        void Reset()
        {
            name = "完成成就";
        }

        public override void DoAction()
        {

            foreach (var item in values)
            {
                // Null entries and entries without a Config are passed over, so the remaining ones
                // still unlock.
                if (item != null && item.Config != null)
                {
                    GameService.achievement.UnlockAchievement(item.config.GetAchievementBase());
                }
            }

        }
    }
}
