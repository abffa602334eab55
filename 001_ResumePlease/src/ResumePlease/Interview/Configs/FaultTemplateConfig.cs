/*
 * Enable-flagged config asset with an id that describes a fault template: its FaultEnum category,
 * DocumentFault by default, and a list of per-document fault settings, each a
 * FaultTemplateDocumentConfig.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Main;
using GardeRen.ConfigSo;
using BrabeLio;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class FaultTemplateConfig : BaseConfigSo 
    {

        public string id;
        public List<FaultTemplateDocumentConfig> faultDocumentConfigs;
        public bool enable = true;
        public FaultEnum faultType = FaultEnum.DocumentFault;
        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }
}
