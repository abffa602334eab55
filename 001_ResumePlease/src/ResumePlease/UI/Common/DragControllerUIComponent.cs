/*
 * Lets a UI panel be dragged with the pointer, optionally kept inside a rectangle given in its
 * parent's local space. OnBeginDrag records the offset between panel and pointer and turns off
 * raycast blocking, and OnDrag moves the panel to the pointer plus that offset. OnEndDrag, or a
 * left-button release seen in OnCmpUpdate, restores blocking and fires onDragEnd. With
 * openInBounds set, the panel is clamped into DragBounds when enabled, and drag moves that fail a
 * loose bounds test are skipped.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using GardeRen;
using BrabeLio;

namespace ResumePlease.UI.Common
{
    public class DragControllerUIComponent : GameUIComponentBhv
        , IBeginDragHandler
        , IDragHandler
        , IEndDragHandler
        , IDropHandler
        , IPointerDownHandler
    {
        /// <summary>
        /// Taken from the object or added in OnCmpAwake. Its blocksRaycasts is false only during a
        /// drag, so raycasts reach what lies beneath the panel, such as drop targets.
        /// </summary>
        private CanvasGroup canvasGroup;
        public bool IsDragging { get; private set; } = false;
        
        private Vector3 dragOffset;

        public bool openInBounds;
        private Rect dragBounds;
        public Rect DragBounds
        {
            get => dragBounds;
            set
            {
                dragBounds = value;
                
                ClampToBounds(transform.position);
            }
        }

        public Action onDragEnd;
        public Action onDragStart;
        public Action onPointerDown;


        public override void OnCmpAwake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            if (canvasGroup == null)
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        public override void OnCmpEnable()
        {
            base.OnCmpEnable();
            canvasGroup.blocksRaycasts = true;
            if (openInBounds)
            {
                transform.position = ClampToBounds(transform.position);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            RectTransform canvasRect = Panel.canvas.GetComponent<RectTransform>();
            canvasGroup.blocksRaycasts = false;

            // A null camera is what Unity expects for a screen-space overlay canvas.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(
                    canvasRect, eventData.position, null, out Vector3 worldPosition))
            {
                // calculate offset from panel center to drag point
                dragOffset = new Vector3(
                    transform.position.x - worldPosition.x,
                    transform.position.y - worldPosition.y,
                    0f
                );
                // Position plus the offset just computed equals the current position, so the panel
                // does not jump when the drag starts.
                transform.position = worldPosition + dragOffset;
            }
            IsDragging = true;
            onDragStart?.Invoke();
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(
                    Panel.canvas.GetComponent<RectTransform>(), eventData.position, null, out Vector3 targetPosition))
            {
                targetPosition += dragOffset;
                    
                // A move outside the loose bounds is ignored rather than clamped, so the panel
                // stays where it last was.
                if (!openInBounds || IsWithinBounds(targetPosition))
                    transform.position = targetPosition;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            RecoverDragState();
        }

        public void OnDrop(PointerEventData eventData)
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            onPointerDown?.Invoke();
        }

        /// <summary>
        /// Treats position as the rect's centre and clamps it in parent space so the whole rect
        /// fits inside dragBounds. Example: bounds x from 0 to 100 and width 20 allow a centre x
        /// from 10 to 90.
        /// </summary>
        public Vector3 ClampToBounds(Vector3 position)
        {
            RectTransform rectTransform = GetComponent<RectTransform>();
            Vector3 parentPos = transform.parent.InverseTransformPoint(position);

            float halfWidth = rectTransform.rect.width / 2;
            float halfHeight = rectTransform.rect.height / 2;
            
            float minX = dragBounds.xMin + halfWidth;
            float maxX = dragBounds.xMax - halfWidth;
            float maxY = dragBounds.yMax - halfHeight;
            float minY = dragBounds.yMin + halfHeight;
            
            parentPos.x = Mathf.Clamp(parentPos.x, minX, maxX);
            parentPos.y = Mathf.Clamp(parentPos.y, minY, maxY);

            return transform.parent.TransformPoint(parentPos);
        }

        /// <summary>
        /// Looser than ClampToBounds: the centre may pass each edge by 0.8 of the half size.
        /// Example: bounds x from 0 to 100 and width 20 give halfWidth 8, so any x from -8 to 108
        /// passes.
        /// </summary>
        private bool IsWithinBounds(Vector3 position)
        {
            RectTransform rectTransform = GetComponent<RectTransform>();
            Vector3 parentPos = transform.parent.InverseTransformPoint(position);

            float halfWidth = rectTransform.rect.width / 2f * (4f/5); // 宽度缩放到0.8
            float halfHeight = rectTransform.rect.height / 2f * (4f/5); // 高度缩放到0.8
            
            float minX = dragBounds.xMin - halfWidth;
            float maxX = dragBounds.xMax + halfWidth;
            float maxY = dragBounds.yMax + halfHeight;
            float minY = dragBounds.yMin - halfHeight;

            return parentPos.x >= minX && parentPos.x <= maxX && parentPos.y >= minY && parentPos.y <= maxY;
        }

        public override void OnCmpUpdate()
        {
            base.OnCmpUpdate();

            // Ends the drag on a left-button release even when no OnEndDrag arrives.
            if (IsDragging && Input.GetMouseButtonUp(0))
            {
                RecoverDragState();
            }
        }

        private void RecoverDragState()
        {
            IsDragging = false;
            canvasGroup.blocksRaycasts = true;
            onDragEnd?.Invoke();
        }
    }
}
