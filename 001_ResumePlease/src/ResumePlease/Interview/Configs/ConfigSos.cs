using UnityEngine;
using GardeRen.ConfigSo;
using GardeRen.SaveSystem;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// Each asset only wraps one config object; the base class reads it through Config.
    /// </summary>
    [CreateAssetMenu(fileName = "GameConfig", menuName = "ResumePlease/GameConfig")]
    public class GameConfigSo : GameScriptableObject
    {
        /// <summary>
        /// Returns the serialized field itself, so edits made on the asset are what Config exposes.
        /// </summary>
        public override BaseConfigSo Config => config;

        public GameConfig config = new GameConfig();
    }

    /// <summary>
    /// The same pattern repeats for every config type below: one asset class, one config field.
    /// </summary>
    [CreateAssetMenu(fileName = "InterviewCharacter", menuName = "ResumePlease/InterviewCharacter")]
    public class InterviewCharacterSo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public InterviewCharacterConfig config = new InterviewCharacterConfig();
    }

    [CreateAssetMenu(fileName = "FaultTemplate", menuName = "ResumePlease/FaultTemplate")]
    public class FaultTemplateSo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public FaultTemplateConfig config = new FaultTemplateConfig();
    }

    [CreateAssetMenu(fileName = "School", menuName = "ResumePlease/School")]
    public class SchoolSo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public SchoolConfig config = new SchoolConfig();
    }

    [CreateAssetMenu(fileName = "Company", menuName = "ResumePlease/Company")]
    public class CompanySo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public CompanyConfig config = new CompanyConfig();
    }

    [CreateAssetMenu(fileName = "Conversation", menuName = "ResumePlease/Conversation")]
    public class ConversationSo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public ConversationConfig config = new ConversationConfig();
    }

    [CreateAssetMenu(fileName = "HeadImgTemplete", menuName = "ResumePlease/HeadImgTemplete")]
    public class HeadImgTempleteSo : GameScriptableObject
    {
        public override BaseConfigSo Config => config;

        public HeadImgTempleteConfig config = new HeadImgTempleteConfig();
    }
}
