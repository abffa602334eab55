/*
 * Unity-specific UI manager layer that turns panel prefabs into canvases and keeps one shared
 * black letterbox canvas behind them. GenerateNewPanel either uses the prefab's own Canvas or
 * wraps the prefab in a new canvas holding a centered 1920x1080 area. Every canvas this class
 * creates gets the same scaler settings. PushPanel shows the letterbox for panels whose render
 * mode is not ScreenSpaceCamera and hides it otherwise. Subclasses supply prefabs through
 * GetPanelPrefab.
 */
using GardeRen.UI;
using GardeRen.Core;
using UnityEngine;
using System;
using UnityEngine.UI;

namespace BrabeLio.UI
{
    public class BaseUnityUIManager<PanelEnum, PanelType, T> : BaseUIManager<PanelEnum, PanelType, T>
        where PanelEnum : System.Enum where PanelType : class, BasePanel<PanelEnum> where T : Entity
    {
        /// <summary>
        /// Shared by all panels of this manager; it sits at sorting order -1, so panels at the
        /// default order 0 draw over it.
        /// </summary>
        GameObject safeLetterBoxUI;
        /// <summary>
        /// Returns null here, which makes GenerateNewPanel throw; subclasses override it to map
        /// each enum value to a prefab.
        /// </summary>
        public virtual GameObject GetPanelPrefab(PanelEnum panelEnum)
        {
            return null;
        }

        public override PanelType AddGlobalPanel(PanelEnum panelEnum)
        {
            PanelType panel = base.AddGlobalPanel(panelEnum);
            // Keeps the panel's canvas alive across scene loads. Both the wrapper canvas and a
            // Canvas-rooted prefab instance are scene roots, as DontDestroyOnLoad requires.
            GameObject.DontDestroyOnLoad(panel.CanvasGameObject.gameObject);
            return panel;
        }

        public override PanelType PushPanel(PanelEnum panelType, params object[] list)
        {
            PanelType panel = base.PushPanel(panelType, list);
            // A panel kept across a scene load is reused without GenerateNewPanel, so the letterbox
            // that the load destroyed is made again here.
            if (safeLetterBoxUI == null)
            {
                GenerateSafeLetterBoxUI();
            }
            // Camera-space panels hide the letterbox; overlay and world-space panels show it
            // behind them.
            if (panel.CanvasRenderMode == RenderMode.ScreenSpaceCamera)
            {
                safeLetterBoxUI.SetActive(false);
            }
            else
            {
                safeLetterBoxUI.SetActive(true);
            }
            return panel;
        }

        // Panel生成 在prefab基础上配置canvas 根据panel.CanvasRenderMode配置camera
        protected override PanelType GenerateNewPanel(PanelEnum panelEnum)
        {
            // The letterbox is created lazily on the first panel, and again on the first one after
            // a scene load destroyed it.
            if (safeLetterBoxUI == null)
            {
                GenerateSafeLetterBoxUI();
            }
            // 创建新的Panel预制体
            GameObject panelPrefab = GetPanelPrefab(panelEnum);
            if (!panelPrefab)
            {
                throw new Exception(string.Format("没有找到代表{0}的Prefab", panelEnum));
            }
            var instance = GameObject.Instantiate(panelPrefab);
            PanelType panel = instance.GetComponent<PanelType>();
            if (panel == null)
            {
                throw new Exception("Prefab(" + panelPrefab.name + ") 上找不到 " + typeof(PanelType).Name + " 组件");
            }

            // 设置Panel的Canvas渲染模式和相机
            GameObject panelGameObject;
            Canvas canvas;
            // A prefab whose root has a Canvas is used as is, so it keeps its own scaler settings
            // and gets no safe area.
            if (instance.TryGetComponent<Canvas>(out var _canvas))
            {
                panelGameObject = _canvas.gameObject;
                canvas = _canvas;
            }
            else
            {
                panelGameObject = new GameObject("UIPanelCanvas_" + panelEnum?.ToString());
                canvas = panelGameObject.AddComponent<Canvas>();
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                // 添加一个CanvasScaler来处理屏幕缩放
                CanvasScaler canvasScaler = panelGameObject.AddComponent<CanvasScaler>();
                panelGameObject.AddComponent<GraphicRaycaster>();
                ApplyCanvasScaler(canvasScaler);
                // Created inactive; the panel's OnEnter activates it.
                panelGameObject.SetActive(false);


                // Fixed 1920x1080 area centered in the canvas. With the Expand scaler on a
                // 2560x1080 screen the scale is min(2560/1920, 1080/1080) = 1, so the canvas spans
                // 2560x1080 units and 320 units remain on each side, where the letterbox shows
                // through.
                GameObject antiResizeGo = new GameObject("ResolutionSafeArea", typeof(RectTransform));
                antiResizeGo.transform.SetParent(panelGameObject.transform, false);

                var area = antiResizeGo.GetComponent<RectTransform>();
                area.anchorMin = new Vector2(0.5f, 0.5f);
                area.anchorMax = new Vector2(0.5f, 0.5f);
                area.pivot = new Vector2(0.5f, 0.5f);
                area.sizeDelta = new Vector2(1920, 1080);
                area.anchoredPosition = Vector2.zero;

                // worldPositionStays false keeps the prefab's local layout relative to the safe
                // area.
                instance.transform.SetParent(antiResizeGo.transform, false);
            }
            // Applied in both cases, replacing the overlay mode set on a wrapper canvas.
            canvas.renderMode = panel.CanvasRenderMode;
            if (panel.CanvasRenderMode == RenderMode.ScreenSpaceCamera)
            {
                // 使用自动绑定脚本
                canvas.gameObject.AddComponent<CanvasAutoBindCamera>();
            }
            // In the wrapper case this is the new canvas rather than the prefab's own root.
            panel.CanvasGameObject = panelGameObject;
            return panel;
        }
        private void GenerateSafeLetterBoxUI()
        {
            // 创建安全黑边Panel
            GameObject safeLetterBoxGameObject = new GameObject("SafeLetterBox");

            Canvas safeLetterBoxCanvas = safeLetterBoxGameObject.AddComponent<Canvas>();
            safeLetterBoxCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            // 添加一个CanvasScaler来处理屏幕缩放
            CanvasScaler safeLetterBoxCanvasScaler = safeLetterBoxGameObject.AddComponent<CanvasScaler>();
            safeLetterBoxGameObject.AddComponent<GraphicRaycaster>();
            ApplyCanvasScaler(safeLetterBoxCanvasScaler);
            safeLetterBoxUI = safeLetterBoxGameObject;
            safeLetterBoxCanvas.sortingOrder = -1;

            // 生成黑色部分出来遮掩可视区域
            GameObject go = new GameObject("BlackBackground", typeof(RectTransform), typeof(CanvasRenderer), typeof(Image));
            go.transform.SetParent(safeLetterBoxGameObject.transform, false);
            RectTransform blackBackgroundRt = go.GetComponent<RectTransform>();
            blackBackgroundRt.anchorMin = Vector2.zero;
            blackBackgroundRt.anchorMax = Vector2.one;
            blackBackgroundRt.offsetMin = Vector2.zero;
            blackBackgroundRt.offsetMax = Vector2.zero;
            go.GetComponent<Image>().color = Color.black;
        }
        /// <summary>
        /// Expand mode scales by the smaller screen-to-1920x1080 ratio, so the whole reference area
        /// always fits. On a 1440x1080 screen the factor is 0.75 and the canvas is 1920x1440 units.
        /// </summary>
        void ApplyCanvasScaler(CanvasScaler canvasScaler)
        {
            canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            canvasScaler.referenceResolution = new Vector2(1920, 1080);
            canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
            canvasScaler.matchWidthOrHeight = 1f;
        }

    }
}
