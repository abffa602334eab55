/*
 * Turns a main-menu CustomModeModel into a LevelConfig, using the custom-mode settings read from
 * GameManager.Setting. GenerateConfig checks the model, builds the base level from the chosen mode
 * type, then walks each selected document to gather that document's fault requirements, fault
 * templates and QA items, with duplicates removed. From these and the correct/fault character
 * pools for the selected character types, it builds one weighted character pool in which correct
 * characters and each fault kind share a total weight of about 10000. CurrentModel is set only
 * when generation finishes without throwing, so a failed call leaves the previous model in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;

namespace ResumePlease.Interview.CustomMode
{
    /// <summary>
    /// 将主菜单自定义规则模型转换为 LevelConfig, 并缓存本次生成配置对应的规则模型
    /// </summary>
    public class CustomModeLevelConfigGenerator
    {
        /// <summary>
        /// 自定义模式关卡配置的固定天数
        /// </summary>
        public const int CustomModeLevelDay = 30;
        /// <summary>
        /// 当前存储的自定义模式规则模型
        /// </summary>
        public static CustomModeModel CurrentModel { get; private set; }
        
        /// <summary>
        /// 传入规则模型, 应用游戏代码提供的 CustomModeLevelGenerateConfig 生成 LevelConfig
        /// </summary>
        /// <param name="model">规则模型</param>
        /// <returns>关卡配置</returns>
        public static LevelConfig GenerateConfig(CustomModeModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // characterTypes is a HashSet, so each character category can be added to the pools at
            // most once below.
            if (model.characterTypes == null || model.characterTypes.Count == 0)
            {
                throw new ArgumentException("自定义模式至少需要选择一种角色类型", nameof(model));
            }

            // An empty list passes this check; the level then simply has no document-based faults.
            if (model.documentTypes == null)
            {
                throw new ArgumentException("自定义模式证件列表不能为空", nameof(model));
            }

            //去除空证件及重复证件
            var defaultDocumentTypes = model.documentTypes
                .Where(document => document != DocumentEnum.NONE)
                .Distinct()
                .ToList();
            // Every pool, ratio and fault source below is read from this settings object.
            var customMode = GameManager.Setting.customModeLevelGenerateConfig;
            // The id and randomSeed both come from the model's seed, so the same seed gives the
            // same level id. The graduate and intern certificates are hidden when their document
            // type was not selected.
            var levelConfig = new LevelConfig
            {
                id = $"CustomMode_{model.randomSeed}",

                enable = true,
                day = CustomModeLevelDay,
                customLevel = true,
                customRandomSeed = true,
                randomSeed = model.randomSeed,
                customModeType = model.type,
                enableQAButton = model.qaEnabled,
                enableElectricButton = false,
                noShowGraduate = !defaultDocumentTypes.Contains(DocumentEnum.GradCert),
                noShowInternCret = !defaultDocumentTypes.Contains(DocumentEnum.InternCret),
            };
            // 获得时间配置
            switch (model.type)
            {
                // Only Mode1 has a timed day, taking its start, end and office times from
                // dateConfig, plus a fault limit.
                case ResumePlease.UI.CustomModeType.Mode1:
                {
                    levelConfig.unlimitedTime = false;
                    levelConfig.dayStartTime = customMode.dateConfig.starTime;
                    levelConfig.dayEndTime = customMode.dateConfig.endTime;
                    levelConfig.officeTime = customMode.dateConfig.officeTime;
                    levelConfig.limitFaultCount = true;
                    levelConfig.faultCountLimit = customMode.mode1FaultCountLimit;
                    break;
                }
                // Mode2 has unlimited time but still ends on its own fault-count limit.
                case ResumePlease.UI.CustomModeType.Mode2:
                {
                    levelConfig.unlimitedTime = true;
                    levelConfig.limitFaultCount = true;
                    levelConfig.faultCountLimit = customMode.mode2FaultCountLimit;
                    break;
                }
                // Mode3 has neither a time limit nor a fault-count limit.
                case ResumePlease.UI.CustomModeType.Mode3:
                {
                    levelConfig.unlimitedTime = true;
                    levelConfig.limitFaultCount = false;
                    break;
                }
                // This includes the model's default NONE, so a model whose type was never set
                // cannot produce a level.
                default:
                    throw new ArgumentOutOfRangeException();
            }
            
            // Each list is paired with a set that removes duplicates across documents. The first
            // entry seen for a requirement type, template asset or QA enum is kept, and later ones
            // from other documents are dropped.
            var faultCharacterRequirements = new List<CustomModeLevelGenerateConfig.RequirementConfig>();
            var faultCharacterRequirementTypes = new HashSet<Level.Requirements.RequirementEnum>();
            var faultCharacterTemplates = new List<CustomModeLevelGenerateConfig.FaultTemplateWeightConfig>();
            var faultCharacterTemplateSos = new HashSet<FaultTemplateSo>();
            var faultCharacterQAConfigs = new List<LevelQAItemConfig>();
            var faultCharacterQAItemEnums = new HashSet<QA.InterviewQAItemEnum>();
            foreach (var document in defaultDocumentTypes)
            {
                // Each document uses its first matching document4Fault entry; a document with no
                // entry adds no faults.
                var document4Fault = customMode.document4Fault
                    .Find(item => item.documentType == document);
                if (document4Fault != null)
                {
                    document4Fault.templateVariantConfigs.ForEach(templateConfig =>
                    {
                        // A null template entry, asset or config stops the whole generation
                        // instead of yielding a character with no fault.
                        if (templateConfig == null || templateConfig.template == null ||
                            templateConfig.template.config == null)
                        {
                            throw new InvalidOperationException($"GameConfig 中自定义错误 {document} 存在空的错误模板");
                        }

                        // HashSet.Add returns false for an asset already taken from an earlier
                        // document, so each template appears once.
                        if (faultCharacterTemplateSos.Add(templateConfig.template))
                        {
                            faultCharacterTemplates.Add(templateConfig);
                        }
                    });
                }

                if (document4Fault == null)
                {
                    continue;
                }
                // Requirements are deduplicated by requirementType, not by reference, so two
                // documents with the same type share one requirement.
                document4Fault.requirements.ForEach(requirement =>
                {
                    if (requirement == null)
                    {
                        throw new Exception($"GameConfig 中自定义错误 {document} 存在空的需求配置");
                    }

                    if (faultCharacterRequirementTypes.Add(requirement.requirementType))
                    {
                        faultCharacterRequirements.Add(requirement);
                    }
                });
                // With the question bank turned off, no QA faults are collected, so QA fault
                // characters and QA weight drop out entirely.
                if (model.qaEnabled)
                {
                    foreach (var item in document4Fault.qaConfigs)
                    {
                        if (faultCharacterQAConfigs.FirstOrDefault(q => q.qAItemEnum == item.qAItemEnum) == null)
                        {
                            faultCharacterQAConfigs.Add(item);
                        }

                        // This set ends up holding the same enums as the deduplicated QA config
                        // list.
                        faultCharacterQAItemEnums.Add(item.qAItemEnum);
                    }
                }
            }
            
            // The order of this list matters: requirement fault characters below refer to it by
            // requirementIndex, and both loops walk faultCharacterRequirements in the same order.
            levelConfig.requirements = new List<LevelRequirementConfig>();
            levelConfig.qaConfigs = new List<LevelQAItemConfig>(faultCharacterQAConfigs);
            //问题库 Only Take Inspect 内容
            levelConfig.qaItemsOnlyTakeInspect = new List<QA.InterviewQAItemEnum>(faultCharacterQAItemEnums);
            //需求配置
            foreach (var requirement in faultCharacterRequirements)
            {
                // Every collected requirement must have a localization entry, or the whole
                // generation fails with an exception.
                var requirementLocalization =
                    customMode.requirementLoclizationConfigs.Find(item => item.requirement == requirement.requirementType);
                if (requirementLocalization == null)
                {
                    throw new Exception($"GameConfig 中关卡需求 {requirement.requirementType} 没有找到对应的本地化配置");
                }

                levelConfig.requirements.Add(new LevelRequirementConfig
                {
                    config = requirement.config,
                    requirementType = requirement.requirementType,
                    label = new BrabeLio.Localization.LocalizationLabel(requirementLocalization.label)
                });
            }

            // Despite the names, interns holds the fault-character templates and intercorrects the
            // correct ones, for all selected categories.
            var interns = new List<InterviewCharacterSo>();
            var intercorrects = new List<InterviewCharacterSo>();
            foreach (var characterType in model.characterTypes)
            {
                switch (characterType)
                {
                    // Graduate picks characters whose applicant category is Intern, from both the
                    // correct and the fault lists.
                    case CustomModeCharacterType.Graduate:
                    {
                        intercorrects.AddRange(customMode.correctCharacters.FindAll(item =>
                            item.config.applicantCategory ==
                            InterviewCharacterConfig.ApplicantCategory.Intern));
                        interns.AddRange(customMode.faultCharacters.FindAll(item =>
                            item.config.applicantCategory ==
                            InterviewCharacterConfig.ApplicantCategory.Intern));
                        break;
                    }
                    // Social picks the Adult applicant category.
                    case CustomModeCharacterType.Social:
                    {
                        intercorrects.AddRange(customMode.correctCharacters.FindAll(item =>
                            item.config.applicantCategory == InterviewCharacterConfig.ApplicantCategory.Adult));
                        interns.AddRange(customMode.faultCharacters.FindAll(item =>
                            item.config.applicantCategory == InterviewCharacterConfig.ApplicantCategory.Adult));
                        break;
                    }
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            var characters = new List<LevelCharacterGenerateConfig>();

            // The ratios are scaled to integer weights out of 10000 and truncated; for example, a
            // fault ratio of 0.25 gives 2500 for faults and 7500 for correct characters.
            var faultCharacterRatio = (int)(customMode.faultCharacterRatio * 10000);
            var correctCharacterRatio = (int)((1f - customMode.faultCharacterRatio) * 10000);
            // These sums are the denominators that spread each fault kind's share across its
            // entries by weightMultiplier.
            var requirementWeightMultiplierTotal = faultCharacterRequirements.Sum(requirement => requirement.weightMultiplier);
            var templateWeightMultiplierTotal = faultCharacterTemplates.Sum(template => template.weightMultiplier);

            // Only fault kinds that actually have entries count toward the total. A kind with
            // nothing collected gives its share to the others instead of leaving that weight
            // unused.
            var activeFaultTypeRatioTotal = 0f;
            if (faultCharacterRequirements.Count > 0)
            {
                activeFaultTypeRatioTotal += customMode.requirementFaultCharacterRatio;
            }

            if (faultCharacterTemplates.Count > 0)
            {
                activeFaultTypeRatioTotal += customMode.faultTemplateFaultCharacterRatio;
            }

            if (faultCharacterQAConfigs.Count > 0)
            {
                activeFaultTypeRatioTotal += customMode.qaFaultCharacterRatio;
            }

            // If this total is zero, none of the fault shares below could be computed.
            if (activeFaultTypeRatioTotal <= 0f)
            {
                throw new InvalidOperationException("GameConfig 中自定义模式没有可用的错误类型占比");
            }

            // The requirement share is split per multiplier unit and per fault character. For
            // example, with 2500 fault weight, requirement and template ratios of 0.5 each, a
            // multiplier total of 2 and 5 fault characters, this is 2500*0.5/1/2/5 = 125.
            var requirementWeight = 0f;
            if (faultCharacterRequirements.Count > 0 && customMode.requirementFaultCharacterRatio > 0f)
            {
                if (requirementWeightMultiplierTotal <= 0f)
                {
                    throw new InvalidOperationException("GameConfig 中自定义模式关卡需求权重倍率总和必须大于 0");
                }

                requirementWeight = faultCharacterRatio * customMode.requirementFaultCharacterRatio /
                                    activeFaultTypeRatioTotal /
                                    requirementWeightMultiplierTotal /
                                    interns.Count;
            }

            var templateWeight = 0f;
            if (faultCharacterTemplates.Count > 0 && customMode.faultTemplateFaultCharacterRatio > 0f)
            {
                if (templateWeightMultiplierTotal <= 0f)
                {
                    throw new InvalidOperationException("GameConfig 中自定义模式错误模板权重倍率总和必须大于 0");
                }

                // Computed like requirementWeight, using the template ratio and the template
                // multiplier total.
                templateWeight = faultCharacterRatio * customMode.faultTemplateFaultCharacterRatio /
                                 activeFaultTypeRatioTotal /
                                 templateWeightMultiplierTotal /
                                 interns.Count;
            }

            // QA items have no multiplier, so the QA share is split evenly across QA items and
            // fault characters.
            var qaWeight = faultCharacterQAConfigs.Count > 0
                ? faultCharacterRatio * customMode.qaFaultCharacterRatio / activeFaultTypeRatioTotal /
                  faultCharacterQAConfigs.Count /
                  interns.Count
                : 0f;
            // This is integer division, so the remainder is dropped; for example, 7500 across 7
            // correct characters gives 1071 each, 7497 in total.
            var correctWeight = correctCharacterRatio / intercorrects.Count;
            // All characters go into one Default pool at index 0, and correct and fault entries
            // compete directly by weight.
            var config = new LevelCharacterGenerateConfig
            {
                index = 0,
                type = LevelCharacterGenerateConfig.GenerateEnum.Default,
                characters = new List<LevelCharacterGenerateConfig.CharacterWithWeightConfig>()
            };
            // Despite its name, this list also receives every fault entry added below.
            var correctCharacterWeights = new List<LevelCharacterGenerateConfig.CharacterWithWeightConfig>();
            //无错误角色
            foreach (var character in intercorrects)
            {
                correctCharacterWeights.Add(new LevelCharacterGenerateConfig.CharacterWithWeightConfig
                {
                    weight = correctWeight,
                    character = new LevelCharacterGenerateConfig.CharacterGenerateConfig
                    {
                        character = character,
                        faultConfig = new LevelCharacterGenerateConfig.CharacterGenerateConfig.CharacterGenerateFaultConfig
                        {
                            faultType = Level.GenerateCharacterFaultType.None
                        }
                    }
                });
            }

            var requirementIndex = 0;
            //需求
            foreach (var requirement in faultCharacterRequirements)
            {
                foreach (var character in interns)
                {
                    // Each (requirement, fault character) pair is one entry. In the example above,
                    // a requirement with multiplier 1 gets 125 per character, 625 over 5
                    // characters, and a total multiplier of 2 brings the requirement share to
                    // 1250, half of 2500. The cast truncates, so a small product can yield a
                    // weight of 0.
                    correctCharacterWeights.Add(new LevelCharacterGenerateConfig.CharacterWithWeightConfig
                    {
                        weight = (int)(requirementWeight * requirement.weightMultiplier),
                        character = new LevelCharacterGenerateConfig.CharacterGenerateConfig
                        {
                            character = character,
                            faultConfig = new LevelCharacterGenerateConfig.CharacterGenerateConfig.CharacterGenerateFaultConfig
                            {
                                faultType = Level.GenerateCharacterFaultType.Requirement,
                                requirementIndex = requirementIndex
                            }
                        }
                    });
                }

                // The index grows once per requirement, not per character, so it matches that
                // requirement's position in levelConfig.requirements.
                requirementIndex++;
            }

            //错误模板
            foreach (var template in faultCharacterTemplates)
            {
                foreach (var character in interns)
                {
                    // Template fault entries carry the template asset itself rather than an index.
                    correctCharacterWeights.Add(new LevelCharacterGenerateConfig.CharacterWithWeightConfig
                    {
                        weight = (int)(templateWeight * template.weightMultiplier),
                        character = new LevelCharacterGenerateConfig.CharacterGenerateConfig
                        {
                            character = character,
                            faultConfig = new LevelCharacterGenerateConfig.CharacterGenerateConfig.CharacterGenerateFaultConfig
                            {
                                faultType = Level.GenerateCharacterFaultType.FaultTemplate,
                                template = template.template
                            }
                        }
                    });
                }
            }

            //QA
            foreach (var qaItem in faultCharacterQAConfigs)
            {
                foreach (var character in interns)
                {
                    // QA fault entries are identified by their QA enum, which is also listed in
                    // qaItemsOnlyTakeInspect.
                    correctCharacterWeights.Add(new LevelCharacterGenerateConfig.CharacterWithWeightConfig
                    {
                        weight = (int)qaWeight,
                        character = new LevelCharacterGenerateConfig.CharacterGenerateConfig
                        {
                            character = character,
                            faultConfig = new LevelCharacterGenerateConfig.CharacterGenerateConfig.CharacterGenerateFaultConfig
                            {
                                faultType = Level.GenerateCharacterFaultType.QA,
                                qaItemEnum = qaItem.qAItemEnum
                            }
                        }
                    });
                }
            }
            config.characters = correctCharacterWeights;
            characters.Add(config);
            // 配置生成关卡池
            levelConfig.characters = characters;
            // Set only after every check has passed, so the stored model always matches the last
            // config returned.
            CurrentModel = model;
            return levelConfig;
        }
    }
}
