using System;

namespace GardeRen.UTrigger
{
    /// <summary>
    /// 触发器完成时执行的奖励项
    /// </summary>
    [Serializable]
    public abstract class UTriggerItem
    {
        public virtual string Label()
        {
            return GetType().Name;
        }

        /// <summary>
        /// Runs once when its trigger completes, in list order. It does not run when the trigger is
        /// completed silently.
        /// </summary>
        public virtual void OnComplete()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class UTriggerItemAttribute : Attribute
    {
        public enum ItemGroup
        {
            StandardItem,
        }

        public UTriggerItemAttribute(string menuPath, ItemGroup group)
        {
        }
    }
}
