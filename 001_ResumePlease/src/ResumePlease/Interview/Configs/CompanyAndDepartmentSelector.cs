using System;
using System.Linq;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 公司部门选择器 - 同时选择公司和部门
    /// </summary>
    [Serializable]
    public class CompanyAndDepartmentSelector
    {
        /// <summary>
        /// Only the two ids are serialized. The cached config objects below are rebuilt on demand
        /// after loading.
        /// </summary>
        [SerializeField] private string companyId;
        [SerializeField] private string departmentId;
        
        /// <summary>
        /// These are lookup caches and are never serialized. Each getter checks that the cached id
        /// still matches before reusing it.
        /// </summary>
        [NonSerialized] private CompanyConfig companyConfig;
        [NonSerialized] private CompanyDepartmentConfig departmentConfig;
        
        /// <summary>
        /// 设置公司ID
        /// </summary>
        public void SetCompanyId(string companyId)
        {
            this.companyId = companyId;
            // Both caches are dropped because the department is resolved through the company, so a
            // change to either id can make the department cache stale.
            this.departmentConfig = null;// 清除缓存
            this.companyConfig = null; // 清除缓存
        }
        
        /// <summary>
        /// 设置部门ID
        /// </summary>
        public void SetDepartmentId(string departmentId)
        {
            this.departmentId = departmentId;
            // Clearing the company cache here too keeps both caches consistent with the ids.
            this.departmentConfig = null;  // 清除缓存
            this.companyConfig = null; // 清除缓存
        }
        
        /// <summary>
        /// 设置公司配置
        /// </summary>
        public void SetCompanyConfig(CompanyConfig companyConfig)
        {
            // Setting a config also rewrites the id, so passing null clears the id and later
            // getters return null. The department was resolved through the old company, so its
            // cache is dropped.
            this.companyConfig = companyConfig;
            this.companyId = companyConfig?.GetID();
            this.departmentConfig = null; // 清除缓存
        }
        
        /// <summary>
        /// 设置部门配置
        /// </summary>
        public void SetDepartmentConfig(CompanyDepartmentConfig departmentConfig)
        {
            // A null department config clears departmentId as well.
            this.departmentConfig = departmentConfig;
            this.departmentId = departmentConfig?.id;
        }
        
        /// <summary>
        /// 获取公司ID
        /// </summary>
        public string GetCompanyId()
        {
            return companyId;
        }
        
        /// <summary>
        /// 获取部门ID
        /// </summary>
        public string GetDepartmentId()
        {
            return departmentId;
        }
        
        /// <summary>
        /// 获取公司配置
        /// </summary>
        public CompanyConfig GetCompanyConfig()
        {
            // A null or empty id returns null without touching the caches or the config
            // dictionary.
            if (string.IsNullOrEmpty(companyId))
            {
                return null;
            }
            // The cache is reused only while its id still equals companyId. Otherwise the shared
            // config dictionary is searched.
            if (companyConfig != null && companyConfig.GetID() == companyId)
            {
                return companyConfig;
            }
            // TryGetValue writes default into companyConfig on a miss, so a failed lookup also
            // clears the cache.
            if (GameConfigManager.Instance.GetConfigDict<CompanyConfig>().TryGetValue(companyId, out companyConfig))
            {
                return companyConfig;
            }
            return null;
        }
        
        /// <summary>
        /// 获取部门配置
        /// </summary>
        public CompanyDepartmentConfig GetDepartmentConfig()
        {
            if (string.IsNullOrEmpty(departmentId))
            {
                return null;
            }
            if (departmentConfig != null && departmentConfig.id == departmentId)
            {
                return departmentConfig;
            }

            // Departments live inside their company, so without a resolvable company there is no
            // department even when departmentId is set.
            var company = GetCompanyConfig();
            if (company == null)
            {
                return null;
            }
            // On duplicate ids the first match wins. A miss caches null, so the next call searches
            // again.
            departmentConfig = company.departments.FirstOrDefault(d => d.id == departmentId);
            return departmentConfig;
        }
    }
}
