using System;
using System.Collections.Generic;
using System.Linq;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Character.Template;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Document.Faults;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Helpers;
using ResumePlease.Interview.Level.QA;
using UnityEngine;
using Assets.Scripts.ResumePlease;
using GardeRen.Core;
using GardeRen.Core.Singletons;
using Random = UnityEngine.Random;

namespace ResumePlease.Interview.Level
{
    /// <summary>
    /// 按关卡的面试者池生成面试者：信息、材料，以及按配置加上的问题（违反要求、错误模板或答错问题）
    /// </summary>
    public class CharacterGenerateManager : Entity
    {
        private LevelConfig _levelConfig;
        private int _generatedCount;

        /// <summary>
        /// Resets the count and reseeds UnityEngine.Random, which is shared by everything that
        /// draws from it.
        /// </summary>
        public void Handle(LevelConfig levelConfig)
        {
            _levelConfig = levelConfig;
            _generatedCount = 0;
            // A custom day uses its own seed; a story day is the same for the same slot and day.
            int seed = levelConfig.customRandomSeed
                ? levelConfig.randomSeed
                : (SingletonEntity<GameSaveManager>.Instance.GameData.id ?? "").Aggregate(17, (hash, c) => unchecked(hash * 31 + c)) ^ levelConfig.day;
            Random.InitState(seed);
        }

        public CharacterEntity GenerateCharacter(out ExportCharacterModel exportModel)
        {
            // Uses the pool with the largest index not above the generated count. With pools at 0
            // and 3, applicants 0 to 2 come from pool 0 and 3 onward from pool 3. Throws when no
            // pool starts at or before the count.
            var pool = _levelConfig.characters.Where(item => item.index <= _generatedCount).OrderBy(item => item.index).LastOrDefault()
                       ?? throw new Exception($"关卡{_levelConfig.id}没有第{_generatedCount}位面试者的配置");
            LevelCharacterGenerateConfig.CharacterWithWeightConfig picked;
            if (pool.type == LevelCharacterGenerateConfig.GenerateEnum.Order)
            {
                // An Order pool hands out its list in sequence, and its last entry repeats once
                // the list runs out.
                picked = pool.characters[Math.Min(_generatedCount - pool.index, pool.characters.Count - 1)];
            }
            else
            {
                picked = PickWeighted(pool.characters, item => item.weight);
            }
            _generatedCount++;
            exportModel = new ExportCharacterModel
            {
                characterId = picked.character.character.config.GetID(),
                seed = Random.Range(int.MinValue, int.MaxValue),
                config = picked.character,
            };
            return GenerateWithImport(exportModel);
        }

        /// <summary>
        /// 按导出的模型生成（同一模型得到同一位面试者）
        /// </summary>
        public CharacterEntity GenerateWithImport(ExportCharacterModel model)
        {
            // Saves and restores the shared state so one applicant's draws do not shift later
            // ones. The steps below draw in a fixed order; reordering them changes what a given
            // seed produces.
            var state = Random.state;
            Random.InitState(model.seed);
            var config = model.config.character.config;
            var entity = CreateEntity(config);
            entity.information = GenerateInformation(config);
            CreateDocuments(entity);
            AddQARequirements(entity);
            ApplyFault(entity, model.config.faultConfig);
            Random.state = state;
            return entity;
        }

        private CharacterEntity CreateEntity(InterviewCharacterConfig config)
        {
            var type = typeof(CharacterEntity);
            if (config.special && config.specialConfig != null)
            {
                var registry = SingletonEntity<GameAttributeTypeRegistryManager>.Instance;
                var configId = config.specialConfig.GetType().GetCustomAttributes(typeof(SpeicalCharacterConfigAttribute), false)
                    .Cast<SpeicalCharacterConfigAttribute>().FirstOrDefault()?.Id();
                // Falls back to CharacterEntity when the config has no id or the id has no
                // registered type.
                type = (configId != null ? registry.GetType<SpeicalCharacterAttribute>(configId) : null) ?? type;
            }
            // The type is known only at run time, so the generic creator is called through
            // reflection with a null target.
            var create = typeof(Entity).GetMethod(nameof(CreateWithParent)).MakeGenericMethod(type);
            return (CharacterEntity)create.Invoke(null, new object[] { this, new object[] { config } });
        }

