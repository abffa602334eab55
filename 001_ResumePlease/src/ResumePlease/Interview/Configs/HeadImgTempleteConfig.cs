using System;
using System.Collections.Generic;
using UnityEngine;
using GardeRen.ConfigSo;
using ResumePlease.Interview.Character;

namespace ResumePlease.Interview.Configs
{
    /// <summary>
    /// 头像模板：每一层可选的图片
    /// </summary>
    [Serializable]
    public class HeadImgTempleteConfig : BaseConfigSo
    {
        [Serializable]
        public class LayerTemplate
        {
            public HeadImg.LayerType layerType;
            public HeadImgSpriteSoltType soltType;
            public List<Sprite> sprites = new List<Sprite>();
        }

        public string id;
        public bool enable = true;
        /// <summary>
        /// One entry per head layer, each listing the sprites that layer may pick from.
        /// </summary>
        public List<LayerTemplate> layers = new List<LayerTemplate>();
        public List<Sprite> satchels = new List<Sprite>();
        public List<Sprite> decos = new List<Sprite>();
        public List<Sprite> illegalDecos = new List<Sprite>();
        public Sprite trashMouth;
        public bool isElectricReplaceHead;
        public Sprite electricHead;
        public Sprite electricMouth;

        public string GetID()
        {
            return id;
        }

        public bool IsEnable()
        {
            return enable;
        }
    }
}
