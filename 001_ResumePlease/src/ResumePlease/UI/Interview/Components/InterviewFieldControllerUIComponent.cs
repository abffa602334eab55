using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ResumePlease.UI.Interview.Components
{
    /// <summary>
    /// 让一个界面元素可以被点选：点击时发出onSelectAction，选中时显示高亮
    /// </summary>
    public class InterviewFieldControllerUIComponent : GameUIComponentBhv, IPointerClickHandler, IPointerDownHandler
    {
        [SerializeField] private GameObject selectedMark;

        private bool _enabled = true;

        public event Action onSelectAction;

        /// <summary>
        /// The mark starts hidden, and only Select shows it.
        /// </summary>
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            selectedMark.SetActive(false);
        }

        /// <summary>
        /// This only gates clicks. Select and DeSelect still change the mark while disabled.
        /// </summary>
        public void SetEnabled(bool enable)
        {
            _enabled = enable;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks made while disabled are dropped, and no event is raised.
            if (_enabled) onSelectAction?.Invoke();
        }

        /// <summary>
        /// Takes the press itself, so a draggable document around it does not swallow the click.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public void Select()
        {
            selectedMark.SetActive(true);
        }

        public void DeSelect()
        {
            selectedMark.SetActive(false);
        }
    }
}
