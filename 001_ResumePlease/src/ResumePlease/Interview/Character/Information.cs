/*
 * Holds one interview applicant's data as plain public fields: identity, schooling, dates,
 * residence and ID details, a list of internships, and nested records for mental, personality and
 * employee-sheet data. Nothing here checks or links the fields; other code fills them and reads
 * them. The nested InternInformation can set its own internship length and department at random.
 * PersonalityInformation carries two fixed date ranges that all instances share.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Document.Fields;
using GardeRen.Utils.Extensions;
using UnityEngine;

namespace ResumePlease.Interview.Character
{
    
    public class Information
    {
        public string name;
        public InterviewCharacterConfig.ApplicantCategory applicantCategory;
        public bool illegalHeader;
        public HeadImg headImg;
        public SchoolConfig school;
        
        public DepartmentConfig department;
        
        public DateTime gradTime;
        public DateTime birthDate;
        public ResidenceReasonType residenceReason;
        public DateTime idExpiryDate;
        public bool temporary;
        
        
        public List<InternInformation> intern;
        
        public class InternInformation
        {
            public CompanyAndDepartmentSelector company = new CompanyAndDepartmentSelector();
            public int internTime;

            /// <summary>
            /// Picks a whole number from 1 to 6, because the integer overload of Range excludes its
            /// upper bound, then stores it in internTime and returns the same value.
            /// </summary>
            public int RandomInternTime()
            {
                internTime = UnityEngine.Random.Range(1, 7);
                return internTime;
            }

            /// <summary>
            /// Draws a random entry from the department list of the company the selector holds at
            /// the time of the call, so set the company first; a later change of company does not
            /// change this department.
            /// </summary>
            public void RandomDepartment()
            {
                company.SetDepartmentConfig(company.GetCompanyConfig().departments.GetRandomItem());
            }
        }
        
        public class MentalInformation
        {
            public int BI;
            public int SI;
            public int PI;
            public DateTime date;
        }
        
        public class PersonalityInformation
        {
            /// <summary>
            /// Static and readonly, so every instance shares both ranges; FaultDate ends before
            /// RightDate begins, so the two never overlap.
            /// </summary>
            public static readonly GameConfig.DateTimeRange FaultDate = new GameConfig.DateTimeRange(
                new DateTime(2064, 12, 1), new DateTime(2066, 12, 1));
            public static readonly GameConfig.DateTimeRange RightDate = new GameConfig.DateTimeRange(
                new DateTime(2067, 1, 1), new DateTime(2068, 12, 1));
            public DateTime expiryDate;
            public float extroversion;
            public float teamwork;
            
        }

        public class EmployeeSheetInformation
        {
            public int entryDate;
            public int dailySalary;
            public EmployeeSheetPerformanceLevel performance;
        }
        
        // 心理信息
        public MentalInformation mental;
        // 人格信息
        public PersonalityInformation personality;
        public EmployeeSheetInformation employeeSheet;
        

        
    }

}