        /// <summary>
        /// Negative weights count as 0, and all-zero weights pick uniformly. Null or empty input
        /// gives default. For weights 1 and 3, a roll of 0 picks the first and rolls 1 to 3 pick
        /// the second.
        /// </summary>
        internal static T PickWeighted<T>(IList<T> items, Func<T, int> weight)
        {
            if (items == null || items.Count == 0) return default;
            int total = items.Sum(item => Math.Max(0, weight(item)));
            if (total <= 0) return items[Random.Range(0, items.Count)];
            int roll = Random.Range(0, total);
            foreach (var item in items)
            {
                roll -= Math.Max(0, weight(item));
                if (roll < 0) return item;
            }
            return items[items.Count - 1];
        }

        private static int RangeInclusive(Vector2Int range)
        {
            // Unity's int Range excludes the max, so +1 makes y reachable: (1,3) gives 1, 2 or 3.
            return Random.Range(range.x, range.y + 1);
        }

        private Information GenerateInformation(InterviewCharacterConfig config)
        {
            var setting = GameManager.Setting;
            var generate = config.generate.information;
            var information = new Information
            {
                name = config.special && !string.IsNullOrEmpty(config.specialConfig?.name) ? config.specialConfig.name : CharacterHelper.RandomName(),
                applicantCategory = config.applicantCategory,
                temporary = config.temporary,
                illegalHeader = config.generate.image.illegal,
                residenceReason = (ResidenceReasonType)Random.Range(0, Enum.GetValues(typeof(ResidenceReasonType)).Length),
                idExpiryDate = setting.idExpiryRightDate.RandomDateTime(),
            };
            // Called after illegalHeader is set, because the head image depends on it.
            information.headImg = HeadImgGenerator.GeneratorSpecial(config, information.illegalHeader);
            // Days are drawn only from 1 to 28, so every month is valid.
            information.birthDate = generate.customBirthDateRange
                ? new DateTime(RangeInclusive(generate.birthDateYearRange), Random.Range(1, 13), Random.Range(1, 29))
                : setting.birthRightDate.RandomDateTime();
            var graduate = PickWeighted(generate.graduates, item => item.weight);
            if (graduate != null)
            {
                information.school = graduate.school.config;
                var departmentId = PickWeighted(graduate.departments, item => item.weight)?.department;
                // Falls back to the school's first department. School and department stay null
                // when no graduate option is picked.
                information.department = information.school.departments.Find(item => item.id == departmentId) ?? information.school.departments.FirstOrDefault();
            }
            information.gradTime = DateTimeHelper.RandomDateTime(setting.RightDateStart, setting.RightDateEnd);
            information.intern = new List<Information.InternInformation>();
            // No intern config, or no count picked, means no internships.
            int internCount = generate.intern == null ? 0 : PickWeighted(generate.intern.interncount, item => item.weight)?.count ?? 0;
            for (int i = 0; i < internCount; i++)
            {
                var intern = PickWeighted(generate.intern.interns, item => item.weight);
                // Stops adding internships as soon as no intern option can be picked.
                if (intern == null) break;
                var internInformation = new Information.InternInformation();
                internInformation.company.SetCompanyConfig(intern.company.config);
                if (intern.lockDepartment) internInformation.company.SetDepartmentId(intern.departmentId);
                else internInformation.RandomDepartment();
                // A fixed time above 0 is used as is; otherwise the time is random.
                if (intern.time > 0) internInformation.internTime = intern.time;
                else internInformation.RandomInternTime();
                information.intern.Add(internInformation);
            }
            if (generate.mental != null)
            {
                // The mental date falls 1 to 59 days before the level's current date.
                information.mental = new Information.MentalInformation
                {
                    PI = RangeInclusive(generate.mental.PI),
                    BI = RangeInclusive(generate.mental.BI),
                    SI = RangeInclusive(generate.mental.SI),
                    date = LevelManager.Instance.CurrentDate.AddDays(-Random.Range(1, 60)),
                };
            }
            if (generate.personalityCertConfig != null)
            {
                information.personality = new Information.PersonalityInformation
                {
                    expiryDate = Information.PersonalityInformation.RightDate.RandomDateTime(),
                    extroversion = Random.Range(generate.personalityCertConfig.extroversion.x, generate.personalityCertConfig.extroversion.y),
                    teamwork = Random.Range(generate.personalityCertConfig.teamwork.x, generate.personalityCertConfig.teamwork.y),
                };
            }
            if (generate.employeeSheetConfig != null)
            {
                information.employeeSheet = new Information.EmployeeSheetInformation
                {
                    entryDate = RangeInclusive(generate.employeeSheetConfig.entryDateMinMax),
                    dailySalary = RangeInclusive(generate.employeeSheetConfig.dailySalaryRange),
                    performance = PickWeighted(generate.employeeSheetConfig.performance, item => item.weight)?.level ?? default,
                };
            }
            return information;
        }

