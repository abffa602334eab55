/*
 * Runs a tabbed side panel in which each StateInfo pairs a state with a button and a panel object.
 * Awake records every button's starting sprite, hides the Mail tab and its panel when the level
 * config turns department mail off, gives the remaining buttons a hover sound and a click that
 * calls SetState, and opens on News. SetState shows only the matching panel, makes its button
 * non-interactable and swaps the button sprites. SetEnable slides the whole panel in or out
 * through an Animator bool.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Level;
using Sirenix.Serialization;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GardeRen.Core.Singletons;
using BrabeLio;

namespace ResumePlease.UI.SecondaryRight
{
    public class SecondaryRightPanelUI : GameUIComponentBhv
    {
        /// <summary>
        /// One tab as set in the Inspector: clicking button calls SetState with state, and panel is
        /// visible only while that state is current.
        /// </summary>
        [Serializable]
        public class StateInfo
        {
            public SecondaryRightPanelState state; //状态
            public Button button; //对应按钮
            public GameObject panel; //对应显示物体
        }

        public enum SecondaryRightPanelState
        {
            News,
            InternalComms,
            Mail,
            Tutorial,
            Wiki,
            Manual
        }

        /// <summary>
        /// Holds each button's sprite as it was at awake, before SetState swaps any of them. A
        /// button with no Image at awake is missing here and keeps whatever sprite it has.
        /// </summary>
        private readonly Dictionary<Button, Sprite> _defaultButtonSprites = new();

        [SerializeField] private AudioTagEnum tagEnum;

        [SerializeField] private List<StateInfo> stateButtons; //状态信息

        /// <summary>
        /// Name of the Animator bool that SetEnable writes, so it must match a parameter on this
        /// object's Animator.
        /// </summary>
        [SerializeField] private string _rightOnVar;
        private ButtonAudioSetting _setting; //默认对应设置
        private bool _isShowing;

        public bool IsShowing => _isShowing;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            _setting = GameAudioManager.Instance.GetAudioSetting(tagEnum) as ButtonAudioSetting;
            // This loop must run before SetState(News) at the end of awake; otherwise the stored
            // default for the News button would already be its pressed sprite.
            foreach (var info in stateButtons)
            {
                if (info != null && info.button != null && info.button.image != null)
                {
                    _defaultButtonSprites[info.button] = info.button.image.sprite;
                }
            }
            foreach (var buttonInfo in stateButtons)
            {
                // 邮件页签由部门开关控制；关闭时整套 Mail 按钮 + 面板直接不显示
                if (buttonInfo.state == SecondaryRightPanelState.Mail)
                {
                    if (LevelManager.Instance.LevelConfig.enableDepartmentMail)
                        buttonInfo.button.gameObject.SetActive(true);
                    else
                    {
                        buttonInfo.button.gameObject.SetActive(false);
                        if (buttonInfo.panel) buttonInfo.panel.SetActive(false);
                        // Skipping here leaves the hidden Mail tab with no hover or click
                        // listeners.
                        continue;
                    }
                }

                //按钮没有悬停音效修复
                var trigger = buttonInfo.button.gameObject.GetOrAddComponent<EventTrigger>();
                var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
                entry.callback.AddListener(data => _setting.buttonHover.Play());
                trigger.triggers.Add(entry);

                //界面切换
                var capturedState = buttonInfo.state;
                buttonInfo.button.onClick.AddListener(() =>
                {
                    SetState(capturedState);
                    _setting.buttonClick.Play();
                });
            }

            // SetState walks every entry, so this also hides the panels of all other tabs.
            SetState(SecondaryRightPanelState.News);
        }

        public void SetState(SecondaryRightPanelState state)
        {
            foreach (var info in stateButtons)
            {
                bool isActive = info.state == state;
                // The current tab's button is made non-interactable, so clicking it again neither
                // replays the click sound nor reapplies the state.
                info.button.interactable = !isActive;
                if (info.panel)
                {
                    info.panel.SetActive(isActive);
                }
                
                var img = info.button != null ? info.button.image : null;
                if (img != null)
                {
                    if (isActive)
                    {
                        Sprite pressedSprite = info.button.spriteState.pressedSprite;
                        if (pressedSprite != null)
                        {
                            img.sprite = pressedSprite;
                        }
                        else if (_defaultButtonSprites.TryGetValue(info.button, out var defaultSprite))
                        {
                            img.sprite = defaultSprite;
                        }
                    }
                    else
                    {
                        if (_defaultButtonSprites.TryGetValue(info.button, out var defaultSprite))
                        {
                            img.sprite = defaultSprite;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 切换显示
        /// </summary>
        /// <param name="enable"></param>
        public void SetEnable(bool enable)
        {
            // Repeated calls with the same value return early, so IsShowing always matches the
            // last bool written to the Animator, which must sit on this same GameObject.
            if (_isShowing == enable) return;
            _isShowing = enable;
            GetComponent<Animator>().SetBool(_rightOnVar, enable);
        }
    }
}
