using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Steamworks;

namespace VallaLio
{
    /// <summary>
    /// Steam implementation of the platform service; it must initialize before the achievement,
    /// stats and DLC services, which check GameService.initialized.
    /// </summary>
    public class SteamService : GameService
    {
        private static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText)
        {
            Debug.LogWarning(string.Format("[Steam]{0}", pchDebugText));
        }

        public override void Initialize()
        {
            // Guards against double initialization, which would register the overlay callback
            // twice.
            if (initialized)
                return;

            // Failed version checks are only logged; startup continues.
            if (!Packsize.Test())
            {
                Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.");
            }

            if (!DllCheck.Test())
            {
                Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.");
            }

            try
            {
                // If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the 
                // Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.

                // Once you get a Steam AppID assigned by Valve, you need to replace AppId_t.Invalid with it and
                // remove steam_appid.txt from the game depot. eg: "(AppId_t)480" or "new AppId_t(480)".
                // See the Valve documentation for more information: https://partner.steamgames.com/doc/sdk/api#initialization_and_shutdown

                if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid))
                {
                    // Steam will relaunch the game itself, so this copy quits.
                    Application.Quit();
                    return;
                }
            }
            catch (System.DllNotFoundException e)
            { // We catch this exception here, as it will be the first occurrence of it.
                Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);
                Application.Quit();
                return;
            }

            // Initializes the Steamworks API.
            // If this returns false then this indicates one of the following conditions:
            // [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
            // [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline language="plaintext"]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline language="plaintext"]steam_appid.txt[/code-inline] file.
            // [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
            // [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
            // [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
            // Valve's documentation for this is located here:
            // https://partner.steamgames.com/doc/sdk/api#initialization_and_shutdown
            if (!SteamAPI.Init())
            {
                Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.");
                Application.Quit();
                return;
            }
            // Kept in a field so it is not collected and can be disposed in OnDestroy.
            _gameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnSteamGameOverlayActive);

            // Runs last so initialized becomes true only after SteamAPI.Init succeeded.
            base.Initialize();
        }

        void OnEnable()
        {
            if (!initialized)
                return;

            // The hook delegate is stored in a field so the native side keeps pointing at a live
            // delegate.
            if (_steamAPIWarningMessageHook == null)
            {

                // Set up our callback to receive warning messages from Steam.
                // You must launch with "-debug_steamapi" in the launch args to receive warnings.
                _steamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
                SteamClient.SetWarningMessageHook(_steamAPIWarningMessageHook);
            }
        }

        protected override void OnDestroy()
        {
            // Base cleanup runs first; Steam is shut down last, after the sub-services have had
            // their chance to call into it.
            base.OnDestroy();
            if (!initialized)
                return;
            _gameOverlayActivated.Dispose();
            SteamAPI.Shutdown();
        }

        protected override void Update()
        {
            base.Update();

            // Counts ten seconds after multiplay stops and then sets the flag once; StopMultiplay
            // resets it.
            if (!_isInMultiplay && !_multiplayStopNotifyFired)
            {
                _multiplayStopTime += Time.deltaTime;
                if (_multiplayStopTime >= 10f)
                {
                    _multiplayStopNotifyFired = true;
                }
            }

            if (!initialized)
                return;

            // Run Steam client callbacks
            SteamAPI.RunCallbacks();
        }

        public override UInt64 GetLocalUserID()
        {
            return SteamUser.GetSteamID().m_SteamID;
        }

        public override string GetLocalUserName()
        {
            return SteamFriends.GetPersonaName();
        }

        public override void RequestAuthSessionTicket()
        {
            // A new callback per request; it is disposed in the handler once the response arrives,
            // or here when a request comes before that response.
            if (_getAuthSessionTicketResponse != null)
                _getAuthSessionTicketResponse.Dispose();
            _getAuthSessionTicketResponse = Callback<GetAuthSessionTicketResponse_t>.Create(OnSteamAuthSessionTicketResponse);

            SteamNetworkingIdentity steamNetworkingIdentity = new SteamNetworkingIdentity();
            // The ticket is written into the shared 1024-byte buffer; a second request before the
            // response overwrites it.
            SteamUser.GetAuthSessionTicket(_authSessionTicket, 1024, out _authSessionTicketLength, ref steamNetworkingIdentity);
        }

        public override void CancelAuthTicket(GameAuthTicket ticket)
        {
            // Throws if the ticket is not a SteamAuthTicket.
            SteamUser.CancelAuthTicket((ticket as SteamAuthTicket).handle);
        }

        public override Texture GetUserAvatar(UInt64 userID)
        {
            int texId = SteamFriends.GetMediumFriendAvatar(new CSteamID(userID));

            // 64 x 64 pixels x 4 bytes (RGBA) = 16384 bytes.
            uint avatarSize = 64 * 64 * 4; // Assume small = 64x64, size of 4 to account for RGBA
            byte[] image = new byte[avatarSize];
            bool resp = SteamUtils.GetImageRGBA(texId, image, image.Length);
            Color32[] convertedImage = new Color32[64 * 64];
            if (resp)
            {
                // Texture needs to be flipped on Y axis since steam's texture is stored with pixel 0 at the top
                for (int y = 0; y < 64; y++)
                {
                    for (int x = 0; x < 64; x++)
                    {
                        // Row 0 of the result comes from row 63 of the source, since Unity
                        // textures start at the bottom.
                        int invY = ((64 - 1) - y);
                        int convertedIdx = (y * 64) + x;
                        int imageIdx = (invY * 64) + x;

                        convertedImage[convertedIdx].r = image[imageIdx * 4];
                        convertedImage[convertedIdx].g = image[imageIdx * 4 + 1];
                        convertedImage[convertedIdx].b = image[imageIdx * 4 + 2];
                        convertedImage[convertedIdx].a = image[imageIdx * 4 + 3];
                    }
                }
            }
            else
            {
                // Steam calls can fail for various reasons.
                for (int y = 0; y < 64; y++)
                {
                    for (int x = 0; x < 64; x++)
                    {
                        int convertedIdx = (y * 64) + x;
                        convertedImage[convertedIdx].r = 0;
                        convertedImage[convertedIdx].g = 0;
                        convertedImage[convertedIdx].b = 0;
                        convertedImage[convertedIdx].a = 0;
                    }
                }
            }

            Texture2D texture = new Texture2D(64, 64, TextureFormat.RGBA32, false);
            texture.SetPixels32(convertedImage);
            texture.Apply();

            return texture;
        }

        public override bool InviteUserToGame(UInt64 userID, string info)
        {
            return SteamFriends.InviteUserToGame(new CSteamID(userID), info);
        }

        public override void SetPlayedWith(UInt64 coplayerID)
        {
            SteamFriends.SetPlayedWith(new CSteamID(coplayerID));
        }

        public override string GetLanguageCode()
        {
            // Both Chinese variants map to zh-CN; any unlisted language falls back to en-US.
            switch (SteamApps.GetCurrentGameLanguage())
            {
                case "schinese":
                case "tchinese":
                    return "zh-CN";
                case "japanese":
                    return "ja";
                case "koreana":
                    return "ko";
                case "french":
                    return "fr";
                case "russian":
                    return "ru";
                default:
                    return "en-US";
            }
        }

        public override int GetEnterButtonAssign()
        {
            return 0;
        }

        public override void CheckInternetConnectivity()
        {
            // No real check is made; the result always reports success.
            OnInternetConnectivityCheckResult(new SteamInternetConnectivityCheckResult(true));
        }

        public override void StartMultiplay()
        {
            _isInMultiplay = true;
        }

        public override void StopMultiplay()
        {
            if (_isInMultiplay)
            {
                _multiplayStopTime = 0;
                _multiplayStopNotifyFired = false;
            }

            _isInMultiplay = false;
        }

        protected override GameService_Save CreateSaveService()
        {
            return new SteamService_Save();
        }

        protected override GameService_Achievement CreateAchievementService()
        {
            return new SteamService_Achievement();
        }

        protected override GameService_DLC CreateDLCService()
        {
            return new SteamService_DLC();
        }

        protected override GameService_Stats CreateStatsService()
        {
            return new SteamService_Stats();
        }

        void OnSteamAuthSessionTicketResponse(GetAuthSessionTicketResponse_t param)
        {
            // Single-use callback, disposed on the first response whatever its result.
            if (_getAuthSessionTicketResponse != null)
            {
                _getAuthSessionTicketResponse.Dispose();
            }
            _getAuthSessionTicketResponse = null;

            if (param.m_eResult != EResult.k_EResultOK)
            {
                return;
            }

            // Copies only the bytes Steam filled so the hex ticket has no trailing zeros.
            byte[] ticketBytes = new byte[_authSessionTicketLength];
            Array.Copy(_authSessionTicket, ticketBytes, _authSessionTicketLength);
            OnAuthSessionTicketResponse(new SteamAuthTicket(ticketBytes, param.m_hAuthTicket));
        }

        private void OnSteamGameOverlayActive(GameOverlayActivated_t activatedCallback)
        {
        }

        private byte[] _authSessionTicket = new byte[1024];
        private uint _authSessionTicketLength;
        private Callback<GetAuthSessionTicketResponse_t> _getAuthSessionTicketResponse;
        private Callback<GameOverlayActivated_t> _gameOverlayActivated;
        private SteamAPIWarningMessageHook_t _steamAPIWarningMessageHook;

        private bool _isInMultiplay = false;
        private float _multiplayStopTime = 0f;
        private bool _multiplayStopNotifyFired = false;
    }

    public class SteamAuthTicket : GameAuthTicket
    {
        public readonly byte[] ticket;
        public readonly HAuthTicket handle;

        public SteamAuthTicket(byte[] ticket, HAuthTicket handle)
        {
            this.ticket = ticket;
            this.handle = handle;
        }

        public override string GetHexTicket()
        {
            // Uppercase hex with no separators, e.g. bytes 0x0A,0xFF give "0AFF".
            return BitConverter.ToString(ticket).Replace("-", "");
        }
    }

    public class SteamInternetConnectivityCheckResult : GameInternetConnectivityCheckResult
    {
        public SteamInternetConnectivityCheckResult(bool passed) : base(passed)
        {
        }
    }
}