        /// <summary>
        /// Returns false, meaning the document is present, when there are no configs.
        /// </summary>
        private static bool Without<T>(List<T> configs, Func<T, int> weight, Func<T, bool> isWithout)
        {
            var picked = PickWeighted(configs, weight);
            return picked != null && isWithout(picked);
        }

        /// <summary>
        /// 按信息和材料预制体配置准备材料；没有预制体的材料种类和关卡不出示的材料不准备
        /// </summary>
        private void CreateDocuments(CharacterEntity entity)
        {
            var information = entity.information;
            var generate = entity.Config.generate.information;
            // Adult applicants use the adult prefab set when one exists. A special character's own
            // non-empty list overrides both.
            var prefabs = information.applicantCategory == InterviewCharacterConfig.ApplicantCategory.Adult && GameManager.Setting.adultDocumentBaseConfig != null
                ? GameManager.Setting.adultDocumentBaseConfig
                : GameManager.Setting.documentBaseConfig;
            if (entity.Config.special && entity.Config.specialConfig?.documents != null && entity.Config.specialConfig.documents.Count > 0)
            {
                prefabs = entity.Config.specialConfig.documents;
            }
            CharacterDocument Add(DocumentEnum type, bool without, params IDocumentField[] fields)
            {
                var prefab = prefabs.Find(item => item.document == type)?.prefab;
                // Returns null and adds nothing when the kind has no prefab.
                if (prefab == null) return null;
                // The level may leave the graduation or internship certificates out.
                if ((type == DocumentEnum.GradCert && !LevelManager.Instance.needShowGraduate)
                    || (type == DocumentEnum.InternCret && !LevelManager.Instance.needShowInternCret)) return null;
                var document = type == DocumentEnum.InternCret ? new InternCretDocument() : new CharacterDocument();
                document.type = type;
                document.prefab = prefab;
                document.without = without;
                var notShow = generate.documentNotShowConfigs?.Find(item => item.document == type);
                // A config value of 0.3 hides the document about 30% of the time.
                document.notShow = notShow != null && Random.value < notShow.value;
                document.fields.AddRange(fields);
                entity.AddDocument(document);
                return document;
            }
            T Field<T, TValue>(TValue value) where T : DocumentField<TValue>, new()
            {
                var field = new T();
                field.SetRightValue(value);
                return field;
            }

            Add(DocumentEnum.CV, generate.cvWithout,
                Field<NameField, string>(information.name), Field<BirthDateField, DateTime>(information.birthDate),
                Field<SchoolField, SchoolConfig>(information.school), Field<DepartmentField, DepartmentConfig>(information.department),
                Field<GradTimeField, DateTime>(information.gradTime));
            Add(DocumentEnum.GradCert, Without(generate.graduateDocumentWithoutConfigs, item => item.weight, item => item.withoutType == CharacterGenerateInformationConfig.GraduateDocumentWithoutConfig.WithoutType.Without),
                Field<NameField, string>(information.name), Field<SchoolField, SchoolConfig>(information.school),
                Field<DepartmentField, DepartmentConfig>(information.department), Field<GradTimeField, DateTime>(information.gradTime));
            Add(DocumentEnum.IDCard, false,
                Field<NameField, string>(information.name), Field<BirthDateField, DateTime>(information.birthDate),
                Field<IDExpiryDateField, DateTime>(information.idExpiryDate));
            var internWithout = PickWeighted(generate.internDocumentWithoutConfigs, item => item.weight)?.withoutType ?? CharacterGenerateInformationConfig.InternDocumentWithoutConfig.WithoutType.With;
            // Drawn whenever there are internships, whatever internWithout is, so the number of
            // draws does not depend on it.
            int withoutOne = information.intern.Count > 0 ? Random.Range(0, information.intern.Count) : -1;
            for (int i = 0; i < information.intern.Count; i++)
            {
                var intern = information.intern[i];
                bool without = internWithout == CharacterGenerateInformationConfig.InternDocumentWithoutConfig.WithoutType.WithoutAll
                               || (internWithout == CharacterGenerateInformationConfig.InternDocumentWithoutConfig.WithoutType.WithoutOne && i == withoutOne);
                // Add returns null when the level hides internship certificates, and then nothing
                // is linked.
                if (Add(DocumentEnum.InternCret, without, Field<NameField, string>(information.name),
                        Field<CompanyField, CompanyConfig>(intern.company.GetCompanyConfig()), Field<InternTimeField, int>(intern.internTime)) is InternCretDocument cert)
                {
                    cert.InternInformation = intern;
                }
            }
            if (information.mental != null)
            {
                Add(DocumentEnum.MentalCert, Without(generate.mentalWithout, item => item.weight, item => item.withoutType == CharacterGenerateInformationConfig.CommonDocumentWithoutConfig.WithoutType.Without),
                    Field<NameField, string>(information.name), Field<MentalBIField, int>(information.mental.BI));
            }
            // Temporary applicants get no permanent ID.
            if (!information.temporary)
            {
                Add(DocumentEnum.PermanentID, Without(generate.permanentIDWithout, item => item.weight, item => item.withoutType == CharacterGenerateInformationConfig.CommonDocumentWithoutConfig.WithoutType.Without),
                    Field<NameField, string>(information.name), Field<BirthDateField, DateTime>(information.birthDate));
            }
        }

