/*
 * Per-document part of a fault template: the DocumentEnum it targets, a DocumentFaultType
 * defaulting to FieldFault, and per-field fault entries.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Document;
using ResumePlease.Interview.Level.Fault;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 文件错误配置
    /// </summary>
   [Serializable]
    public class FaultTemplateDocumentConfig
    {
        public DocumentEnum documentEnum;
        public List<FaultDocumentFieldConfig> configs;
        public DocumentFaultType documentFault=DocumentFaultType.FieldFault;
    }
}
