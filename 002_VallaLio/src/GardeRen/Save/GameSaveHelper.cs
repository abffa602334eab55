using System.IO;
using System.Text;
using Newtonsoft.Json;
using GardeRen.Utils;

namespace GardeRen.Save
{
    /// <summary>
    /// Save files under persistentDataPath/Save, written as UTF-8 JSON.
    /// </summary>
    public static class GameSaveHelper
    {
        private const string SaveFolderName = "Save";

        private static string GetPath(string fileName)
        {
            // Example: "slot0.json" becomes <persistentDataPath>/Save/slot0.json.
            return Path.Combine(ApplicationHelper.persistentDataPath, SaveFolderName, fileName);
        }

        public static byte[] JsonSerializeObject(object data)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
        }

        public static T JsonDeserializeObject<T>(byte[] bytes)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes));
        }

        public static void SaveFile(object data, string fileName)
        {
            string path = GetPath(fileName);
            // Creates the Save folder on the first write and has no effect once it exists.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Overwrites any existing file with that name.
            File.WriteAllBytes(path, JsonSerializeObject(data));
        }

        /// <summary>
        /// A missing or unreadable file gives null (default).
        /// </summary>
        public static T LoadFile<T>(string fileName)
        {
            string path = GetPath(fileName);
            if (!File.Exists(path)) return default;
            try
            {
                return JsonDeserializeObject<T>(File.ReadAllBytes(path));
            }
            catch (JsonException e)
            {
                UnityEngine.Debug.LogError($"Save file {fileName} could not be read: {e.Message}");
                return default;
            }
        }

        public static void DeleteFile(string fileName)
        {
            string path = GetPath(fileName);
            // A missing file is ignored.
            if (File.Exists(path)) File.Delete(path);
        }
    }
}
