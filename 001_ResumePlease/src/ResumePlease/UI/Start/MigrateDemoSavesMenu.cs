/*
 * A confirm-or-cancel dialog. Show stores two callbacks and activates the menu. Either button runs
 * its callback, skipping a null one, and then hides the dialog. A later Show replaces both
 * callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Start
{
    public class MigrateDemoSavesMenu : MenuUI
    {
        [SerializeField] private Button confirmButton;
        [SerializeField] private Button cancelButton;

        private Action onConfirm;
        private Action onCancel;
        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            cancelButton.onClick.AddListener(() =>
            {
                onCancel?.Invoke();
                gameObject.SetActive(false);
            });
            confirmButton.onClick.AddListener(() =>
            {
                onConfirm?.Invoke();
                gameObject.SetActive(false);
            });
        }

        public void Show(Action onConfirm, Action onCancel)
        {
            this.onConfirm = onConfirm;
            this.onCancel = onCancel;
            gameObject.SetActive(true);
        }
        
        
    }
}
