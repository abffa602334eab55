using System;
using System.Collections.Generic;
using System.Linq;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace GardeRen.UTrigger
{
    /// <summary>
    /// 触发器：记录已完成的触发器，监听未完成触发器的条件，全部条件完成时执行奖励
    /// </summary>
    public class UTriggerManager : SingletonEntity<UTriggerManager>
    {
        private UTriggerContextSaveData _saveData = new UTriggerContextSaveData();
        private readonly Dictionary<string, Entity> _running = new Dictionary<string, Entity>();

        /// <summary>
        /// Binds to the slot's save data and starts listening to every trigger not yet completed.
        /// </summary>
        public void Setup(UTriggerContextSaveData saveData, IEnumerable<UTriggerConfig> configs)
        {
            // Triggers still running for the previous save are destroyed first, so their
            // conditions stop writing into the new save data.
            foreach (var entity in _running.Values) Destroy(entity);
            _running.Clear();
            // The list is not copied, so completions go straight into the save object passed in.
            _saveData = saveData;
            foreach (var config in configs.Where(item => !WasCompleted(item)))
            {
                Run(config);
            }
        }

        private void Run(UTriggerConfig config)
        {
            // One child entity per trigger holds its condition components, and destroying it stops
            // them all.
            var entity = CreateWithParent<Entity>(this);
            _running[config.GetID()] = entity;
            var components = new List<UTriggerConditionComponent>();
            foreach (var condition in config.conditions)
            {
                var component = (UTriggerConditionComponent)entity.AddComponent(condition.ComponentType());
                component.Condition = condition;
                component.onComplete = _ =>
                {
                    // A config with no conditions never completes here, since no component exists
                    // to report.
                    if (components.All(item => item.IsCompleted)) CompleteUTrigger(config, false);
                };
                components.Add(component);
            }
            // Setup runs only after every component exists, so a condition that completes during
            // Setup is checked against the full list.
            components.ForEach(item => item.Setup(item.Condition));
        }

        public bool WasCompleted(string id)
        {
            return _saveData.completedIds.Contains(id);
        }

        public bool WasCompleted(UTriggerConfig config)
        {
            return WasCompleted(config.GetID());
        }

        /// <summary>
        /// Marks the trigger completed; its items run unless silent.
        /// </summary>
        public void CompleteUTrigger(UTriggerConfig config, bool silent)
        {
            var id = config.GetID();
            // Repeat completions are ignored, so items run at most once per save.
            if (WasCompleted(id)) return;
            _saveData.completedIds.Add(id);
            if (_running.TryGetValue(id, out var entity))
            {
                _running.Remove(id);
                Destroy(entity);
            }
            // Silent completion records the ID but grants no items.
            if (silent) return;
            foreach (var item in config.items)
            {
                item.OnComplete();
            }
        }
    }
}
