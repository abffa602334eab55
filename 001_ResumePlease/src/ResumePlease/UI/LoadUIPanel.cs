using System.Collections.Generic;
using ResumePlease.UI.Start;
using ResumePlease.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI
{
    /// <summary>
    /// 存档列表界面：每个存档一行（新的在前），每次进入时重建
    /// </summary>
    public abstract class SoltListUIPanel : GameUIPanelBhv
    {
        public SoltHeadDataBinder soltTemplate;
        public Transform content;

        private readonly List<SoltHeadDataBinder> _solts = new List<SoltHeadDataBinder>();

        public override void OnStart()
        {
            base.OnStart();
            // The template stays hidden, and every row is an activated copy of it.
            soltTemplate.gameObject.SetActive(false);
        }

        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            Refresh();
        }

        protected void Refresh()
        {
            // All rows are destroyed and rebuilt, so each row's listeners are bound exactly once.
            _solts.ForEach(item => Destroy(item.gameObject));
            _solts.Clear();
            foreach (var soltHead in GameSaveManager.Instance.PlayerData.soltHeadDatas)
            {
                var solt = Instantiate(soltTemplate, content);
                // Rows are named Solt0, Solt1, … in the order of soltHeadDatas.
                solt.name = "Solt" + _solts.Count;
                solt.gameObject.SetActive(true);
                solt.Bind(soltHead);
                BindSolt(solt, soltHead);
                _solts.Add(solt);
            }
        }

        /// <summary>
        /// 一行存档的按钮做什么
        /// </summary>
        protected abstract void BindSolt(SoltHeadDataBinder solt, SoltHeadData soltHead);
    }

    /// <summary>
    /// 读档界面：点击读取，可删除；返回时恢复主菜单的背景视频
    /// </summary>
    public class LoadUIPanel : SoltListUIPanel
    {
        public Button backButton;

        public override void OnStart()
        {
            base.OnStart();
            backButton.onClick.AddListener(Back);
        }

        protected override void BindSolt(SoltHeadDataBinder solt, SoltHeadData soltHead)
        {
            solt.button.onClick.AddListener(() => Load(soltHead));
            solt.deleteButton.onClick.AddListener(() => Delete(soltHead));
        }

        private void Load(SoltHeadData soltHead)
        {
            // Stops the current music before the save is loaded.
            GameAudioManager.Instance.SwitchBgm(BGMTagEnum.None, true);
            GameManager.Instance.LoadGame(soltHead.id);
        }

        private void Delete(SoltHeadData soltHead)
        {
            GameSaveManager.Instance.DeleteSolt(soltHead.id);
            // Rebuilds the rows so the deleted save no longer shows.
            Refresh();
        }

        private void Back()
        {
            // After the pop, the panel underneath resumes its video only if it is the
            // StartUIPanel.
            GameUIManager.Instance.PopPanel();
            (GameUIManager.Instance.GetTopmostPanel() as StartUIPanel)?.ResumeBackgroundVideoAfterLoad();
        }
    }
}
