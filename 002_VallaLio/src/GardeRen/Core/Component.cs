namespace GardeRen.Core
{
    /// <summary>
    /// 实体组件：由MasterEntity统一驱动Update/LateUpdate，Dispose后在下一帧被移除
    /// </summary>
    public class Component
    {
        public Entity Entity { get; internal set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// 为true时跳过更新，但不移除
        /// </summary>
        public bool Disable { get; set; }

        public virtual void Setup(params object[] initData)
        {
        }

        /// <summary>
        /// 通过所属实体发布事件
        /// </summary>
        public void Publish<T>(T evt)
        {
            Entity.Publish(evt);
        }

        public virtual void Update()
        {
        }

        public virtual void LateUpdate()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public void Dispose()
        {
            // Repeated calls do nothing.
            if (IsDisposed) return;
            IsDisposed = true;
            if (this is UpdateComponent updateComponent)
            {
                // This leaves the update list at once, so the component is not updated again.
                // allComponents is not touched here.
                MasterEntity.Instance.updateComponents.Remove(updateComponent);
            }
            Entity?.ForgetComponent(this);
            // OnDestroy runs after the entity has forgotten the component, while Entity is still
            // set.
            OnDestroy();
        }
    }

    /// <summary>
    /// 挂上后实体的Update/LateUpdate才会每帧执行
    /// </summary>
    public class UpdateComponent : Component
    {
        public override void Update()
        {
            // Forwards to the owning entity. AddComponent sets Entity before registering the
            // component.
            Entity.Update();
        }

        public override void LateUpdate()
        {
            Entity.LateUpdate();
        }
    }
}
