using System.Collections.Generic;
using UnityEngine;
using ResumePlease.Interview.Configs;

namespace ResumePlease.Interview.Character
{
    /// <summary>
    /// 从头像模板随机生成头像
    /// </summary>
    public static class HeadImgGenerator
    {
        private static Sprite Pick(List<Sprite> sprites)
        {
            // Random.Range with ints excludes the max, so indices run from 0 to Count-1. A null or
            // empty list yields null, and that layer is then left out.
            return sprites == null || sprites.Count == 0 ? null : sprites[Random.Range(0, sprites.Count)];
        }

        private static void AddLayer(HeadImg headImg, HeadImg.LayerType layerType, Sprite sprite, HeadImgSpriteSoltType soltType)
        {
            // A missing sprite adds no layer at all, not an empty one.
            if (sprite == null) return;
            var layer = new HeadImg.LayerModel { layerType = layerType };
            layer.sprites.Add(new HeadImg.LayerModel.SpriteModel { sprite = sprite, soltType = soltType });
            headImg.layers.Add(layer);
        }

        /// <summary>
        /// 每层随机一张图；书包和饰品按概率出现，违规头像戴违规饰品
        /// </summary>
        public static HeadImg Generator(SchoolConfig school, float satchelShow, float decoShow, HeadImgTempleteConfig template, bool illegal)
        {
            var headImg = new HeadImg
            {
                trashMouth = template.trashMouth,
                isElectricReplaceHead = template.isElectricReplaceHead,
                electricHead = template.electricHead,
                electricMouth = template.electricMouth,
            };
            foreach (var layer in template.layers)
            {
                AddLayer(headImg, layer.layerType, Pick(layer.sprites), layer.soltType);
            }
            // Random.value lies in [0,1]. A chance of 0 never shows a satchel, and 1 shows one
            // unless the roll is exactly 1.
            if (Random.value < satchelShow) AddLayer(headImg, HeadImg.LayerType.Custom, Pick(template.satchels), HeadImgSpriteSoltType.None);
            // Illegal heads always try an illegal decoration and skip the normal roll, so a head
            // gets at most one decoration. An empty illegalDecos list gives none.
            if (illegal) AddLayer(headImg, HeadImg.LayerType.Custom, Pick(template.illegalDecos), HeadImgSpriteSoltType.None);
            else if (Random.value < decoShow) AddLayer(headImg, HeadImg.LayerType.Custom, Pick(template.decos), HeadImgSpriteSoltType.None);
            return headImg;
        }

        /// <summary>
        /// 按面试者配置生成：指定模板优先，否则按权重选一个模板
        /// </summary>
        public static HeadImg GeneratorSpecial(InterviewCharacterConfig config, bool illegalHeader)
        {
            var image = config.generate.image;
            // specialTemplate is used only when customTemplete is on and it is set. Otherwise a
            // template is picked by weight.
            var template = image.customTemplete && image.specialTemplate != null
                ? image.specialTemplate.config
                : Level.CharacterGenerateManager.PickWeighted(image.templates, item => Mathf.Max(1, item.weight))?.template.config;
            // When no template is found, an empty HeadImg is returned instead of null.
            return template == null ? new HeadImg() : Generator(null, image.satchelShow, image.decoShow, template, illegalHeader);
        }
    }
}
