namespace VallaLio
{
    /// <summary>
    /// Base for achievement services; Initialize, Update and Destroy default to no-ops and success.
    /// </summary>
    public abstract class GameService_Achievement : IService
    {
        public virtual bool Initialize()
        {
            return true;
        }

        public virtual void Update()
        {

        }

        public virtual void Destroy()
        {

        }

        public abstract bool UnlockAchievement(AchievementBase achievement);

        public abstract void ClearAchievement(AchievementBase achievement);
    }

    /// <summary>
    /// One achievement as the platform knows it.
    /// </summary>
    public class AchievementBase
    {
        public string steamIdentifier;

        public bool achieved { get; set; }
    }
}
