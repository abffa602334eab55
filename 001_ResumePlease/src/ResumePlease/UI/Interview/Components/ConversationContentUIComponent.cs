/*
 * Builds the scrolling conversation log. Each line event creates a bubble from a prefab chosen by
 * speaker and line kind, and the layout is rebuilt a couple of frames later. While auto-scroll is
 * on, the log is then scrolled to the bottom. Drag events on the scroll view switch auto-scroll
 * off when the user drags scrollable content and back on when a drag ends at the bottom. When a
 * new character enters, all bubbles are cleared and auto-scroll is reset.
 */
using System.Collections;
using ResumePlease.Interview;
using ResumePlease.Interview.Configs;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ResumePlease.UI.Interview.Components
{
    public class ConversationContentUIComponent : GameUIComponentBhv
    {
        public ConversationBubbleUIComponent InterviewerBubble;
        public ConversationBubbleUIComponent InterviewerCanSelectBubble;
        public ConversationBubbleUIComponent InterviewerScoreBubble;
        public ConversationBubbleUIComponent PlayerBubble;
        public GameObject content;
        public ScrollRect scroll;

        private bool _draging = false;

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // Clears any bubbles placed under the content object in the scene so the log starts
            // empty.
            DestoryChildren();
            ConversationManager.Instance.Subscribe<Event_PlayConversationLine>(PlayConversationLine);
            LevelManager.Instance.Subscribe<Event_InterviewCharacterIn>(NextCharacter);
            
            // Listeners are added through a new EventTrigger, so the drag callbacks run alongside
            // the ScrollRect's own drag handling.
            var scrollEventTrigger = scroll.gameObject.AddComponent<EventTrigger>();
            var startDragEntry = new EventTrigger.Entry
            {
                eventID = EventTriggerType.BeginDrag,
                callback = new EventTrigger.TriggerEvent()
            };
            startDragEntry.callback.AddListener((_) =>
            {
                // Dragging content that fits inside the viewport does not stop auto-scroll, since
                // there is nothing to scroll.
                if (IsContentScrollable())
                {
                    _autoScroll = false;
                }
            });
            scrollEventTrigger.triggers.Add(startDragEntry);
            var endDragEntry = new EventTrigger.Entry
            {
                eventID = EventTriggerType.EndDrag,
                callback = new EventTrigger.TriggerEvent()
            };
            endDragEntry.callback.AddListener((_) =>
            {
                // Auto-scroll resumes only when the user leaves the view at the bottom; ending a
                // drag higher up keeps the position where it was.
                if (IsContentScrollable() && IsAtBottom())
                {
                    _autoScroll = true;
                }
            });
            scrollEventTrigger.triggers.Add(endDragEntry);
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
        }

        void DestoryChildren()
        {
            foreach (Transform child in content.transform)
            {
                Destroy(child.gameObject);
            }
        }

        public override void OnCmpDestroy()
        {
            base.OnCmpDestroy();
            // The null-conditional operator skips the unsubscribe when a manager instance is
            // already gone at destroy time.
            ConversationManager.Instance?.UnSubscribe<Event_PlayConversationLine>(PlayConversationLine);
            LevelManager.Instance?.UnSubscribe<Event_InterviewCharacterIn>(NextCharacter);        
        }

        void PlayConversationLine(Event_PlayConversationLine @event)
        {
            switch (@event.line.speaker)
            {
                case ConversationLine.CoversationSpeakerEnum.Interviewer:
                {
                    // A line with a score item always gets the score bubble, even if it is also
                    // marked qaInspect. Set still runs, so inspection is enabled if the score
                    // prefab has a field controller.
                    if (@event.line.scoreItem != InterviewScoreItemEnum.None)
                    {
                        var newScoreBubble = Instantiate(InterviewerScoreBubble, content.transform);
                        newScoreBubble.Set(@event.line);
                        newScoreBubble.gameObject.GetComponent<ConversationScoreUIComponent>().Set(@event.line);
                        StartCoroutine(RefreshLayoutNextFrame(newScoreBubble.GetComponent<RectTransform>()));
                    }
                    else if (@event.line.qaInspect)
                    {
                        var newCanSelectBubble = Instantiate(InterviewerCanSelectBubble, content.transform);
                        newCanSelectBubble.Set(@event.line);
                        StartCoroutine(RefreshLayoutNextFrame(newCanSelectBubble.GetComponent<RectTransform>()));
                    }
                    else
                    {
                        var newBubble = Instantiate(InterviewerBubble, content.transform);
                        newBubble.Set(@event.line);
                        StartCoroutine(RefreshLayoutNextFrame(newBubble.GetComponent<RectTransform>()));
                    }

                    if (_autoScroll)
                    {
                        StartCoroutine(ResetScrollPositionNextFrame());
                    }

                    break;
                }
                // Player lines always use the plain player bubble; speakers other than Interviewer
                // and Player add nothing.
                case ConversationLine.CoversationSpeakerEnum.Player:
                {
                    var newBubble = Instantiate(PlayerBubble, content.transform);
                    newBubble.Set(@event.line);
                    StartCoroutine(RefreshLayoutNextFrame(newBubble.GetComponent<RectTransform>()));
                    if (_autoScroll)
                    {
                        StartCoroutine(ResetScrollPositionNextFrame());
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Waits two frames, then forces a canvas update and rebuilds the new bubble before the
        /// content. The order matters: the content's height includes the bubble's size only after
        /// the bubble has been rebuilt.
        /// </summary>
        IEnumerator RefreshLayoutNextFrame(RectTransform newBubble)
        {
            yield return null;
            yield return null;
            Canvas.ForceUpdateCanvases();
            LayoutRebuilder.ForceRebuildLayoutImmediate(newBubble);
            LayoutRebuilder.ForceRebuildLayoutImmediate(content.GetComponent<RectTransform>());
            Canvas.ForceUpdateCanvases();
            yield return null;
        }

        /// <summary>
        /// Waits three frames, one more than RefreshLayoutNextFrame, so the jump to the bottom
        /// follows the layout rebuild. In a ScrollRect a vertical position of 0 is the bottom, and
        /// it is set again after the canvas update in case that update changed the content bounds.
        /// </summary>
        IEnumerator ResetScrollPositionNextFrame()
        {
            yield return null;
            yield return null;
            yield return null;
            scroll.verticalNormalizedPosition = 0;
            Canvas.ForceUpdateCanvases();
            scroll.verticalNormalizedPosition = 0;
        }

        void NextCharacter(Event_InterviewCharacterIn character)
        {
            ResetLines();
        }

        /// <summary>
        /// Also turns auto-scroll back on, so the next character's lines follow the bottom even if
        /// the user had scrolled up.
        /// </summary>
        public void ResetLines()
        {
            _autoScroll = true;
            _draging = false;

            DestoryChildren();
        }

        /// <summary>
        /// 0 shows the bottom of the log and 1 the top.
        /// </summary>
        public void SetNormalizedPosition(float value)
        {
            scroll.verticalNormalizedPosition = value;
        }

        private bool _autoScroll = true;
        /// <summary>
        /// True when content exceeds the viewport by more than 0.1 units. For example, content of
        /// 500 in a 499.95 viewport counts as not scrollable.
        /// </summary>
        private bool IsContentScrollable()
        {
            float contentHeight = scroll.content.rect.height;
            float viewportHeight = scroll.viewport.rect.height;
            return contentHeight > viewportHeight + 0.1f;
        }
        private bool IsAtBottom()
        {
            // The 0.05 tolerance treats the last 5% of the scroll range as the bottom, so a drag
            // that ends near the end still restores auto-scroll.
            return scroll.verticalNormalizedPosition <= 0.05f;
        }
        public override void OnCmpUpdate()
        {
            base.OnCmpUpdate();
        }
    }
}
