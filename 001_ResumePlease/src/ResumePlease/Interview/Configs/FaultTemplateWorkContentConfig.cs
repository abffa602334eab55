/*
 * Holds one WorkContentFaultType value as serializable work-content fault data.
 */
using System;
using ResumePlease.Interview.WorkContent;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class FaultTemplateWorkContentConfig
    {
        public WorkContentFaultType faultType;
      
    }
}
