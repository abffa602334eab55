using UnityEngine;
using GardeRen.UI;

namespace ResumePlease.UI.Interview
{
    /// <summary>
    /// 面试界面
    /// </summary>
    public class InterviewUIPanel : GameUIPanelBhv
    {
        [SerializeField] private Transform documentRoot;

        /// <summary>
        /// 在材料区生成一份材料
        /// </summary>
        public BaseComponent<UIPanelEnum> CreateDocument(GameObject prefab)
        {
            return CreateComponent(prefab, documentRoot);
        }
    }
}
