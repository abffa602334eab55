/*
 * A full-screen tutorial mask that catches every click and passes it through only to one
 * registered object. A caller shows the mask and registers a button or object with a callback. A
 * click that hits that exact object is replayed as a click on it, and then the callback runs.
 * Clicks anywhere else do nothing.
 */
using System;
using System.Collections.Generic;
using ResumePlease.Interview.Character;
using ResumePlease.Interview.Level;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ResumePlease
{
    public class TutorialMaskUIComponent : GameUIComponentBhv
    {
        private GameObject _wattingClickObject;
        private Action _callBack;

        private List<RaycastResult> _rawRaycastResults = new List<RaycastResult>();

        public override void OnCmpAwake()
        {
            base.OnCmpAwake();
            // Adds the click listener at runtime. The mask starts hidden until Show is called.
            var eventTriggers = gameObject.AddComponent<EventTrigger>();
            var entry = new EventTrigger.Entry()
            {
                eventID = EventTriggerType.PointerClick
            };
            entry.callback.AddListener(ScreenObjectOnClick);
            eventTriggers.triggers.Add(entry);
            gameObject.SetActive(false);
        }


        public void Show()
        {
            gameObject.SetActive(true);
        }


        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void WaitForClickButton(Button button, Action callBack)
        {
            // Only one target is held at a time. A later WaitFor call replaces both the target and
            // the callback.
            _wattingClickObject = button.gameObject;
            _callBack = callBack;
        }


        public void WaitForClickGameObject(GameObject gameObject, Action callBack)
        {
            _wattingClickObject = gameObject;
            _callBack = callBack;
        }

        private void ScreenObjectOnClick(BaseEventData eventData)
        {
            var pointerEventData = eventData as PointerEventData;
            _rawRaycastResults.Clear();
            // The list is reused and cleared for each click. All objects under the pointer are
            // hit, including the ones the mask covers.
            EventSystem.current.RaycastAll(pointerEventData,_rawRaycastResults);
            foreach (var result in _rawRaycastResults)
            {
                // Matches only the registered object itself, not its children. The target and
                // callback stay registered after a match, so later clicks on it fire again.
                if(result.gameObject != _wattingClickObject) continue;
                ExecuteEvents.ExecuteHierarchy(result.gameObject,pointerEventData,ExecuteEvents.pointerClickHandler);
                _callBack?.Invoke();
                return;
            }
        }

    }
}
