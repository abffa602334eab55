namespace GardeRen.Utils
{
    /// <summary>
    /// Application paths, read once on first use so worker threads can use them too.
    /// </summary>
    public static class ApplicationHelper
    {
        private static string _persistentDataPath;

        public static string persistentDataPath => _persistentDataPath ??= UnityEngine.Application.persistentDataPath;
    }
}
