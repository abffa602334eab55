/*
 * Pairs a document field, given as a raw integer, with a DocumentFieldFaultType that defaults to
 * Random.
 */
using System;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level.Fault;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 文件字段错误配置
    /// </summary>
    [Serializable]
    public class FaultDocumentFieldConfig
    {
        public int fieldTypeValue;
        public DocumentFieldFaultType faultEnum = DocumentFieldFaultType.Random;
    }
}
