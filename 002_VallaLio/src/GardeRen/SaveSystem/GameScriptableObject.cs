using Sirenix.OdinInspector;
using GardeRen.ConfigSo;

namespace GardeRen.SaveSystem
{
    /// <summary>
    /// 配置资源：资源只是外壳，内容是Config
    /// </summary>
    public abstract class GameScriptableObject : SerializedScriptableObject
    {
        /// <summary>
        /// Subclasses return the config this asset wraps.
        /// </summary>
        public abstract BaseConfigSo Config { get; }

        /// <summary>
        /// 资源创建时以资源名调用
        /// </summary>
        public virtual void OnCreated(string name)
        {
        }

        /// <summary>
        /// 配置ID对应的资源文件名
        /// </summary>
        public virtual string GetFileName(string id)
        {
            // By default the resource file is named exactly as the config ID.
            return id;
        }
    }
}
