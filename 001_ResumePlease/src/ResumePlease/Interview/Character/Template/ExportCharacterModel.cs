using System;
using ResumePlease.Interview.Configs;

namespace ResumePlease.Interview.Character.Template
{
    /// <summary>
    /// 生成面试者所用的全部输入：同一份模型再生成一次得到同一个面试者
    /// </summary>
    [Serializable]
    public class ExportCharacterModel
    {
        public string characterId;
        /// <summary>
        /// Both seed and config are needed to rebuild the same character; changing either gives a
        /// different one.
        /// </summary>
        public int seed;
        public LevelCharacterGenerateConfig.CharacterGenerateConfig config;
    }
}
