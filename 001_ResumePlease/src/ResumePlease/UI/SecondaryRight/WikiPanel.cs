/*
 * Browses the wiki: a list of entry toggles sorted by level, plus one of two article views for the
 * selected entry. Awake builds the list once from the wiki config list. Each enable clears the
 * selection, switches all toggles off and turns the first one on, which reaches SelectedConfig
 * through the toggle's callback. Refresh picks view B for entries that give an item and view A
 * otherwise; an entry whose level the player has reached is auto-unlocked by playing its
 * animation, marking its save record and redrawing. Claims from view B go through
 * OnClickBActionButton, and a coroutine corrects the list height and scroll after each enable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using ResumePlease.Interview.Configs;
using GardeRen.Core.Singletons;
using BrabeLio.Extensions;
using Debug = UnityEngine.Debug;

namespace ResumePlease.UI.SecondaryRight
{
    public class WikiPanel : GameUIComponentBhv
    {
        [Header("Views")]
        public WikiEntryViewA viewA;
        public WikiEntryViewB viewB;
        
        [Header("Buttons List")]
        public GameObject btnPrefab;
        public Transform btnContentParent;
        
        [Header("Buttons Scroll (Optional)")]
        public ScrollRect btnScrollRect;

        private WikiEntryToggle _currentToggle;
        private ToggleGroup _toggleGroup;
        
        //因解锁成功播放动画需要阻塞，防止重复播放
        private string _autoUnlockPlayingId;
        
        [Header("Got Item Tip")]
        public WikiGotItemUIComponent gotItemTipUI;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            btnContentParent.DestroyChildren();
            List<WikiConfig> list = SingletonEntity<GameConfigManager>.Instance.wikiList;
            // The ToggleGroup sits on the list parent, which is the same object OnCmpEnable
            // searches for toggles.
            _toggleGroup = btnContentParent.GetOrAddComponent<ToggleGroup>();
            var sortedList = new List<WikiConfig>(list);
            // Sorts a copy by ascending level, treating a null config as level 0; e.g. levels 3,
            // 1, 2 become 1, 2, 3. List.Sort is unstable, so entries of equal level may come in
            // any order.
            sortedList.Sort((a, b) =>
            {
                int levelA = a != null ? a.level : 0;
                int levelB = b != null ? b.level : 0;
                return levelA.CompareTo(levelB);
            });

            foreach (var config in sortedList)
            {
                // Created through the panel, so each entry is set up (its toggle listened to) before the list opens.
                var toggle = (WikiEntryToggle)Panel.CreateComponent(btnPrefab, btnContentParent);

                toggle.Setup(config, SelectedConfig, _toggleGroup);
            }
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
            // Clearing the current toggle lets the first entry be selected again even if it was
            // selected before the panel was disabled. Otherwise the guard in SelectedConfig would
            // skip the refresh.
            _currentToggle = null;
            _autoUnlockPlayingId = null;
            
            if (viewA) viewA.Show(false);
            if (viewB) viewB.Show(false);

            // 让所有子 Toggle 先一次性都登记上组、然后统一写回「全部关闭」的状态
            var allToggles = _toggleGroup.GetComponentsInChildren<Toggle>();
            foreach (var toggle in allToggles)
            {
                _toggleGroup.RegisterToggle(toggle);
            }
            // Turning all toggles off first ensures the switch-on below actually changes state
            // and fires selection.
            _toggleGroup.SetAllTogglesOff();
            // Everything is off now, so the first entry is switched on to show it.
            var first = allToggles.Length > 0 ? allToggles[0] : null;
            if (first != null)
            {
                first.isOn = true;
            }

            // 列表布局可能在 Toggle 刷新后稍微抖动，这里统一校正一次 Content 高度和滚动位置。
            StartCoroutine(RefreshBtnScrollView());
        }

        /// <summary>
        /// 选中当前的Config
        /// </summary>
        /// <param name="toggle"></param>
        private void SelectedConfig(WikiEntryToggle toggle)
        {
            // Selecting the same toggle again does nothing, so repeated on-events do not restart a
            // running unlock animation.
            if (_currentToggle == toggle) return;
            _currentToggle = toggle;
            _autoUnlockPlayingId = null;
            Refresh();
        }
        
        private void Refresh()
        {
            if (_currentToggle == null) return;

            var config = _currentToggle.Config;
            var save = _currentToggle.SaveData;
            int playerLevel = SingletonEntity<GameSaveManager>.Instance.GameData.level;

            // canReceiveItem alone picks the view: true → B, false → A, and the other view is
            // hidden.
            bool useB = config.canReceiveItem;

            if(viewA) viewA.Show(!useB);
            if(viewB) viewB.Show(useB);
            
            //满足等级且未解锁，则自动解锁
            if (!save.unlocked && playerLevel >= config.level)
            {
                if (_autoUnlockPlayingId == config.id)
                {
                    return;
                }

                _autoUnlockPlayingId = config.id;
                
                if (!useB)
                {
                    viewA.RefreshLocked(config);
                    // When the animation reports it is done, the record is marked unlocked and
                    // Refresh runs again, this time taking the normal path below to show the
                    // content.
                    viewA.PlayUnlockAnimation(() =>
                    {
                        save.unlocked = true;
                        _autoUnlockPlayingId = null;
                        Refresh();
                    });
                }
                else
                {
                    viewB.RefreshLocked(config, save, playerLevel,OnClickBActionButton);
                    viewB.PlayUnlockAnimation(() =>
                    {
                        save.unlocked = true;
                        _autoUnlockPlayingId = null;
                        Refresh();
                    });
                }
                return;
            }

            if (!useB)
            {
                viewA.Refresh(config, save);
            }
            else
            {
                viewB.Refresh(config, save, playerLevel,OnClickBActionButton);
            }
        }
        
        //B类视图可领取物品
        private void OnClickBActionButton()
        {
            if (_currentToggle == null) return;
            var config = _currentToggle.Config;
            var save = _currentToggle.SaveData;

            // The level is checked again at click time; below the entry's level the click changes
            // nothing.
            if (SingletonEntity<GameSaveManager>.Instance.GameData.level < config.level)
            {
                return;
            }
            
            //解锁 Config
            save.unlocked = true;
            
            // 物品模式且配置了 commoditySo 才处理「领取物品」逻辑
            if (config.canReceiveItem && config.commoditySo != null && config.commoditySo.config != null)
            {
                var id = config.commoditySo.config.GetID();
                ////加物品进背包
                var readyGotList = SingletonEntity<GameSaveManager>
                    .Instance.GameData.commoditySaveData.readyGotList;
                // The Contains check keeps the id from being added twice; the tip shows either
                // way.
                if (!readyGotList.Contains(id))
                {
                    readyGotList.Add(id);
                    Debug.Log($"[WikiPanel] 已领取物品，加入已有物品，ID = {id}");
                }
                else
                {
                    Debug.Log($"[WikiPanel] 物品已存在，ID = {id}");
                }
                
                //显示“领取物品”提示
                if (gotItemTipUI != null)
                {
                    gotItemTipUI.ShowByItemId(id);
                }
            }

            // 领取后立即隐藏按钮
            if (viewB)
            {
                // The view is not refreshed here. Only the button and level text are hidden and
                // the item object is shown.
                viewB.ShowPrefabAndHideButton();
            }
        }

        /// <summary>
        /// 协程：在一帧末尾刷新布局，确保 Content 高度和滚动位置正确。
        /// </summary>
        private IEnumerator RefreshBtnScrollView()
        {
            // Waits for the end of the frame, so the toggles switched in OnCmpEnable have been
            // laid out before any heights are read.
            yield return new WaitForEndOfFrame();
            UpdateBtnParentHeight();
            var contentRect = btnContentParent as RectTransform;
            if (contentRect != null)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(contentRect);
            }

            Canvas.ForceUpdateCanvases();

            if (btnScrollRect != null)
            {
                var contentObj = btnScrollRect.content;
                if (contentObj != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(contentObj);
                }
                Canvas.ForceUpdateCanvases();
                // 1 is the top of the scroll range, so the list opens scrolled to its first entry.
                btnScrollRect.verticalNormalizedPosition = 1f;
                Canvas.ForceUpdateCanvases();
            }
        }

        /// <summary>
        /// 更新列表 Content 高度。
        /// </summary>
        private void UpdateBtnParentHeight()
        {
            var contentRect = btnContentParent as RectTransform;
            if (contentRect == null) return;

            LayoutRebuilder.ForceRebuildLayoutImmediate(contentRect);
            Canvas.ForceUpdateCanvases();

            var layoutGroup = btnContentParent.GetComponent<VerticalLayoutGroup>();
            // Without a VerticalLayoutGroup, fixed fallbacks are used: spacing 20, top padding 40,
            // bottom padding 0.
            float spacing = layoutGroup != null ? layoutGroup.spacing : 20f;
            int padTop = layoutGroup != null ? layoutGroup.padding.top : 40;
            int padBottom = layoutGroup != null ? layoutGroup.padding.bottom : 0;

            int activeCount = 0;
            float totalChildrenHeight = 0f;

            for (int i = 0; i < btnContentParent.childCount; i++)
            {
                var child = btnContentParent.GetChild(i);
                if (!child.gameObject.activeInHierarchy) continue;
                var childRect = child as RectTransform;
                if (childRect == null) continue;
                float h = childRect.rect.height;
                // A child that has not been laid out yet can report a height of zero, so its
                // preferred height is used instead.
                if (h <= 0f)
                {
                    h = LayoutUtility.GetPreferredHeight(childRect);
                }
                totalChildrenHeight += h;
                activeCount++;
            }

            float totalHeight = totalChildrenHeight;
            // Worked example: three active children 80 high, with spacing 20 and padding 40/0,
            // give 240 + 2 × 20 + 40 = 320.
            if (activeCount > 1)
            {
                totalHeight += spacing * (activeCount - 1);
            }
            totalHeight += padTop + padBottom;

            contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, totalHeight);
        }
    }
}
