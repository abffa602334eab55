using System;

namespace GardeRen.ConfigSo
{
    /// <summary>
    /// 配置：以ID区分，可被禁用
    /// </summary>
    public interface BaseConfigSo
    {
        /// <summary>
        /// The ID that tells configs apart.
        /// </summary>
        string GetID();

        /// <summary>
        /// false marks the config as disabled.
        /// </summary>
        bool IsEnable();
    }

    /// <summary>
    /// 可从带TAttr标记的实现中挑选条目的配置列表
    /// </summary>
    [Serializable]
    public class BaseSelectableList<TItem, TAttr> where TAttr : Attribute
    {
    }
}
