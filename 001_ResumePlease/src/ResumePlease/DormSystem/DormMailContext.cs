using System.Linq;
using GardeRen.Core.Singletons;

namespace ResumePlease.DormSystem
{
    /// <summary>
    /// 宿舍电脑上的邮件：收到的邮件在GameData.mailModels
    /// </summary>
    public class DormMailContext : SingletonEntity<DormMailContext>
    {
        /// <summary>
        /// 收下到这一天为止还没收到的邮件（邮件配置还没有日期，所以是全部未收的）
        /// </summary>
        public void UpdateDay(int day)
        {
            var gameData = SingletonEntity<GameSaveManager>.Instance.GameData;
            foreach (var mail in SingletonEntity<GameConfigManager>.Instance.mailList)
            {
                if (gameData.mailModels.Any(item => item.mailConfigID == mail.id)) continue;
                gameData.mailModels.Add(new MailSaveData { mailConfigID = mail.id });
            }
        }
    }
}
