/*
 * Serializable company data: a CompanyConfig asset carries display data, an enable flag and its
 * departments, and each CompanyDepartmentConfig pairs an id and name with the correct and faulty
 * work-content conversations. CompanyAndDepartmentSelector looks a company up by id and resolves a
 * department by matching departmentId against each department's id.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Main;
using GardeRen.ConfigSo;
using BrabeLio.Localization;
using UnityEngine;
namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class CompanyDepartmentConfig 
    {
        public string id;
        public FormattableLocalizationLabel departmentName;
        public CompanyWorkContentConversationConfig workContentConversations = new CompanyWorkContentConversationConfig();
    }
    [Serializable]
    public class CompanyConfig : BaseConfigSo
    {

        public List<Sprite> fakeIcons = new List<Sprite>();
        public Sprite icon;
        public string id;
        public FormattableLocalizationLabel description;
        public int index;
        public LocalizationLabel name;
        public bool enable = true;
        public List<CompanyDepartmentConfig> departments = new List<CompanyDepartmentConfig>();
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
