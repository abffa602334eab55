using ResumePlease.Interview.Configs;

namespace ResumePlease.Interview.Level.Requirements
{
    /// <summary>
    /// 关卡的一条招聘要求：由[Requirement]注册，按配置实例化
    /// </summary>
    public abstract class BaseRequirement
    {
        public RequirementEnum type;
        public LevelRequirementConfig levelConfig;

        /// <summary>
        /// Must run before Config or type is read. type comes from the config's requirementType.
        /// </summary>
        public virtual void SetConfig(LevelRequirementConfig config)
        {
            levelConfig = config;
            type = config.requirementType;
        }

        /// <summary>
        /// 面试者是否满足这条要求
        /// </summary>
        public abstract bool GetCheckResult(CharacterEntity character);

        /// <summary>
        /// 生成面试者时让他违反这条要求
        /// </summary>
        public abstract void MakeFault(CharacterEntity character);
    }

    /// <summary>
    /// 带参数配置的要求
    /// </summary>
    public abstract class BaseRequirement<TConfig> : BaseRequirement where TConfig : BaseRequirementConfig
    {
        /// <summary>
        /// Null when levelConfig.config is not a TConfig, because 'as' does not throw.
        /// </summary>
        public TConfig Config => levelConfig.config as TConfig;
    }
}
