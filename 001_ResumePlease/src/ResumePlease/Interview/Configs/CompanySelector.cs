/*
 * Holds only a company id string, with no lookup or caching.
 */
using System;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{

    [Serializable]
    public class CompanySelector
    {
        public string companyId;
    }
}
