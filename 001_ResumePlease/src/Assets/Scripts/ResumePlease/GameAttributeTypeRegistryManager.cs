using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GardeRen.AttributeType;
using GardeRen.Core.Singletons;
using ResumePlease.Interview.InspectPoints;

namespace Assets.Scripts.ResumePlease
{
    /// <summary>
    /// 以特性注册的类型：按特性类型和ID查找实现类
    /// </summary>
    public class GameAttributeTypeRegistryManager : SingletonEntity<GameAttributeTypeRegistryManager>
    {
        /// <summary>
        /// Keyed by the attribute's exact runtime type, so a derived attribute class gets its own
        /// table, separate from its base.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<string, Type>> _types = new Dictionary<Type, Dictionary<string, Type>>();

        /// <summary>
        /// 所有质询点注册器（ID → 类型）
        /// </summary>
        public Dictionary<string, Type> inspectPoints => Registered(typeof(InspectPointRegistrarAttribute));

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            // Only concrete classes in this assembly are scanned, so every registered type can be
            // created by InstanceType.
            foreach (var type in typeof(GameAttributeTypeRegistryManager).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
            {
                // With inherit false, an attribute on a base class does not register its
                // subclasses. One class may carry several attributes and so appear in several
                // tables.
                foreach (var attribute in type.GetCustomAttributes<BaseAttribute>(false))
                {
                    var byId = Registered(attribute.GetType());
                    // A repeated id under the same attribute type stops startup with both class
                    // names.
                    if (byId.ContainsKey(attribute.Id()))
                    {
                        throw new Exception($"{attribute.GetType().Name}重复注册了{attribute.Id()}：{byId[attribute.Id()].Name}和{type.Name}");
                    }
                    byId[attribute.Id()] = type;
                }
            }
        }

        private Dictionary<string, Type> Registered(Type attributeType)
        {
            if (!_types.TryGetValue(attributeType, out var byId))
            {
                byId = new Dictionary<string, Type>();
                _types[attributeType] = byId;
            }
            return byId;
        }

        public Type GetType<TAttr>(string id) where TAttr : BaseAttribute
        {
            // An unknown id returns null. An attribute type with nothing registered gets an empty
            // table as a side effect.
            return Registered(typeof(TAttr)).TryGetValue(id, out var type) ? type : null;
        }

        /// <summary>
        /// 新建以TAttr注册为id的类型的实例；没有注册时抛出异常
        /// </summary>
        public TBase InstanceType<TAttr, TBase>(string id) where TAttr : BaseAttribute
        {
            var type = GetType<TAttr>(id) ?? throw new Exception($"没有以{typeof(TAttr).Name}注册的{id}");
            return (TBase)Activator.CreateInstance(type);
        }
    }
}
