using System.Collections.Generic;
using ResumePlease.Interview.Document.Fields;
using ResumePlease.Interview.Level.QA;
using ResumePlease.Interview.Level.Requirements;

namespace ResumePlease.Interview.Document.Faults
{
    /// <summary>
    /// 面试者身上的问题：违反的招聘要求、材料上的错误字段、答错的问题
    /// </summary>
    public class CharacterFaultModel
    {
        /// <summary>
        /// Requirements the character currently breaks; ResetFaultModel removes any that pass once
        /// documents change.
        /// </summary>
        public List<BaseRequirement> requirementList = new List<BaseRequirement>();
        public List<FaultTemplateDocumentFaultComponent> documentFaultList = new List<FaultTemplateDocumentFaultComponent>();
        public List<QARequirement> qARequirements = new List<QARequirement>();
    }

    /// <summary>
    /// 一份材料按错误模板出错的字段
    /// </summary>
    public class FaultTemplateDocumentFaultComponent
    {
        public DocumentEnum document;
        public List<IDocumentField> faultFields = new List<IDocumentField>();
    }
}