        /// <summary>
        /// 面试者对关卡每个问题都有一份自己的答案（默认答对）
        /// </summary>
        private void AddQARequirements(CharacterEntity entity)
        {
            foreach (var item in _levelConfig.qaConfigs)
            {
                // One requirement per level question, answered correctly by default. Faults are
                // applied afterwards.
                var requirement = new QARequirement(item, false);
                requirement.SetFault(false);
                entity.faultModel.qARequirements.Add(requirement);
            }
        }

        private void ApplyFault(CharacterEntity entity, LevelCharacterGenerateConfig.CharacterGenerateConfig.CharacterGenerateFaultConfig fault)
        {
            switch (fault.faultType)
            {
                case GenerateCharacterFaultType.Requirement:
                    var requirement = LevelManager.Instance.requirementHandle.GetRequirement(fault.requirementIndex);
                    // The applicant is made to break this requirement, and it is recorded as one
                    // of the applicant's faults.
                    requirement.MakeFault(entity);
                    entity.faultModel.requirementList.Add(requirement);
                    break;
                case GenerateCharacterFaultType.FaultTemplate:
                    foreach (var documentConfig in fault.template.config.faultDocumentConfigs)
                    {
                        // Each document of that kind gets its own component. Fields the document
                        // lacks are skipped, and a component with no fields is dropped.
                        foreach (var document in entity.GetDocuments(documentConfig.documentEnum))
                        {
                            var component = new FaultTemplateDocumentFaultComponent { document = documentConfig.documentEnum };
                            foreach (var fieldConfig in documentConfig.configs)
                            {
                                if (document.GetField((DocumentFieldEnum)fieldConfig.fieldTypeValue) is IDocumentField field)
                                {
                                    field.MakeFault();
                                    component.faultFields.Add(field);
                                }
                            }
                            if (component.faultFields.Count > 0) entity.faultModel.documentFaultList.Add(component);
                        }
                    }
                    break;
                case GenerateCharacterFaultType.QA:
                    var qa = entity.faultModel.qARequirements.Find(item => item.QAItemEnum == fault.qaItemEnum);
                    // A QA fault for an item the level does not ask about still gets a
                    // requirement.
                    if (qa == null)
                    {
                        qa = new QARequirement(new LevelQAItemConfig { qAItemEnum = fault.qaItemEnum }, false);
                        entity.faultModel.qARequirements.Add(qa);
                    }
                    qa.SetFault(true);
                    break;
            }
        }
    }
}
