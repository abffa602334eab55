/*
 * Turns each LevelRequirementConfig into a BaseRequirement subclass through the attribute type
 * registry, keyed by the requirement enum's name. Serves the results by index or by type. Entries
 * whose type is None are logged and skipped.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level.Requirements;
using GardeRen;
using GardeRen.AttributeType;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using Assets.Scripts.ResumePlease;

namespace ResumePlease.Interview.Level
{
    public class RequirementHandler : Entity
    {
        public List<BaseRequirement> requirements = new List<BaseRequirement>();
        
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }
        
        public void Handle(List<LevelRequirementConfig> requirementConfigs)
        {
            foreach (LevelRequirementConfig requirementConfig in requirementConfigs)
            {
                if (requirementConfig.requirementType == RequirementEnum.None)
                {
                    Log.Error("关卡需求不能是None");
                    continue;
                }
                
                // The key is the enum's name, the same string that RequirementAttribute.Id returns
                // for the class tagged with that type.
                BaseRequirement requirement = SingletonEntity<GameAttributeTypeRegistryManager>.Instance.InstanceType<RequirementAttribute, BaseRequirement>(requirementConfig.requirementType.ToString());
                // The config is applied before the requirement is added to the list.
                requirement.SetConfig(requirementConfig);
                requirements.Add(requirement);
            }
        }
        
        public BaseRequirement GetRequirement(int index)
        {
            // Rejects indexes at or past Count; a negative index fails in the list indexer
            // instead.
            if (requirements.Count <= index)
            {
                throw new ArgumentOutOfRangeException($"关卡没有第{index}个Requirement");
            }

            return requirements[index];
        }
        
        public T GetRequirement<T>() where T : BaseRequirement
        {
            // Returns the first requirement of type T, including its subclasses, or null when none
            // matches.
            return (T) requirements.Find(item=>item is T);
        }
    }
}
