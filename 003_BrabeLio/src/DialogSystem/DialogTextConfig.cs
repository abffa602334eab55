/*
 * Settings handed to DialogSystemManager.PlayLabel for one dialog line; DialogSystemLabelNode
 * fills it from its own fields, overriding these defaults.
 */
using UnityEngine;
using BrabeLio.Localization;

namespace BrabeLio.DialogSystem
{
    public class DialogTextConfig
    {
        public int characterIndex = -1;
        public FormattableLocalizationLabel label;
        public object[] objParams;
        public bool autoNext = true;
        public float nextTime = 0.5f;
        public bool changeCharacterHeadImage;
        public Sprite headImage;
    }
}
