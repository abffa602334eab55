using System;
using System.Collections.Generic;

namespace ResumePlease.Interview.CustomMode
{
    /// <summary>
    /// A new model has no character types and type NONE, and GenerateConfig rejects both until they
    /// are set.
    /// </summary>
    [Serializable]
    public class CustomModeModel
    {
        /// <summary>
        /// 固定种子，整个自定义模式要复用的随机种子
        /// </summary>
        public int randomSeed;
        /// <summary>
        /// 已选择的角色类型
        /// </summary>
        public HashSet<CustomModeCharacterType> characterTypes = new HashSet<CustomModeCharacterType>();
        /// <summary>
        /// 已选择的证件类型
        /// </summary>
        public List<Document.DocumentEnum> documentTypes = new List<Document.DocumentEnum>();
        /// <summary>
        /// 是否开启问题库
        /// </summary>
        public bool qaEnabled;
        /// <summary>
        /// 自定义模式类型
        /// </summary>
        public UI.CustomModeType type = UI.CustomModeType.NONE;
    }
}
