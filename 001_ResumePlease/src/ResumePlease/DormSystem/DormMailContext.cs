using System.Linq;
using ResumePlease.Interview.Configs;
using GardeRen.Core.Singletons;
using GardeRen.UTrigger;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 宿舍电脑上的邮件：收到的邮件在GameData.mailModels；任务邮件的第一个回复是接受任务
    /// </summary>
    public class DormMailContext : SingletonEntity<DormMailContext>
    {
        private static GameData GameData => SingletonEntity<GameSaveManager>.Instance.GameData;

        private static MailSaveData GetSaveData(MailConfig mail)
        {
            return GameData.mailModels.Find(item => item.mailConfigID == mail.id);
        }

        /// <summary>
        /// 收下到这一天为止出现的邮件，结算期限已过的任务
        /// </summary>
        public void UpdateDay(int day)
        {
            var mails = SingletonEntity<GameConfigManager>.Instance.mailList;
            // Each config id gets at most one MailSaveData. Mails with appearDay on or before the
            // day are all caught up, even after skipped days.
            foreach (var mail in mails.Where(mail => mail.appearDay <= day && GetSaveData(mail) == null))
            {
                GameData.mailModels.Add(new MailSaveData { mailConfigID = mail.id });
            }
            var finished = GameData.departmentTaskProgressSaveData.finishedMailIds;
            // A task settles on the first update after taskEndTime (strict <). For example,
            // taskEndTime 3 settles on UpdateDay(4). finishedMailIds makes each task settle once.
            foreach (var mail in mails.Where(mail => mail.mailType == InterviewDepartmentMailConfig.MailType.Task && mail.taskConfig.taskEndTime < day && !finished.Contains(mail.id)))
            {
                var save = GetSaveData(mail);
                // Reads as autoAccept || (replied && reply 0). Unaccepted tasks are skipped but
                // not marked finished, so they are checked again on each later day.
                if (save == null || !(mail.taskConfig.autoAccept || save.isReply && save.replyIndex == 0)) continue;
                FinishTask(mail.taskConfig);
                finished.Add(mail.id);
            }
        }

        /// <summary>
        /// 任务期间（按天）达到分数的结算天数够了，给奖励，不够则罚款
        /// </summary>
        private static void FinishTask(InterviewDepartmentTaskConfig task)
        {
            var gameData = GameData;
            // Both ends are inclusive. With start 2, end 4, needScore 60 and scores 70, 50, 80,
            // count is 2, which meets taskContent.count 2.
            int count = gameData.settlementHistories.Count(item => item.day >= task.taskStartTime && item.day <= task.taskEndTime && item.score >= task.taskContent.needScore);
            var trigger = count >= task.taskContent.count ? task.completeActivate.trigger : task.failActivate.trigger;
            if (count >= task.taskContent.count)
            {
                gameData.money += task.completeActivate.salary;
                gameData.exp += task.completeActivate.exp;
            }
            else
            {
                gameData.money -= task.failActivate.salary;
            }
            if (trigger != null)
            {
                SingletonEntity<UTriggerManager>.Instance.CompleteUTrigger(trigger.config, false);
            }
        }

        public void Reply(MailConfig mail, int replyIndex)
        {
            var save = GetSaveData(mail);
            save.isReply = true;
            save.replyIndex = replyIndex;
        }

        /// <summary>
        /// 记下触发的邮件事件，通知等着它的触发器
        /// </summary>
        public void TriggerMailEvent(string eventId)
        {
            // Every call appends, even when the id is already recorded.
            GameData.mailActiveEventIds.Add(eventId);
            Publish(new Event_Dorm_MaillEventTrigger());
        }
    }
}
