/*
 * Game UI manager over the base stack manager. Panel prefabs come from
 * GameResourceManager.uiPrefabDict, keyed by UIPanelEnum. Setup registers the loading panel as a
 * global panel. PushPanelKeepCurrentAsBackground pushes a panel while leaving the former top panel
 * drawn beneath it.
 */
using ResumePlease.UI;
using UnityEngine;
using GardeRen.Core.Singletons;
using BrabeLio;
using BrabeLio.UI;

namespace ResumePlease
{
    public class GameUIManager : BaseUnityUIManager<UIPanelEnum, GameUIPanelBhv, GameUIManager>
    {
        public override GameObject GetPanelPrefab(UIPanelEnum panelEnum)
        {
            return GardeRen.Core.Singletons.SingletonEntity<GameResourceManager>.Instance.uiPrefabDict[panelEnum];
        }

        private LoadingPanel _loadingPanel;

        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
        }

        public GameUIPanelBhv PushPanelKeepCurrentAsBackground(UIPanelEnum panelEnum, params object[] list)
        {
            // Read before the push, since afterwards the new panel is the topmost.
            GameUIPanelBhv previousTopPanel = GetTopmostPanel();
            GameUIPanelBhv pushedPanel = PushPanel(panelEnum, list);
            KeepPanelVisibleAsBackground(previousTopPanel, pushedPanel);
            return pushedPanel;
        }

        private void KeepPanelVisibleAsBackground(GameUIPanelBhv previousTopPanel, GameUIPanelBhv pushedPanel)
        {
            // Skips the case with no previous panel, a failed push, the same panel pushed again,
            // or a missing canvas.
            if (previousTopPanel == null) return;
            if (pushedPanel == null) return;
            if (previousTopPanel == pushedPanel) return;
            if (previousTopPanel.CanvasGameObject == null) return;
            if (pushedPanel.CanvasGameObject == null) return;

            previousTopPanel.CanvasGameObject.SetActive(true);

            Canvas previousCanvas = previousTopPanel.CanvasGameObject.GetComponent<Canvas>();
            Canvas pushedCanvas = pushedPanel.CanvasGameObject.GetComponent<Canvas>();
            if (previousCanvas != null && pushedCanvas != null)
            {
                previousCanvas.overrideSorting = true;
                pushedCanvas.overrideSorting = true;
                // Clamped to 1 so the background order never drops below 0. For example, a pushed
                // order of 0 gives 1 over 0, and a pushed order of 5 gives 5 over 4.
                int backgroundSortingOrder = Mathf.Max(pushedCanvas.sortingOrder, 1);
                pushedCanvas.sortingOrder = backgroundSortingOrder;
                previousCanvas.sortingOrder = backgroundSortingOrder - 1;
            }
        }

        public void Setup()
        {
            _loadingPanel = Instance.AddGlobalPanel(UIPanelEnum.Loading) as LoadingPanel;
        }
    }
}
