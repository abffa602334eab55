/*
 * Logs the Stopwatch's elapsed milliseconds at four Unity startup stages, and adds the application
 * version at the splash-screen stage. Watch starts when the class is first initialized, so every
 * time is measured from that point.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class StartupTrace
{
    private static readonly Stopwatch Watch = Stopwatch.StartNew();

    /// <summary>
    /// Each attribute makes Unity call the static method once at that load stage, without any
    /// instance or scene object.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSplashScreen)]
    static void BeforeSplash()
        => Debug.Log($"[Startup] BeforeSplashScreen {Watch.ElapsedMilliseconds}ms\n"+ $" Application version:{Application.version}");

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterAssembliesLoaded)]
    static void AfterAssemblies()
        => Debug.Log($"[Startup] AfterAssembliesLoaded {Watch.ElapsedMilliseconds}ms");

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void BeforeScene()
        => Debug.Log($"[Startup] BeforeSceneLoad {Watch.ElapsedMilliseconds}ms");
    
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void AfterScene()
        => Debug.Log($"[Startup] AfterSceneLoad {Watch.ElapsedMilliseconds}ms");
}
