using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GardeRen.Core;
using GardeRen.Utils;

namespace GardeRen
{
    /// <summary>
    /// 游戏主实体（挂载根实体与组件容器）
    /// </summary>
    public sealed class MasterEntity : Entity
    {
        private static MasterEntity _instance;

        private float timer = 0;

        public static int mainThreadId { get; private set; }

        public static MasterEntity Instance => _instance;
        /// <summary>
        /// 所有根实体（即不挂载于任何实体的实体）的字典，以key进行统计，默认key为entityAllEntities总数。重复key将被忽略
        /// </summary>
        public Dictionary<int, Entity> entityById { get; private set; } = new Dictionary<int, Entity>();
        /// <summary>
        /// 所有实体，以类型为分类单位统计，每一个类型的实体在其列表中的索引称为该实体的entityId
        /// </summary>
        public Dictionary<Type, List<Entity>> entities { get; private set; } = new Dictionary<Type, List<Entity>>();

        /// <summary>
        /// 游戏全局所有的组件
        /// </summary>
        public List<Component> allComponents { get; private set; } = new List<Component>();

        /// <summary>
        /// 游戏的所有Update组件，在添加和移除组件的时候会被插入/剔除
        /// </summary>
        public List<UpdateComponent> updateComponents { get; private set; } = new List<UpdateComponent>();

        /// <summary>
        /// Singleton: a second construction throws, and the constructing thread is recorded as the
        /// main thread.
        /// </summary>
        public MasterEntity()
        {
            if (_instance != null)
                throw new Exception("Master Entity只能创建一次");

            _instance = this;

            mainThreadId = Thread.CurrentThread.ManagedThreadId;

            // The log manager is created before serialization so it is available during setup.
            Entity.Create<LogManager>();

            Serialization.SerializationManager.Initialize();
        }

        public static bool IsMainThread()
        {
            return Thread.CurrentThread.ManagedThreadId == mainThreadId;
        }

        public override void Destroy()
        {
            // Snapshots both levels because destroying an entity changes these collections during
            // the loop.
            foreach (var entities in this.entities.Values.ToList())
            {
                foreach (var entity in new List<Entity>(entities))
                    Entity.Destroy(entity);
            }
        }

        public override void Update()
        {
            List<Component> removedList = new List<Component>();
            int count = allComponents.Count;
            if (count == 0)
                return;
            // Iterates backwards so components added by an Update at the end of the list are not
            // run this frame.
            for (int i = count - 1; i >= 0; --i)
            {
                var comp = allComponents[i];
                // Components of disabled entities are skipped before the disposed check, so they
                // are not removed until their entity is enabled again.
                if (comp.Entity.Enable == false)
                    continue;
                if (comp.IsDisposed)
                {
                    removedList.Add(comp);
                    continue;
                }

                if (comp.Disable)
                    continue;

                comp.Update();
            }

            // Removal is deferred because removing mid-loop would shift indices still to be
            // visited.
            foreach (var rm in removedList)
            {
                allComponents.Remove(rm);
            }
        }

        public override void LateUpdate()
        {
            if (allComponents.Count == 0)
                return;
            for (int i = allComponents.Count - 1; i >= 0; --i)
            {
                var comp = allComponents[i];
                if (comp.IsDisposed)
                {
                    // Removing by index is fine here because the loop goes backwards.
                    allComponents.RemoveAt(i);
                    continue;
                }
                if (comp.Disable)
                    continue;
                comp.LateUpdate();
            }
        }

        public override void OnApplicationQuit()
        {
            foreach (var entities in this.entities.Values.ToList())
            {
                foreach (var entity in new List<Entity>(entities))
                    entity.OnApplicationQuit();
            }
        }

    }
}
