/*
 * Binds a company-and-department selection to a set of correct and faulty work-content
 * conversations.
 */
using System;
using UnityEngine;

namespace ResumePlease.Interview.Configs
{
    [Serializable]
    public class InspectWorkContentConversationConfig
    {
        public CompanyAndDepartmentSelector companyAndDepartment;
        public CompanyWorkContentConversationConfig workContentConversations = new CompanyWorkContentConversationConfig();
    }

   
}
