/*
 * Holds a cursor state and turns it into a texture and sprite. Derived modes set _state on each
 * update and then call UpdateCursor here, which looks up the matching pair in modeCursorInfo and
 * caches it. The cached pair is read back through the two getters. This class only records the
 * choice and does not apply it to the screen.
 */
namespace ResumePlease.Cursors
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    /// <summary>
    /// 提供基础的鼠标光标状态管理与模式化光标定义的基类。
    /// 负责根据当前状态选择对应的光标资源（Texture 与 Sprite），并缓存当前生效的光标。
    /// </summary>
    [Serializable]
    public class RsCursorMode
    {
        /// <summary>
        /// 光标状态枚举，代表不同交互情形下应使用的光标样式。
        /// </summary>
        protected enum CursorState
        {
            Default, // 默认状态
            CanSelect, // 可选择状态
            Click, // 点击状态
        }

        #region Fields
        /// <summary>
        /// 当前检视模式对应的光标配置。
        /// </summary>
        public ModeCursorInfo modeCursorInfo;

        /// <summary>
        /// 当前计算出的光标状态（由派生类或更新逻辑设置）。
        /// </summary>
        protected CursorState _state;

        /// <summary>
        /// 最近一次应用的光标纹理（用于判断纹理是否已发生变更）。
        /// </summary>
        private Texture2D _lastCursorTex;

        /// <summary>
        /// 最近一次应用的光标精灵（与纹理一同更新）。
        /// </summary>
        private Sprite _lastCursorSprite;
        #endregion

        #region Methods
        /// <summary>
        /// 在每帧应由派生类调用以刷新光标显示状态。
        /// </summary>
        public virtual void UpdateCursor()
        {
            // 根据 _state 选择对应的纹理与精灵；纹理为空时保持不变
            Texture2D texture = null;
            Sprite sprite = null;

            // modeCursorInfo is read in every branch, so it must be assigned before the first
            // call; the default branch covers values cast outside the three named states.
            switch (_state)
            {
                case CursorState.Click:
                    texture = modeCursorInfo.clickCursor;
                    sprite = modeCursorInfo.clickCursorSprite;
                    break;
                case CursorState.CanSelect:
                    texture = modeCursorInfo.canSelectCursor;
                    sprite = modeCursorInfo.canSelectCursorSprite;
                    break;
                case CursorState.Default:
                    texture = modeCursorInfo.defaultCursor;
                    sprite = modeCursorInfo.defaultCursorSprite;
                    break;
                default:
                    texture = modeCursorInfo.defaultCursor;
                    sprite = modeCursorInfo.defaultCursorSprite;
                    break;
            }

            // A missing texture leaves both cached values unchanged, so a state with no configured
            // texture keeps showing the previous cursor.
            if (texture == null) return;

            // The sprite is replaced only together with a new texture; if two states share a
            // texture, the sprite cached for the earlier state stays.
            if (_lastCursorTex != texture)
            {
                _lastCursorTex = texture;
                _lastCursorSprite = sprite;
            }
        }

        /// <summary>
        /// 获取当前生效的光标纹理（如果没有则返回 null）。
        /// </summary>
        public Texture2D GetCurrentCursorTexture()
        {
            // Null until an update has found a non-null texture.
            return _lastCursorTex;
        }

        /// <summary>
        /// 获取当前生效的光标精灵（如果没有则返回 null）。
        /// </summary>
        public Sprite GetCurrentCursorSprite()
        {
            return _lastCursorSprite;
        }
        #endregion
    }
}
