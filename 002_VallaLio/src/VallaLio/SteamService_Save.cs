using UnityEngine;
using Steamworks;

namespace VallaLio
{
    /// <summary>
    /// Uses the standalone file-based saving unchanged.
    /// </summary>
    public class SteamService_Save : StandaloneService_Save
    {

    }
}
