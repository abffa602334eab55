using System.Collections.Generic;
using ResumePlease.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI
{
    /// <summary>
    /// A02的存档界面：列出存档，存到新存档或覆盖选中的存档
    /// </summary>
    public class A02SaveUIPanel : GameUIPanelBhv
    {
        public SoltHeadDataBinder soltTemplate;
        public Transform content;
        public Button newSoltButton;
        public Button closeButton;

        private readonly List<SoltHeadDataBinder> _solts = new List<SoltHeadDataBinder>();

        public override void OnStart()
        {
            base.OnStart();
            soltTemplate.gameObject.SetActive(false);
            newSoltButton.onClick.AddListener(() =>
            {
                GameSaveManager.Instance.SaveNewSolt();
                Refresh();
            });
            closeButton.onClick.AddListener(() => GameUIManager.Instance.PopPanel());
        }

        public override void OnEnter(params object[] list)
        {
            base.OnEnter(list);
            Refresh();
        }

        private void Refresh()
        {
            _solts.ForEach(item => Destroy(item.gameObject));
            _solts.Clear();
            foreach (var soltHead in GameSaveManager.Instance.PlayerData.soltHeadDatas)
            {
                var solt = Instantiate(soltTemplate, content);
                solt.name = "Solt" + _solts.Count;
                solt.gameObject.SetActive(true);
                solt.Bind(soltHead);
                solt.button.onClick.AddListener(() =>
                {
                    GameSaveManager.Instance.CoverSolt(soltHead.id, false);
                    Refresh();
                });
                _solts.Add(solt);
            }
        }
    }
}
