namespace VallaLio
{
    /// <summary>
    /// The same data folder as GardeRen.Utils.ApplicationHelper, readable from the save worker thread.
    /// </summary>
    public static class ApplicationManager
    {
        public static string persistentDataPath => GardeRen.Utils.ApplicationHelper.persistentDataPath;
    }
}
