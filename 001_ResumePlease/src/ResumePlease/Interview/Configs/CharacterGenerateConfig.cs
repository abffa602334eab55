using System;
using System.Collections.Generic;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Document;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 角色生成配置
    /// </summary>
    [Serializable]
    public class CharacterGenerateConfig
    {
        /// <summary>
        /// 简历信息
        /// </summary>
        public CharacterGenerateInformationConfig information;
        /// <summary>
        /// 头像信息
        /// </summary>
        public CharacterGenerateImageConfig image;
    }

    /// <summary>
    /// 毕业生相关信息
    /// </summary>
    [Serializable]
    public class CharacterGenerateGraduateInfoConfig
    {
        /// <summary>
        /// 学校
        /// </summary>
        public SchoolSo school;

        /// <summary>
        /// 学院权重列表
        /// </summary>
        public List<DepartmentWeight> departments;

        /// <summary>
        /// Like the other weight fields in these configs, weight defaults to 1, so newly added
        /// entries start with equal weight. Here department is a plain ID string rather than an
        /// asset reference, so a mistyped ID can't be caught by the reference itself.
        /// </summary>
        [Serializable]
        public class DepartmentWeight
        {
            /// <summary>
            /// 学院 ID
            /// </summary>
            public string department;
            /// <summary>
            /// 权重
            /// </summary>
            public int weight = 1;
        }

        /// <summary>
        /// 权重
        /// </summary>
        public int weight = 1;
    }

    /// <summary>
    /// 角色生成头像信息
    /// </summary>
    [Serializable]
    public class CharacterGenerateImageConfig
    {
        /// <summary>
        /// 模板配置
        /// </summary>
        [Serializable]
        public class TemplateConfig
        {
            /// <summary>
            /// 权重
            /// </summary>
            public int weight;
            /// <summary>
            /// 模板
            /// </summary>
            public HeadImgTempleteSo template;
        }

        /// <summary>
        /// 出现挎包的概率 (0 -> 1)
        /// </summary>
        [Range(0, 1)]
        public float satchelShow;
        /// <summary>
        /// 出现挂件及贴纸的概率 (0 -> 1)
        /// </summary>
        [Range(0, 1)]
        public float decoShow; 
        /// <summary>
        /// 是否非法
        /// </summary>
        public bool illegal;
        /// <summary>
        /// 模板列表及每个模板的权重
        /// </summary>
        public List<TemplateConfig> templates = new List<TemplateConfig>();
        
        /// <summary>
        /// 自定义模板
        /// </summary>
        public bool customTemplete;
        /// <summary>
        /// 特殊的模板
        /// </summary>
        public HeadImgTempleteSo specialTemplate;
    }

    /// <summary>
    /// 角色生成简历文档信息
    /// </summary>
    [Serializable]
    public class CharacterGenerateInformationConfig
    {
        /// <summary>
        /// 毕业生证书缺失配置
        /// </summary>
        [Serializable]
        public class GraduateDocumentWithoutConfig
        {
            /// <summary>
            /// 类型
            /// </summary>
            public enum WithoutType
            {
                /// <summary>
                /// 缺失
                /// </summary>
                Without,
                /// <summary>
                /// 存在
                /// </summary>
                With,
            }
            
            /// <summary>
            /// 缺失类型
            /// </summary>
            public WithoutType withoutType;
            /// <summary>
            /// 权重
            /// </summary>
            public int weight = 1;
        }
        
        /// <summary>
        /// 通用证件缺失配置
        /// </summary>
        [Serializable]
        public class CommonDocumentWithoutConfig
        {
            /// <summary>
            /// 类型
            /// </summary>
            public enum WithoutType
            {
                /// <summary>
                /// 缺失 (未出现该证件)
                /// </summary>
                Without,
                /// <summary>
                /// 存在 (出现该证件)
                /// </summary>
                With,
            }
            
            /// <summary>
            /// 缺失类型
            /// </summary>
            public WithoutType withoutType;
            /// <summary>
            /// 权重
            /// </summary>
            public int weight = 1;
        }

        /// <summary>
        /// 实习生证书缺失配置
        /// </summary>
        [Serializable]
        public class InternDocumentWithoutConfig
        {
            /// <summary>
            /// 类型
            /// </summary>
            public enum WithoutType
            {
                /// <summary>
                /// 全缺失
                /// </summary>
                WithoutAll,
                /// <summary>
                /// 单缺失
                /// </summary>
                WithoutOne,
                /// <summary>
                /// 均存在
                /// </summary>
                With,
            }
            
            /// <summary>
            /// 缺失类型
            /// </summary>
            public WithoutType withoutType;
            /// <summary>
            /// 权重
            /// </summary>
            public int weight = 1;
        }

        /// <summary>
        /// 员工表配置
        /// </summary>
        [Serializable]
        public class EmployeeSheetConfig
        {
          /// <summary>
          /// 表现等级及权重
          /// </summary>
          [Serializable]
          public class PerformanceWeightConfig
          {
              /// <summary>
              /// 表现等级
              /// </summary>
              public EmployeeSheetPerformanceLevel level;
              /// <summary>
              /// 权重
              /// </summary>
              public int weight = 1;
          }
          
          /// <summary>
          /// 证件缺失
          /// </summary>
          public List<CommonDocumentWithoutConfig> without;
          /// <summary>
          /// 表现等级权重
          /// </summary>
          public List<PerformanceWeightConfig> performance;
          /// <summary>
          /// 日薪范围
          /// </summary>
          public Vector2Int dailySalaryRange;
          /// <summary>
          /// 入职年份范围
          /// </summary>
          public Vector2Int entryDateMinMax;
        }
        
        /// <summary>
        /// 自定义生日年份
        /// </summary>
        public bool customBirthDateRange;
        /// <summary>
        /// 出生年份范围
        /// </summary>
        public Vector2Int birthDateYearRange;
        /// <summary>
        /// 简历缺失
        /// </summary>
        public bool cvWithout;
        /// <summary>
        /// 毕业生证书缺失
        /// </summary>
        public List<GraduateDocumentWithoutConfig> graduateDocumentWithoutConfigs;
        /// <summary>
        /// 实习生证书缺失
        /// </summary>
        public List<InternDocumentWithoutConfig> internDocumentWithoutConfigs;
        /// <summary>
        /// 心理异常检查表缺失
        /// </summary>
        public List<CommonDocumentWithoutConfig> mentalWithout;
        /// <summary>
        /// 合法身份证件缺失
        /// </summary>
        public List<CommonDocumentWithoutConfig> permanentIDWithout;
        /// <summary>
        /// 心理异常检查表指标
        /// </summary>
        public MentalConfig mental;
        /// <summary>
        /// 职业人格测试配置
        /// </summary>
        public PersonalityConfig personalityCertConfig;
        /// <summary>
        /// 员工表配置
        /// </summary>
        public EmployeeSheetConfig employeeSheetConfig;
        /// <summary>
        /// 毕业生相关信息
        /// </summary>
        public List<CharacterGenerateGraduateInfoConfig> graduates;
        /// <summary>
        /// 实习生相关信息
        /// </summary>
        public CharacterGenerateInternInfoConfig intern;
        /// <summary>
        /// 不显示文档配置
        /// </summary>
        public List<DocumentNotShowConfig> documentNotShowConfigs;
        /// <summary>
        /// 不显示文档配置
        /// </summary>
        [Serializable]
        public class DocumentNotShowConfig
        {
            /// <summary>
            /// 文档枚举
            /// </summary>
            public DocumentEnum document;
            /// <summary>
            /// 值 (概率)
            /// </summary>
            [Range(0, 1)]
            public float value;
        }

        /// <summary>
        /// 心理异常检查表指标随机上下界 Vector2Int(min, max)
        /// </summary>
        [Serializable]
        public class MentalConfig
        {
            /// <summary>
            /// PI 上下界
            /// </summary>
            public Vector2Int PI;
            /// <summary>
            /// BI 上下界
            /// </summary>
            public Vector2Int BI;
            /// <summary>
            /// SI 上下界
            /// </summary>
            public Vector2Int SI;
        }

        /// <summary>
        /// 职业人格测试配置
        /// </summary>
        [Serializable]
        public class PersonalityConfig
        {
            /// <summary>
            /// 证件缺失配置
            /// </summary>
            public List<CommonDocumentWithoutConfig> without;
            /// <summary>
            /// 外向指标上下界
            /// </summary>
            public Vector2 extroversion;
            /// <summary>
            /// 合作意欲指标上下界
            /// </summary>
            public Vector2 teamwork;
        }
    }

    /// <summary>
    /// 实习生相关信息
    /// </summary>
    [Serializable]
    public class CharacterGenerateInternInfoConfig
    {
        /// <summary>
        /// 实习期数量权重
        /// </summary>
        [Serializable]
        public class InternCountWeight
        {
            /// <summary>
            /// 实习期数量
            /// </summary>
            public int count;
            /// <summary>
            /// 权重
            /// </summary>
            public int weight = 1;
        }
        
        /// <summary>  
        /// 公司的权重
        /// </summary>
        [Serializable]
        public class InternWeight
        {
            /// <summary>
            /// 公司
            /// </summary>
            public CompanySo company;
            /// <summary>
            /// 实习时间 (月)
            /// </summary>
            public int time;
            /// <summary>
            /// 锁定部门
            /// </summary>
            public bool lockDepartment;
            /// <summary>
            /// 部门 ID
            /// </summary>
            [SerializeField]
            public string departmentId;
            /// <summary>
            /// 权重
            /// </summary>
            public int weight = 1;
        }

        /// <summary>
        /// 可能出现的实习期数量权重列表
        /// </summary>
        public List<InternCountWeight> interncount = new List<InternCountWeight>();

        /// <summary>
        /// 可能出现的实习公司及权重列表
        /// </summary>
        public List<InternWeight> interns = new List<InternWeight>();
    }

    /// <summary>
    /// 角色生成特定角色配置
    /// </summary>
    [Serializable]
    public class CharacterSpecialGenerateConfig
    {
        /// <summary>
        /// 角色名字
        /// </summary>
        public string name;
        /// <summary>
        /// 证件列表
        /// </summary>
        public List<DocumentPrefabConfig> documents;
        /// <summary>
        /// 第一句问候语后解锁下一步按钮
        /// </summary>
        public bool unlockNextButtonAfterHello;
    }
}
