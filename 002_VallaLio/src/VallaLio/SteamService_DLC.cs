using UnityEngine;
using Steamworks;

namespace VallaLio
{
    public class SteamService_DLC : GameService_DLC
    {
        /// <summary>
        /// Returns false whenever Steam is not initialized, not just when the DLC is absent.
        /// </summary>
        public override bool IsDLCInstalled(DLCIdentifier identifier)
        {
            if (!GameService.initialized)
                return false;

            AppId_t appId = new AppId_t(identifier.steamIdentifier);
            return SteamApps.BIsDlcInstalled(appId);
        }
    }
}
