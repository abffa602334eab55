using System;
using GardeRen.Core;

namespace GardeRen.UTrigger
{
    /// <summary>
    /// 触发条件（数据）；运行时由ComponentType()给出的组件监听并完成它
    /// </summary>
    [Serializable]
    public abstract class UTriggerCondition
    {
        public virtual int MaxProgressCount => 1;

        /// <summary>
        /// This must name a UTriggerConditionComponent subclass, because the manager casts the
        /// added component to it.
        /// </summary>
        public abstract Type ComponentType();

        public virtual string Label()
        {
            return GetType().Name;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class UTriggerConditionAttribute : Attribute
    {
        public enum ConditionGroup
        {
            StandardCondition,
        }

        public UTriggerConditionAttribute(string menuPath, ConditionGroup group)
        {
        }
    }

    /// <summary>
    /// 运行中的条件：Condition在Setup之前由管理器设置，Complete通知所属触发器
    /// </summary>
    public class UTriggerConditionComponent : Component
    {
        public UTriggerCondition Condition { get; internal set; }

        public bool IsCompleted { get; private set; }

        /// <summary>
        /// The manager sets this. It completes the trigger once every sibling condition is
        /// complete.
        /// </summary>
        internal Action<UTriggerConditionComponent> onComplete;

        public virtual void Setup(UTriggerCondition condition)
        {
        }

        /// <summary>
        /// A component already destroyed (its trigger completed, or the save replaced) completes nothing.
        /// </summary>
        public virtual void Complete()
        {
            // Completion fires at most once, so a repeated call never checks the trigger again.
            if (IsCompleted || IsDisposed) return;
            IsCompleted = true;
            onComplete?.Invoke(this);
        }
    }
}
