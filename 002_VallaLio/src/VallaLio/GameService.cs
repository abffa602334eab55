using System;
using UnityEngine;

namespace VallaLio
{
    /// <summary>
    /// Platform service base: Initialize builds the save, achievement, DLC and stats services through
    /// the factories, publishes them statically, polls them every frame and destroys them with itself.
    /// </summary>
    public abstract class GameService : MonoBehaviour
    {
        /// <summary>
        /// These are static, so a later Initialize on another instance replaces every published
        /// service.
        /// </summary>
        public static bool initialized { get; protected set; }

        public static GameService_Save saveService { get; private set; }

        public static GameService_Achievement achievement { get; private set; }

        public static GameService_DLC dlcService { get; private set; }

        public static GameService_Stats statsService { get; private set; }

        public event Action<GameAuthTicket> authSessionTicketResponse;

        public event Action<GameInternetConnectivityCheckResult> internetConnectivityCheckResult;

        public virtual void Initialize()
        {
            // The flag is already true while the factories and service initializers run.
            initialized = true;
            saveService = CreateSaveService();
            achievement = CreateAchievementService();
            dlcService = CreateDLCService();
            statsService = CreateStatsService();
            // Services are initialized only after all four exist, so one may reach the others
            // through the static properties.
            foreach (var service in Services())
            {
                // A factory may return null. Null services are skipped here, in Update and in
                // OnDestroy.
                service?.Initialize();
            }
        }

        private IService[] Services()
        {
            // The array is built on each call, so it always holds the current static services.
            return new IService[] { saveService, achievement, dlcService, statsService };
        }

        protected virtual void Update()
        {
            foreach (var service in Services())
            {
                service?.Update();
            }
        }

        protected virtual void OnDestroy()
        {
            foreach (var service in Services())
            {
                service?.Destroy();
            }
        }

        /// <summary>
        /// Lets the platform subclass raise the event. Nothing happens if there are no subscribers.
        /// </summary>
        protected void OnAuthSessionTicketResponse(GameAuthTicket ticket)
        {
            authSessionTicketResponse?.Invoke(ticket);
        }

        protected void OnInternetConnectivityCheckResult(GameInternetConnectivityCheckResult result)
        {
            internetConnectivityCheckResult?.Invoke(result);
        }

        public abstract UInt64 GetLocalUserID();

        public abstract string GetLocalUserName();

        public abstract void RequestAuthSessionTicket();

        public abstract void CancelAuthTicket(GameAuthTicket ticket);

        public abstract Texture GetUserAvatar(UInt64 userID);

        public abstract bool InviteUserToGame(UInt64 userID, string info);

        public abstract void SetPlayedWith(UInt64 coplayerID);

        public abstract string GetLanguageCode();

        public abstract int GetEnterButtonAssign();

        public abstract void CheckInternetConnectivity();

        public abstract void StartMultiplay();

        public abstract void StopMultiplay();

        protected abstract GameService_Save CreateSaveService();

        protected abstract GameService_Achievement CreateAchievementService();

        protected abstract GameService_DLC CreateDLCService();

        protected abstract GameService_Stats CreateStatsService();
    }

    /// <summary>
    /// An auth session ticket as the platform returned it.
    /// </summary>
    public abstract class GameAuthTicket
    {
        public abstract string GetHexTicket();
    }

    public class GameInternetConnectivityCheckResult
    {
        public readonly bool passed;

        public GameInternetConnectivityCheckResult(bool passed)
        {
            this.passed = passed;
        }
    }
}
