using System;
using System.Collections.Generic;
using ResumePlease.Interview.Tutorials;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.DormSystem.UI
{
    /// <summary>
    /// 电脑首页的按钮
    /// </summary>
    public enum DormHomeBtnType
    {
        /// <summary>
        /// Unity stores enum fields as numbers. Inserting or reordering members changes the button
        /// type assigned in existing assets.
        /// </summary>
        Bill,
        Shop,
        Mail,
        Forum,
    }

    /// <summary>
    /// 电脑首页上的一个按钮
    /// </summary>
    public class DormHomeBtnUI : MonoBehaviour
    {
        public Button button;
    }

    /// <summary>
    /// 宿舍的电脑：首页、账单和商店、邮件、论坛；第一天的教程在这里讲解电脑
    /// </summary>
    public class DormScreenPanelUI : GameUIPanelBhv
    {
        /// <summary>
        /// Serializable so each entry, pairing a type with its button, can be edited in the
        /// inspector.
        /// </summary>
        [Serializable]
        public class DormHomeBtn
        {
            public DormHomeBtnType btnType;
            public DormHomeBtnUI btn;
        }

        public TutorialWindowUIComponent tutorial2;
        public TutorialWindowUIComponent tutorial3;
        public TutorialWindowUIComponent tutorial4;
        public TutorialWindowUIComponent tutorial5;
        public TutorialWindowUIComponent tutorial6;
        public TutorialWindowUIComponent tutorial7;
        public TutorialWindowUIComponent tutorial8;
        public TutorialWindowUIComponent tutorial9;
        public TutorialWindowUIComponent tutorial10;
        public TutorialWindowUIComponent tutorial11;
        public TutorialWindowUIComponent tutorial12;
        public TutorialWindowUIComponent tutorial13;
        public TutorialWindowUIComponent tutorial17;
        /// <summary>
        /// Nothing here enforces one entry per DormHomeBtnType.
        /// </summary>
        public List<DormHomeBtn> dormHomeBtnList = new List<DormHomeBtn>();
        public Button backButton;
        public Button quitButton;
        public TutorialMaskUIComponent mask;
    }
}
