namespace ResumePlease.Cursors
{
    using System.Collections.Generic;
    using ResumePlease.Interview.Document.Fields.Bhv;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class ScoreBasicCursorMode : RsCursorMode
    {
        /// <summary>
        /// Call once per frame. The pointer raycast is throttled, but the mouse button is read on
        /// every call.
        /// </summary>
        public override void UpdateCursor()
        {
            // Pointer-aware check: determine if any raycast hit is a ScoreDocumentFieldBhv
            // Note: Rebuilds pointerSelectableCached no more than once per (pointerCheckInterval) seconds.
            if (Time.time - lastPointerCheckTime >= pointerCheckInterval)
            {
                // The raycast result is reused for up to pointerCheckInterval seconds. At 0.1 s
                // the hover state may lag by that much.
                pointerSelectableCached = IsPointerOverSelectCanSelectField();
                lastPointerCheckTime = Time.time;
            }

            if (pointerSelectableCached)
            {
                _state = UnityEngine.Input.GetMouseButton(0)
                    ? CursorState.Click
                    : CursorState.CanSelect;
            }
            else
            {
                _state = CursorState.Default;
            }
            
            base.UpdateCursor();
        }

        /// <summary>
        /// How often (seconds) to re-evaluate pointer-based visibility state when hovering.
        /// Set to 0 to check every frame.
        /// </summary>
        private float pointerCheckInterval = 0.1f;

        /// <summary>
        /// Starting at 0 means the first check runs on the first call once Time.time reaches the
        /// interval.
        /// </summary>
        private float lastPointerCheckTime = 0f;
        private bool pointerSelectableCached = false;

        /// <summary>
        /// Raycasts everything under the pointer position and returns true if any hit object
        /// carries a ScoreDocumentFieldBhv component.
        /// </summary>
        private bool IsPointerOverSelectCanSelectField()
        {
            // Without an EventSystem there is nothing to raycast against, so the pointer counts as
            // not over a field.
            if (EventSystem.current == null) return false;

            // Current pointer position
            var pointerData = new PointerEventData(EventSystem.current) { position = global::InputCompat.PointerPos() };
            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerData, results);

            // An empty hit list means nothing is under the pointer.
            if (results.Count == 0) return false;

            // Every hit is checked, not just the topmost one, so overlapping UI does not hide a
            // ScoreDocumentFieldBhv.
            foreach (var result in results)
            {
                var go = result.gameObject;
                // Check component directly
                if (go.GetComponent<ScoreDocumentFieldBhv>() != null)
                    return true;
            }

            return false;
        }
    }
}
