namespace ResumePlease.Cursors
{
    using System;
    using ResumePlease.Interview;
    using UnityEngine;

    /// <summary>
    /// 为某一游戏检视模式（InspectState）定义可选的光标资源。
    /// 每种状态均可配置纹理与精灵。
    /// </summary>
    [Serializable]
    public class ModeCursorInfo
    {
        /// <summary>
        /// 该配置应用的游戏检视模式。
        /// </summary>
        public InspectState mode;

        #region Texture Cursors

        /// <summary>
        /// 默认光标纹理。
        /// </summary>
        public Texture2D defaultCursor;

        /// <summary>
        /// 可选择光标纹理。
        /// </summary>
        public Texture2D canSelectCursor;

        /// <summary>
        /// 点击光标纹理。
        /// </summary>
        public Texture2D clickCursor;

        #endregion

        #region Sprite Cursors

        /// <summary>
        /// 默认光标精灵。
        /// </summary>
        public Sprite defaultCursorSprite;

        /// <summary>
        /// 可选择光标精灵。
        /// </summary>
        public Sprite canSelectCursorSprite;

        /// <summary>
        /// 点击光标精灵。
        /// </summary>
        public Sprite clickCursorSprite;
        #endregion
    }
}
