/*
 * Serializable department entry with a localized name and an id that defaults to "None".
 */
using System;
using GardeRen;
using GardeRen.ConfigSo;
using BrabeLio;
using BrabeLio.Localization;
namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class DepartmentConfig
    {
        public LocalizationLabel name;
        public string id = "None";
    }
}
