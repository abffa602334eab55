using Newtonsoft.Json;

namespace GardeRen.Serialization
{
    /// <summary>
    /// 存档序列化的全局设置
    /// </summary>
    public static class SerializationManager
    {
        public static void Initialize()
        {
            // Save data may reference the same object twice (records pointing back at their owner);
            // such loops are skipped instead of throwing while a slot is written.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            };
        }
    }
}
