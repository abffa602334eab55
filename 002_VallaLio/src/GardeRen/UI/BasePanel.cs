using System;
using UnityEngine;

namespace GardeRen.UI
{
    /// <summary>
    /// 面板接口：由UI管理器创建、入栈、出栈和销毁
    /// </summary>
    public interface BasePanel<PanelEnum> where PanelEnum : Enum
    {
        GameObject CanvasGameObject { get; set; }

        RenderMode CanvasRenderMode { get; }

        PanelEnum PanelType { get; set; }

        bool Enable { get; }

        /// <summary>
        /// A disposed panel counts as gone, and the manager creates a new one on the next push.
        /// </summary>
        bool IsDispose { get; set; }

        void OnStart();

        void OnUpdate();

        /// <summary>
        /// Receives the push arguments, and no arguments when the panel above it is popped.
        /// </summary>
        void OnEnter(params object[] list);

        void OnExit();

        void OnDispose();
    }

    /// <summary>
    /// 面板组件接口：面板在OnStart时初始化它，在OnDispose时销毁它
    /// </summary>
    public interface BaseComponent<PanelEnum> where PanelEnum : Enum
    {
        void Initialize(BasePanel<PanelEnum> panel);

        void Dispose();
    }
}
