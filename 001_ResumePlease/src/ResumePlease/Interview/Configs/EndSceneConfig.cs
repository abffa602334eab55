/*
 * Pairs a GameEndingEnum with a scene name; GameConfig.GetEndSceneConfig picks the first entry
 * whose ending matches.
 */
using System;
using UnityEngine;
using BrabeLio.UI;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 游戏通关结局
    /// </summary>
    [Serializable]
    public class EndSceneConfig
    {
        public GameEndingEnum ending;
        public string sceneName;

        /// <summary>
        /// 是否是测试失败
        /// </summary>
        public bool failed;
    }
}
