using System;

namespace GardeRen.AttributeType
{
    /// <summary>
    /// 以ID注册类型的特性
    /// </summary>
    public abstract class BaseAttribute : Attribute
    {
        /// <summary>
        /// The ID the marked type is registered under.
        /// </summary>
        public abstract string Id();
    }
}
