using UnityEngine;

namespace VallaLio
{
    /// <summary>
    /// Base for statistics services; Initialize and Update default to no-ops and success.
    /// </summary>
    public abstract class GameService_Stats : IService
    {
        public virtual void Destroy()
        {

        }

        public virtual bool Initialize()
        {
            return true;
        }

        public virtual void Update()
        {

        }


        public abstract void SetStatistic(string statName, int value);

        public abstract void RequestGlobalStats();
        /// <summary>
        /// Global values are only meaningful after RequestGlobalStats has completed.
        /// </summary>
        public abstract void GetGlobalStat(string statName, out long value);
    }
}
