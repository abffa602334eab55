/*
 * Builds a layered character portrait from a HeadImg description and can later swap the mouth or
 * back-hair sprite for effects. SetHeadImg is the entry point. It stores the HeadImg, clears the
 * electric flag and calls Refresh, which empties every known layer parent and adds one image per
 * sprite, creating and registering a parent for any layer type it has not seen before. Refresh
 * also remembers the image whose slot is Mouse. SetMouseSpriteToTrashMouth and
 * SetMouseSpriteToElectricMouth rely on that image and on the isElectric flag, so SetHeadImg must
 * run before either is called. With subscribeTrash set, one interview-operate event is handled and
 * then the subscription is dropped.
 */
using System.Collections.Generic;
using ResumePlease.Interview;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.Components
{
    public class CharacterHeadImgUIComponent : GameUIComponentBhv
    {
        /// <summary>
        /// Maps a layer type to the GameObject whose children hold that layer's images; Refresh
        /// appends entries for layer types not yet listed, and CoverSlot looks entries up by type.
        /// </summary>
        public List<LayerModel> layerModels = new List<LayerModel>();
        public bool manualControl;
        public bool customImage = false;
        [SerializeField] public InterviewCharacterSo characterSo;

        /// <summary>
        /// Passed to HeadImgGenerator.GeneratorSpecial when the portrait is generated from
        /// characterSo in OnCmpAwake.
        /// </summary>
        public bool illegalHeader;
        [SerializeField] public List<CustomImageHeadImgList> customLayers;

        public Animator animator;
        public string animationName = "HeadImgAnimation";

        HeadImg headImg;
        private List<Image> images = new List<Image>();
        private Image mouthImage;

        /// <summary>
        /// RectTransform size of this component, captured at the start of each Refresh; AddImage
        /// gives every layer parent and image this size, so images added later by CoverSlot use the
        /// size from the last Refresh.
        /// </summary>
        Vector2 _sizeDelta;

        /// <summary>
        /// Set once an electric effect has been applied and cleared by SetHeadImg; while set, both
        /// mouth-swap methods return early, so the electric look cannot be replaced by the trash
        /// mouth.
        /// </summary>
        bool isElectric = false;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // Only manually controlled instances build their own portrait on awake; the others
            // wait for an external SetHeadImg call.
            if (manualControl)
            {
                if (customImage)
                {
                    // Each custom layer becomes a one-sprite layer with slot None, so a custom
                    // portrait never gets a mouth image and the mouth-swap methods have nothing to
                    // change.
                    HeadImg headImg = new HeadImg();
                    foreach (var item in customLayers)
                    {
                        HeadImg.LayerModel layer = new HeadImg.LayerModel();
                        layer.layerType = item.layerType;
                        layer.sprites.Add(new HeadImg.LayerModel.SpriteModel()
                        {
                            sprite = item.sprite,
                            soltType = HeadImgSpriteSoltType.None,
                        });
                        headImg.layers.Add(layer);
                    }
                    SetHeadImg(headImg);
                    return;
                }

                var ordinaryHeadImg =
                    HeadImgGenerator.GeneratorSpecial(characterSo.config, illegalHeader);
                SetHeadImg(ordinaryHeadImg);
            }
        }

        /// <summary>
        /// With the defaults, the head animation plays and no trash subscription is made.
        /// </summary>
        public void SetHeadImg(HeadImg headImg, bool playAnimation = true, bool subscribeTrash = false)
        {
            this.headImg = headImg;
            isElectric = false;
            Refresh();
            if (playAnimation)
            {
                animator.enabled = true;
                animator.Play(animationName);
            }
            else if (animator != null)
            {
                animator.enabled = false;
            }

            if (subscribeTrash)
            {
                // Handled by InterviewOperate, which unsubscribes after the first event it
                // receives.
                LevelManager.Instance.Subscribe<Event_InterviewOperate>(InterviewOperate);
            }
        }

        public void SetMouseSpriteToTrashMouth()
        {
            if (mouthImage == null)
            {
                return;
            }

            // Returns early when the trash mouth is already showing, so repeated calls do nothing.
            if (mouthImage.sprite == headImg.trashMouth)
            {
                return;
            }

            if (isElectric)
            {
                return;
            }

            if (headImg.trashMouth != null)
            {
                mouthImage.sprite = headImg.trashMouth;
            }
        }

        public void SetMouseSpriteToElectricMouth()
        {
            if (isElectric)
            {
                return;
            }

            // Electric heads replace the whole back-hair layer instead of only the mouth;
            // isElectric is set only when a replacement sprite was actually applied.
            if (headImg.isElectricReplaceHead)
            {
                if (headImg.electricHead == null)
                {
                    return;
                }

                // CoverSlot looks up the first layer model of the type, so every BackHair entry in
                // the list covers that same layer.
                foreach (var item in layerModels)
                {
                    if (item.layerType == HeadImg.LayerType.BackHair)
                    {
                        CoverSlot(item.layerType, headImg.electricHead);
                    }
                }

                isElectric = true;
            }
            else
            {
                if (mouthImage != null && headImg.electricMouth != null)
                {
                    mouthImage.sprite = headImg.electricMouth;
                    isElectric = true;
                }
            }
        }

        /// <summary>
        /// Replaces all images under a layer's parent with a single image of the given sprite. It
        /// throws when the layer type has no layer model or the model has no parent. Passing false
        /// to AddImage means an illegal sprite would be layered on top rather than swapped in.
        /// </summary>
        public void CoverSlot(HeadImg.LayerType layerType, Sprite sprite)
        {
            var layerModel = layerModels.Find(item => item.layerType == layerType);
            if (layerModel == null)
            {
                throw new System.Exception($"没有找到LayerType为{layerType}的LayerModel");
            }

            if (layerModel.layerParent == null)
            {
                throw new System.Exception($"LayerModel的layerParent为空，LayerType为{layerType}");
            }

            foreach (Transform child in layerModel.layerParent.transform)
            {
                Destroy(child.gameObject);
            }

            AddImage(
                layerModel.layerParent.transform,
                new HeadImg.LayerModel.SpriteModel
                {
                    sprite = sprite,
                    soltType = HeadImgSpriteSoltType.None,
                },
                false
            );
        }

        /// <summary>
        /// Rebuilds the portrait from headImg. When headImg is null, every layer parent is simply
        /// emptied. Otherwise layers are walked from the last index to the first. A layer type
        /// without a model gets a new RectTransform child, added last among the siblings; Unity UI
        /// draws later siblings above earlier ones, so among newly created parents the lower
        /// indexes end up on top. Existing parents keep their place in the hierarchy.
        /// </summary>
        private void Refresh()
        {
            _sizeDelta = GetComponent<RectTransform>().sizeDelta;

            foreach (var layerModel in layerModels)
            {
                if (layerModel.layerParent != null)
                {
                    // Destroy is deferred until the end of the frame, so the old images stay in
                    // the hierarchy alongside the new ones until then.
                    foreach (Transform child in layerModel.layerParent.transform)
                    {
                        Destroy(child.gameObject);
                    }
                }
            }

            if (headImg == null)
            {
                return;
            }

            for (int i = headImg.layers.Count - 1; i >= 0; i--)
            {
                var item = headImg.layers[i];
                GameObject layerParent;
                if (layerModels.Find(model => model.layerType == item.layerType) == null)
                {
                    layerParent = new GameObject(item.layerType.ToString());
                    layerParent.AddComponent<RectTransform>();
                    layerParent.transform.SetParent(transform, false);
                    // Registering the new parent lets the next Refresh, and CoverSlot, find and
                    // reuse it instead of creating a duplicate.
                    layerModels.Add(new LayerModel() { layerType = item.layerType, layerParent = layerParent });
                }
                else
                {
                    layerParent =
                        layerModels.Find(model => model.layerType == item.layerType).layerParent;
                }

                layerParent.GetComponent<RectTransform>().sizeDelta = _sizeDelta;
                // 遍历每个子元素
                if (layerParent == null)
                {
                    throw new System.Exception($"LayerParent is null for layer: {item.layerType}");
                }

                foreach (var spriteModel in item.sprites)
                {
                    if (spriteModel != null)
                    {
                        var image = AddImage(layerParent.transform, spriteModel, true);
                        // If several sprites use the Mouse slot, the last one added becomes the
                        // image the mouth-swap methods change.
                        if (spriteModel.soltType == HeadImgSpriteSoltType.Mouse)
                        {
                            mouthImage = image;
                        }
                    }
                }
            }
        }

        private void InterviewOperate(Event_InterviewOperate operate)
        {
            // The trash mouth is applied only when the operation record is marked Trash, but any
            // operation ends the subscription.
            if (operate.record.Trash)
            {
                SetMouseSpriteToTrashMouth();
            }

            LevelManager.Instance.UnSubscribe<Event_InterviewOperate>(InterviewOperate);
        }

        /// <summary>
        /// Adds a container under the parent and, inside it, an image sized to _sizeDelta and
        /// centred. Returns that base image, or null when spriteModel is null. When the model has
        /// an illegal sprite, it either replaces the base sprite (override true, as used by
        /// Refresh) or is added as a second full-size image after the base, which draws it over the
        /// base (override false, as used by CoverSlot).
        /// </summary>
        private Image AddImage(Transform parent, HeadImg.LayerModel.SpriteModel spriteModel,
            bool illegalOverrideExisting)
        {
            if (spriteModel == null)
            {
                return null;
            }

            // 创建顶层容器对象（用于组织和管理）
            var container = new GameObject();
            container.transform.SetParent(parent, false);

            // 创建实际显示图片的子对象
            var imageObj = new GameObject();
            imageObj.transform.SetParent(container.transform, false);

            var image = imageObj.AddComponent<Image>();
            image.sprite = spriteModel.sprite;

            var imageRectTransform = imageObj.GetComponent<RectTransform>();
            imageRectTransform.sizeDelta = _sizeDelta;
            imageRectTransform.anchoredPosition = new Vector2(0, 0);

            if (spriteModel.illegalSprite != null)
            {
                if (illegalOverrideExisting)
                {
                    image.sprite = spriteModel.illegalSprite;
                }
                else
                {
                    var illegalImageObj = new GameObject();
                    illegalImageObj.transform.SetParent(container.transform, false);
                    var illegalImage = illegalImageObj.AddComponent<Image>();
                    illegalImage.sprite = spriteModel.illegalSprite;
                    var illegalImageRectTransform = illegalImageObj.GetComponent<RectTransform>();
                    illegalImageRectTransform.sizeDelta = _sizeDelta;
                    illegalImageRectTransform.anchoredPosition = new Vector2(0, 0);
                }
            }

            return image;
        }

        /// <summary>
        /// Inspector entry for a custom portrait: one sprite for one layer type.
        /// </summary>
        [System.Serializable]
        public class CustomImageHeadImgList
        {
            public Sprite sprite;
            public HeadImg.LayerType layerType;
        }


        /// <summary>
        /// Serializable so layer parents can be assigned in the inspector; Custom is the default
        /// layer type when none is set.
        /// </summary>
        [System.Serializable]
        public class LayerModel
        {
            public GameObject layerParent;
            public HeadImg.LayerType layerType = HeadImg.LayerType.Custom;
        }
    }
}
