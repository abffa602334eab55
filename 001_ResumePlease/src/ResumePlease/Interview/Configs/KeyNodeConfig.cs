/*
 * Marks one day number as a key node, as serializable data.
 */
using System;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class KeyNodeConfig
    {
        /// <summary>
        /// 第几天的关键节点
        /// </summary>
        public int day;
    }
}
