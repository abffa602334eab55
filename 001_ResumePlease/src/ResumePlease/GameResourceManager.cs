using System;
using System.Collections.Generic;
using UnityEngine;
using GardeRen.Core.Singletons;

namespace ResumePlease
{
    /// <summary>
    /// 加载UI面板预制体（Resources/UI/&lt;面板名&gt;），加载完成后isLoadComplete为true
    /// </summary>
    public class GameResourceManager : SingletonEntity<GameResourceManager>
    {
        public bool isLoadComplete;

        public Dictionary<UIPanelEnum, GameObject> uiPrefabDict = new Dictionary<UIPanelEnum, GameObject>();

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            foreach (UIPanelEnum panel in Enum.GetValues(typeof(UIPanelEnum)))
            {
                // The path is the enum name. For example, UIPanelEnum.DormScreen loads
                // "UI/DormScreen".
                var prefab = Resources.Load<GameObject>("UI/" + panel);
                // Missing prefabs are skipped, so isLoadComplete turns true even when some panels
                // have no entry. Callers must check the dictionary.
                if (prefab != null)
                {
                    uiPrefabDict[panel] = prefab;
                }
            }
            isLoadComplete = true;
        }
    }
}
