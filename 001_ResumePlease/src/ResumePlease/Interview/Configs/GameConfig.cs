/*
 * Holds the game's global tuning in one GameConfig asset, whose GetID always returns "Config". It
 * also holds CustomModeLevelGenerateConfig, the data for generating custom-mode levels: documents
 * that can carry faults, their QA items, weighted requirements and fault templates, candidate
 * pools and fault ratios. Most members are plain serialized fields. The logic here covers three
 * things: lazy parsing of date strings into cached DateTime values, a lookup of end scenes by
 * ending, and two private helpers that rebuild derived lists from the document4Fault entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ResumePlease.DormSystem.Config.So;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Helpers;
using ResumePlease.Main;
using ResumePlease.UI;
using UnityEngine;
using UnityEngine.Serialization;
using GardeRen.ConfigSo;
using BrabeLio;
using BrabeLio.Configs;
using BrabeLio.Localization;
using CommoditySo = ResumePlease.DormSystem.Config.So.CommoditySo;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// Level-generation settings for custom mode; its two private helpers rebuild
    /// requirementLoclizationConfigs and each document's templateVariantConfigs from
    /// document4Fault.
    /// </summary>
    [Serializable]
    public class CustomModeLevelGenerateConfig
    {
        /// <summary>
        /// Pairs a fault template with a weight multiplier, 1 by default; ImportTemplateVariants
        /// creates these with multiplier 1.
        /// </summary>
        [Serializable]
        public class FaultTemplateWeightConfig
        {
            public FaultTemplateSo template;

            //权重的乘数
            public float weightMultiplier = 1;
        }
        /// <summary>
        /// One requirement a document can carry: its enum kind, a typed config object and a weight
        /// multiplier defaulting to 1.
        /// </summary>
        [Serializable]
        public class RequirementConfig
        {
            public Level.Requirements.RequirementEnum requirementType;
            /// <summary>
            /// SerializeReference makes Unity store the runtime subclass of BaseRequirementConfig
            /// with its own fields, so each entry can hold a different requirement config type; the
            /// field may also be null.
            /// </summary>
            [SerializeReference]
            public  Level.Requirements.BaseRequirementConfig config;
            public float weightMultiplier = 1;
        }

        /// <summary>
        /// Per-document generation entry; templateVariants is the plain list of templates, and
        /// templateVariantConfigs is the weighted copy that ImportTemplateVariants rebuilds from
        /// it.
        /// </summary>
        [Serializable]
        public class DocumentWithFaultConfig
        {
            public DocumentEnum documentType;
            public List<LevelQAItemConfig> qaConfigs;
            public List<QA.InterviewQAItemEnum> qaItemsOnlyTakeInspect;
            
            /// <summary>
            /// SyncRequirementLoclizationConfigs calls ForEach on this list for every document
            /// without a null check, so each entry needs a list, even an empty one.
            /// </summary>
            public List<RequirementConfig> requirements;
            
            public List<FaultTemplateSo> templateVariants=new();
            public List<FaultTemplateWeightConfig> templateVariantConfigs=new();
        }

        [Serializable]
        public class DateConfig
        {
            public int starTime = 9;
            public int endTime = 21;
            
            public float officeTime = 5;
        }
        
        /// <summary>
        /// Source list for both private helpers; each entry's requirements and templateVariants
        /// feed the derived lists.
        /// </summary>
        public List<DocumentWithFaultConfig> document4Fault = new();

        public DateConfig dateConfig = new();
        public int mode1FaultCountLimit = 3; // 难度1 错误文件数量限制
        public int mode2FaultCountLimit = 1; // 难度2 错误文件数量限制
        
        /// <summary>
        /// Candidate pools start empty. Of the ratios below, faultCharacterRatio defaults to 0.5,
        /// and the three fault-kind ratios default to 0.34 + 0.33 + 0.33 = 1.0; nothing here checks
        /// that they still sum to 1 after editing.
        /// </summary>
        public List<InterviewCharacterSo> correctCharacters = new();
        public List<InterviewCharacterSo> faultCharacters = new();
        
        /// <summary>
        /// 生成错误候选人的比例
        /// </summary>
        public float faultCharacterRatio = 0.5f;
        /// <summary>
        /// 在要求范围内的错误候选人
        /// </summary>
        public float requirementFaultCharacterRatio = 0.34f;
        
        /// <summary>
        /// 错误模版
        /// </summary>
        public float faultTemplateFaultCharacterRatio = 0.33f;
        
        /// <summary>
        /// QA错误
        /// </summary>
        public float qaFaultCharacterRatio = 0.33f;
        
        /// <summary>
        /// Pairs a requirement kind with a localized label; SyncRequirementLoclizationConfigs
        /// produces at most one entry per distinct requirement kind.
        /// </summary>
        [Serializable]
        public class RequirementLoclizationConfig
        {
            public Level.Requirements.RequirementEnum requirement;
            public FormattableLocalizationLabel label;
        }

        /// <summary>
        /// Derived list, cleared and refilled by SyncRequirementLoclizationConfigs.
        /// </summary>
        public List<RequirementLoclizationConfig> requirementLoclizationConfigs = new();

        /// <summary>
        /// Closes the generic BaseSelectableList over LevelRequirementConfig and
        /// RequirementAttribute into a named class, adding no members.
        /// </summary>
        [Serializable]
        public class RequirementItemList: BaseSelectableList<LevelRequirementConfig, Level.Requirements.RequirementAttribute>
        {
        }

        /// <summary>
        /// 根据所有requirementConfig 把requirementLoclize信息也更新新一份
        /// </summary>
        private void SyncRequirementLoclizationConfigs()
        {
            // Clearing first makes each sync a full rebuild: kinds no longer used by any document
            // disappear, and every kept kind gets a new empty label, so label text entered earlier
            // is not carried over.
            requirementLoclizationConfigs.Clear();

            // Example: two documents that both list requirement kind A, plus one listing B, give
            // two entries, A then B, in first-seen order.
            document4Fault.ForEach(doc =>
            {
                doc.requirements.ForEach(req =>
                {
                    // Skips kinds already added, which keeps one entry per requirement kind across
                    // all documents.
                    if (requirementLoclizationConfigs.Exists(c => c.requirement == req.requirementType))
                    {
                        return;
                    }
                    // Finds the enum member by name; a value that is not a declared member turns
                    // into digits through ToString, GetField returns null, and the
                    // null-conditional below skips that kind.
                    var fieldInfo = typeof(Level.Requirements.RequirementEnum).GetField(req.requirementType.ToString());
                    var attr = fieldInfo?.GetCustomAttribute<Sirenix.OdinInspector.LabelTextAttribute>();
                    // Only kinds whose enum member carries an Odin LabelText attribute get an
                    // entry; the attribute's text is not copied into the label.
                    if (attr != null)
                    {
                        requirementLoclizationConfigs.Add(new RequirementLoclizationConfig
                        {
                            requirement = req.requirementType,
                            label = new FormattableLocalizationLabel()
                        });
                    }
                });
            });
        }

        //导入templateVariants到templateVariantConfigs
        private void ImportTemplateVariants()
        {
            // Replaces each document's weighted list rather than merging into it, so any
            // multiplier edited earlier is reset to 1.
            document4Fault.ForEach(document =>
            {
                // Keeps order and duplicates: templateVariants of T1, T2, T1 yields three weighted
                // entries, each with multiplier 1. An empty list yields an empty list, while a
                // null templateVariants makes Select throw ArgumentNullException.
                document.templateVariantConfigs = document.templateVariants.Select(template=>new FaultTemplateWeightConfig
                {
                    template=template,
                    weightMultiplier = 1
                }).ToList();
            });
        }
    }

    /// <summary>
    /// Global tuning asset; unlike the other config assets here, which return a stored id and
    /// enable flag, GetID returns a constant and IsEnable always returns true.
    /// </summary>
    [Serializable]
    public class GameConfig : BaseConfigSo
    {
        public DormGameConfig dormGameConfig;
        public GameObject defaultTutorialPrefab;

        public CustomModeLevelGenerateConfig customModeLevelGenerateConfig = new CustomModeLevelGenerateConfig();
        /// <summary>
        /// Two document prefab tables of the same type, one named for adult applicants; each maps a
        /// DocumentEnum to a prefab.
        /// </summary>
        public List<DocumentPrefabConfig> adultDocumentBaseConfig;
        public List<DocumentPrefabConfig> documentBaseConfig;
        //1407170601【未创建资源文件夹】 次要 获得两张Permanent ID照片
        public GameObject permanentIDTemporaryPrefab;
        public GameObject permanentIDPrefab;
        public string playerName = "C89";
        public string startDateTime;

        public float conversationTimeScale = 10;
        public FormattableLocalizationLabel temporaryTitle;
        public FormattableLocalizationLabel permanentTitle;

        public List<SchoolSo> provinceSchool;
        public List<SchoolSo> communitySchool;
        public List<SchoolSo> AETop3s;

        //1407170601【校验不符合资料规则的内容】 校验日期的合法性
        //1407170601【校验不符合资料规则的内容】 校验日期的合法性
        public string dateRightStart;
        /// <summary>
        /// Parsed cache of dateRightStart; as a private field without SerializeField it is not
        /// saved, so it holds default after each load and is filled on the first read of
        /// RightDateStart.
        /// </summary>
        DateTime _rightDateStart;

        public string dateRightEnd;
        DateTime _rightDateEnd;

        public string dateFaultStart;
        DateTime _faultDateStart;

        public string dateFaultEnd;
        DateTime _faultDateEnd;

        /// <summary>
        /// Parses dateRightStart once and caches the result. Because default(DateTime) doubles as
        /// the not-yet-parsed marker, a string that parses to DateTime.MinValue is parsed again on
        /// every read, and edits to the string after the cache is filled are not seen.
        /// </summary>
        public DateTime RightDateStart
        {
            get
            {
                if (_rightDateStart == default(DateTime))
                {
                    // DateTime.Parse uses the current culture; a null string throws
                    // ArgumentNullException and an unparseable one throws FormatException, again
                    // on each read until a parse succeeds.
                    _rightDateStart = DateTime.Parse(dateRightStart);
                }
                return _rightDateStart;
            }
        }

        /// <summary>
        /// Same lazy parse-and-cache pattern as RightDateStart, over dateRightEnd.
        /// </summary>
        public DateTime RightDateEnd
        {
            get
            {
                if (_rightDateEnd == default(DateTime))
                {
                    _rightDateEnd = DateTime.Parse(dateRightEnd);
                }
                return _rightDateEnd;
            }
        }

        /// <summary>
        /// Same lazy parse-and-cache pattern as RightDateStart, over dateFaultStart.
        /// </summary>
        public DateTime FaultDateStart
        {
            get
            {
                if (_faultDateStart == default(DateTime))
                {
                    _faultDateStart = DateTime.Parse(dateFaultStart);
                }
                return _faultDateStart;
            }
        }

        /// <summary>
        /// Same lazy parse-and-cache pattern as RightDateStart, over dateFaultEnd.
        /// </summary>
        public DateTime FaultDateEnd
        {
            get
            {
                if (_faultDateEnd == default(DateTime))
                {
                    _faultDateEnd = DateTime.Parse(dateFaultEnd);
                }
                return _faultDateEnd;
            }
        }
        public float thanksActiveSoundDelay = 0.5f;
        public float continueWorkHour = 0.5f;
        public int penalty = 5;
        public int bounds = 20;

        public int startAddBIDay = 4;

        public float addBI = 2;
        public float faultAddBI = 1;
        public float otAddBI = 2;
        public List<KeyNodeConfig> keyNodeConfig = new List<KeyNodeConfig>();
        /// <summary>
        /// Four ranges stored as DateTimeRange; each parses its strings lazily in the same way as
        /// the date properties above.
        /// </summary>
        public DateTimeRange birthRightDate;
        public DateTimeRange birthFaultDate;
        public DateTimeRange idExpiryRightDate;
        public DateTimeRange idExpiryFaultDate;
        public List<BILevel> bILevels = new List<BILevel>();
        public PlayerLevelConfig playerLevelConfig = new PlayerLevelConfig();

        public List<EndSceneConfig> endSceneConfigs = new List<EndSceneConfig>();

        public List<SettlementRatingModel> settlementRatingModel = new List<SettlementRatingModel>();


        public List<SettlementConversationConfig> settlementConversation = new List<SettlementConversationConfig>();

        /// <summary>
        /// Uses List.Find, so with duplicate endings only the first entry is ever returned, and
        /// when no entry matches the result is null.
        /// </summary>
        public EndSceneConfig GetEndSceneConfig(GameEndingEnum ending)
        {
            return endSceneConfigs.Find(c => c.ending == ending);
        }

        /// <summary>
        /// Lists score and salary pairs as plain data; nothing here sorts them or checks for
        /// repeated scores.
        /// </summary>
        [Serializable]
        public class ScoreConfig
        {
            [Serializable]
            public class ScoreSalary
            {
                public int score;
                public int salary;
            }
            public List<ScoreSalary> scoreSalary = new List<ScoreSalary>();
        }


        /// <summary>
        /// Demo assessment settings: rating thresholds with icons, success and fault heading
        /// labels, per-character feedback labels for each outcome, and showOptionAfterTime
        /// defaulting to 5.
        /// </summary>
        [Serializable]
        public class DemoAssessmentConfig
        {
            [Serializable]
            public class RatingConfig
            {
                public Statistics.RatingLevel ratingLevel;
                public int ratingRatingThresholds;
                public Sprite icon;
            }
            public FormattableLocalizationLabel successTextHeadLabel;
            public FormattableLocalizationLabel faultTextHeadLabel;
            public List<RatingConfig> ratingConfig = new();
            [Serializable]
            public class FeedbackInterivewCharacterConfig
            {
                public InterviewCharacterSo character;
                public FormattableLocalizationLabel label1;
            }

            public List<FeedbackInterivewCharacterConfig> feedbackInterivewCharacterConfigSuccess = new ();
            public List<FeedbackInterivewCharacterConfig> feedbackInterivewCharacterConfigFault = new ();
            public float showOptionAfterTime = 5;
        }

        [Serializable]
        public class EasyModeConfig
        {
            public int bonus = 30;
        }

        [Serializable]
        public class ControllerInputConfig
        {
            public float sensitivity = 500;
        }

        /// <summary>
        /// 游戏Demo考核的配置
        /// </summary>
        public DemoAssessmentConfig demoAssessmentConfig = new DemoAssessmentConfig();

        /// <summary>
        /// 简单模式的额外配置
        /// </summary>
        public EasyModeConfig easyModeConfig = new EasyModeConfig();

        public ControllerInputConfig controllerInputConfig = new ControllerInputConfig();

        public ScoreConfig scoreConfig = new ScoreConfig();

        /// <summary>
        /// A min and max pair; nothing here checks that min is not above max or that levels do not
        /// overlap.
        /// </summary>
        [Serializable]
        public class BILevel
        {
            public float min;
            public float max;
        }

        /// <summary>
        /// Date range kept as two serialized strings with lazily parsed DateTime caches; built
        /// through the two-argument constructor, it fills both forms at once.
        /// </summary>
        [Serializable]
        public class DateTimeRange
        {
            /// <summary>
            /// These strings are what Unity saves; the private DateTime fields below are not
            /// serialized and are rebuilt from the strings on first read.
            /// </summary>
            [SerializeField] private string start;
            [SerializeField] private string end;
            private DateTime _start;
            private DateTime _end;

            /// <summary>
            /// Declared because adding the two-argument constructor removes C#'s implicit
            /// parameterless one, which new DateTimeRange() needs.
            /// </summary>
            public DateTimeRange() { }

            public DateTimeRange(DateTime start, DateTime end)
            {
                this._start = start;
                this._end = end;
                // The strings keep only the date: a start at 15:30 is cached with its time, but
                // after a reload Start parses the string and returns midnight of that day.
                this.start = start.ToString("yyyy-MM-dd");
                this.end = end.ToString("yyyy-MM-dd");
            }

            public DateTime Start
            {
                get
                {
                    // default(DateTime) marks an unparsed cache, so a start equal to
                    // DateTime.MinValue is reparsed on each read; a null or invalid string throws
                    // from DateTime.Parse.
                    if (_start == default(DateTime))
                    {
                        _start = DateTime.Parse(start);
                    }
                    return _start;
                }
            }

            public DateTime End
            {
                get
                {
                    // Same marker rule as Start: a default value triggers a parse of end, which
                    // throws on a null or invalid string.
                    if (_end == default(DateTime))
                    {
                        _end = DateTime.Parse(end);
                    }
                    return _end;
                }
            }

            /// <summary>
            /// Reads Start and End, parsing them if needed, and passes both to
            /// DateTimeHelper.RandomDateTime, so a parse failure surfaces from this call.
            /// </summary>
            public DateTime RandomDateTime()
            {
                return DateTimeHelper.RandomDateTime(Start, End);
            }
        }

        /// <summary>
        /// Constant id, so every GameConfig asset reports the same id "Config".
        /// </summary>
        public string GetID()
        {
            return "Config";
        }

        public bool IsEnable()
        {
            return true;
        }
    }
}
