using System;
using System.Collections.Generic;
using UnityEngine;

namespace ResumePlease.Interview.Character
{
    /// <summary>
    /// 头像：按层叠放的图片
    /// </summary>
    [Serializable]
    public class HeadImg
    {
        public enum LayerType
        {
            Custom,
            BackHair,
            Face,
            Mouth,
            FrontHair,
        }

        [Serializable]
        public class LayerModel
        {
            [Serializable]
            public class SpriteModel
            {
                public Sprite sprite;
                public HeadImgSpriteSoltType soltType;
                public Sprite illegalSprite;
            }

            public LayerType layerType;
            public List<SpriteModel> sprites = new List<SpriteModel>();
        }

        public List<LayerModel> layers = new List<LayerModel>();
        public Sprite trashMouth;
        public bool isElectricReplaceHead;
        public Sprite electricHead;
        public Sprite electricMouth;
    }

    /// <summary>
    /// 头像图片所在的槽位
    /// </summary>
    public enum HeadImgSpriteSoltType
    {
        /// <summary>
        /// HeadImgGenerator gives every satchel and decoration layer None.
        /// </summary>
        None,
        Mouse,
    }
}
