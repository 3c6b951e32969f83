/*
 * Turns presses and moves on an XDynamicContainer into a drag of one item cell, and hands the
 * result to subclass callbacks. A press with the configured button records the cursor. Once the
 * cursor has moved at least one pixel, the cell under it is hidden and its children go into a
 * floating XContainer, which follows the cursor on every OnMouse and OnMouseOutside call. While
 * dragging, that container's transparency shows whether it is over its own container, over a
 * registered drop target or elsewhere. Releasing the button runs drop, which notifies drop
 * listeners, calls the self or outside callbacks, then restores the cell unless AutoReset is off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welrarel
{
    public abstract class XDragAndDrop:XMouseListener
    {
        private XDynamicContainer dynamicContainer;
        private XComponent tooltip;
        /// <summary>
        /// Maps each drop target component to the listener that is told when the dragged item's
        /// center lies on that component.
        /// </summary>
        private Dictionary<XComponent, XDropListener> dropListener = new Dictionary<XComponent, XDropListener>();
        private bool autoReset = true;
        /// <summary>
        /// Holds a single button number: every check reads element 0, and the MouseButton setter
        /// writes into this array.
        /// </summary>
        private int[] mouseButtons;
        /// <summary>
        /// Passed with the dragged rect to CollidesUnrotated whenever the code decides whether the
        /// item still counts as over its own container.
        /// </summary>
        private float margin;
        /// <summary>
        /// These three factors are multiplied by the hidden cell's own transparency; with a cell at
        /// 1 the floating item shows 0.8 over its origin, 0.5 elsewhere and 1 over a drop target.
        /// </summary>
        private float draggingInOriginTransparency = 0.8f;
        private float draggingTransparency = 0.5f;
        private float draggingOverTargetTransparency = 1f;
        /// <summary>
        /// Copies of the tooltip transforms taken on mouse enter; they are null outside an
        /// enter/exit pair.
        /// </summary>
        private PFloat buXtransform;
        private PFloat buYtransform;
        private XContainer draggingContainer;
        /// <summary>
        /// The cell being dragged, kept so ResetDragging can reactivate it and give its children
        /// back.
        /// </summary>
        private XDynamicInner inner;
        /// <summary>
        /// Index of the cell the last drag started from; it stays -1 until the first drag, and
        /// resetting does not clear it.
        /// </summary>
        private int index = -1;
        /// <summary>
        /// Set by a press with the configured button and cleared on release, inside or outside the
        /// container; OnMouse starts a drag only while it is true.
        /// </summary>
        private bool mouseDown = false;
        private Vector2 startMouseDown = new Vector2();
        /// <summary>
        /// Cursor offset inside the grabbed cell, so the floating copy keeps the same grab point
        /// instead of jumping its corner to the cursor.
        /// </summary>
        private float startDraggingdDiffX, startDraggingdDiffY;

        /*
         * 
         * XDragAndDrop constructor.
         * 
         * 
         */
        public XDragAndDrop(XDynamicContainer dynamicContainer, int mouseButton)
        {
            this.dynamicContainer = dynamicContainer;
            // The tooltip is a label added as a facet child of the container, and OnMouseExited
            // hides it.
            this.tooltip = new XLabel(dynamicContainer.XuiManager, dynamicContainer);
            dynamicContainer.AddFacetChild(tooltip);
            this.mouseButtons = new int[]
            {
                mouseButton
            };
        }

        /*
         * 
         * XDragAndDrop constructor.
         * 
         * 
         */
        public XDragAndDrop(XDynamicContainer dynamicContainer):this(dynamicContainer, 0)
        {
            
        }

        public void AddDropListener(XComponent component, XDropListener listener)
        {
            dropListener.Add(component, listener);
        }

        /**
         * 
         * OnMouseOver method.
         * 
         * 
         */
        public void OnMouseOver(XMouseEvent evt)
        {
            // While over its origin, the floating copy takes the in-origin transparency.
            if (draggingContainer!=null && dynamicContainer.CollidesUnrotated(draggingContainer.GetRect(), margin))
            {
                draggingContainer.Transparency = inner.Transparency * draggingInOriginTransparency;
            }
        }

        private void drop()
        {
            // Stays true only if no drop listener's component contains the dragged center.
            bool isVoid = true;
            if (draggingContainer != null)
            {
                // A single event is built and shared by every matching listener and the later
                // callback; it carries the index the drag started from.
                XDropEvent dropEvent = new XDropEvent(dynamicContainer, draggingContainer, this, GetLastIndex());
                foreach (KeyValuePair<XComponent, XDropListener> pair in dropListener)
                {
                    XComponent component = pair.Key;
                    // Only the center point is tested, so several overlapping targets can all
                    // receive OnDrop.
                    if (component.IsOnPoint(draggingContainer.GetRect().center))
                    {
                        pair.Value.OnDrop(dropEvent);
                        isVoid = false;
                    }
                }
                // The manager's dragging flag is cleared before OnSelfDrop or OnOutDrop runs.
                dynamicContainer.XuiManager.setDragging_(false);
                if (dynamicContainer.CollidesUnrotated(draggingContainer.GetRect(), margin) == true)
                {
                    // The target index is the cell under the dragged center, which can differ from
                    // GetLastIndex when the item was moved within the container.
                    OnSelfDrop(dropEvent, dynamicContainer.GetIndexAtPoint(draggingContainer.GetRect().center));
                }
                else
                {
                    // OnOutVoidDrop precedes OnOutDrop only when no listener took the drop; an
                    // outside drop on a listener gets OnOutDrop alone.
                    if (isVoid == true)
                    {
                        OnOutVoidDrop(dropEvent);
                    }
                    OnOutDrop(dropEvent);
                }
            }
            // Also runs when no drag started, so a click without movement ends here and does
            // nothing more.
            resetDragging();
        }

        /**
         * 
         * OnMouseOutside method.
         * 
         * 
         */
        public void OnMouseOutside(XMouseEvent evt)
        {
            // A release outside still clears mouseDown; otherwise the next move over the container
            // could start a drag with no button held.
            if (Input.GetMouseButtonUp(mouseButtons[0]))
            {
                mouseDown = false;
            }
            if (draggingContainer!=null)
            {
                // Releasing outside the container still completes the drop.
                if (Input.GetMouseButtonUp(mouseButtons[0]) == true)
                {
                    drop();
                }
                else if (dynamicContainer.CollidesUnrotated(draggingContainer.GetRect(), margin) == false)
                {
                    // Every listener under the center gets OnDragOver on each call, not once on
                    // entry.
                    bool over = false;
                    foreach (KeyValuePair<XComponent, XDropListener> pair in dropListener)
                    {
                        XComponent component = pair.Key;
                        if (component.IsOnPoint(draggingContainer.GetRect().center))
                        {
                            pair.Value.OnDragOver(draggingContainer.GetRect().center);
                            over = true;
                        }
                    }
                    if (over == true)
                    {
                        draggingContainer.Transparency = inner.Transparency * draggingOverTargetTransparency;
                    }
                    else
                    {
                        draggingContainer.Transparency = inner.Transparency * draggingTransparency;
                    }
                }
                else
                {
                    draggingContainer.Transparency = inner.Transparency * draggingInOriginTransparency;
                }
            }
            // Keeps the floating copy under the cursor even while the cursor is off the container.
            setDraggedPos();
        }

        public abstract void OnOutVoidDrop(XDropEvent evt);

        /// <summary>
        /// Receives the list object of the grabbed cell after the cell is hidden but before the
        /// floating container is built.
        /// </summary>
        public abstract void OnDrag(object draggedObject);

        public abstract void OnOutDrop(XDropEvent evt);

        /// <summary>
        /// targetIndex comes from GetIndexAtPoint at the dragged center on release.
        /// </summary>
        public abstract void OnSelfDrop(XDropEvent evt, int targetIndex);

        /**
         * 
         * DynamicContainer getter method.
         * 
         * 
         */
        public XDynamicContainer DynamicContainer
        {
            get
            {
                return this.dynamicContainer;
            }

            set
            {
                dynamicContainer = value;
            }
        }

        /**
         * 
         * Tooltip getter method.
         * 
         * 
         */
        public XComponent Tooltip
        {
            get
            {
                return tooltip;
            }

            set
            {
                tooltip = value;
            }
        }

        /**
         * 
         * AutoReset getter method.
         * 
         * 
         */
        public bool AutoReset
        {
            get
            {
                return autoReset;
            }

            set
            {
                autoReset = value;
            }
        }

        /// <summary>
        /// Gets or sets MouseButton.
        /// 
        /// 
        /// </summary>
        public int MouseButton
        {
            get
            {
                return mouseButtons[0];
            }

            set
            {
                // Writes into the same single-element array that every button check reads.
                this.mouseButtons[0] = value;
            }
        }

        /**
         * 
         * GetSelectedContainer method.
         * 
         * 
         */
        public XContainer GetSelectedContainer()
        {
            return draggingContainer;
        }

        /**
         * 
         * GetLastIndex method.
         * 
         * 
         */
        public int GetLastIndex()
        {
            return index;
        }

        /**
         * 
         * Margin getter method.
         * 
         * 
         */
        public float Margin
        {
            get
            {
                return margin;
            }

            set
            {
                this.margin = value;
            }
        }

        private void startDragging(XMouseEvent evt)
        {
            // A press that is not on a cell leaves draggingContainer null, so OnMouse retries on
            // each move while the button is held.
            if (evt.Index < 0)
            {
                return;
            }
            index = evt.Index;
            inner = (XDynamicInner)dynamicContainer.GetInnerContainer(evt.Index);
            // Hides the cell so only the floating copy is seen; ResetDragging activates it again.
            inner.Active = false;
            OnDrag(dynamicContainer.GetListObject(index));
            draggingContainer = new XContainer(inner.XuiManager, null);
            // The floating container is sized from the container's current item size, not from the
            // cell's own rect.
            draggingContainer.Width = new PFloat(dynamicContainer.getCurrentTotalItemWidth(), false);
            draggingContainer.Height = new PFloat(dynamicContainer.getCurrentTotalItemHeight(), false);
            // With the cursor at x 250, the cell at x 40 and the container at x 200, the offset is
            // 10; Y first flips the bottom-up mouse position to top-down.
            startDraggingdDiffX = Input.mousePosition.x - (inner.GetRect().x + dynamicContainer.GetX());
            startDraggingdDiffY = (Screen.height - Input.mousePosition.y) - (inner.GetRect().y + dynamicContainer.GetY());
            // The cell's children are added to the floating container, so they are drawn there
            // while it moves.
            foreach (XComponent component in inner.getChildren())
            {
                draggingContainer.addChild_(component);
            }
            dynamicContainer.AddFacetChild(draggingContainer);
            setDraggedPos();
        }
        
        /**
         * 
         * OnMouseDown method.
         * 
         * 
         */
        public void OnMouseDown(XMouseEvent evt)
        {
            if (evt.MouseButton == mouseButtons[0])
            {
                // Input.mousePosition counts y from the bottom, so with a 600-pixel screen a y of
                // 100 is stored as 500.
                startMouseDown = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                mouseDown = true;
            }
            else
            {
                // A press with any other button cancels the drag: the cell gets its children back
                // and is shown again, and the manager leaves dragging mode.
                ResetDragging();
                dynamicContainer.XuiManager.setDragging_(false);
            }
        }

        public float DraggingInOriginTransparency
        {
            get
            {
                return draggingInOriginTransparency;
            }

            set
            {
                draggingInOriginTransparency = value;
            }
        }

        /**
         * 
         * DraggingContainer getter method.
         * 
         * 
         */
        public XContainer DraggingContainer
        {
            get
            {
                return draggingContainer;
            }

            set
            {
                draggingContainer = value;
            }
        }

        /**
         * 
         * setDraggedPos method.
         * 
         * 
         */
        public void setDraggedPos()
        {
            if (draggingContainer != null)
            {
                // With an offset of 10, the cursor at 300 and no scroll, the copy is placed at x
                // 290; subtracting the scroll position keeps it under the cursor when the list is
                // scrolled.
                draggingContainer.TransformX.setToPixelFloat(Input.mousePosition.x - startDraggingdDiffX - dynamicContainer.ScrollPosition.x);
                draggingContainer.TransformY.setToPixelFloat((Screen.height - Input.mousePosition.y) - startDraggingdDiffY - dynamicContainer.ScrollPosition.y);
                draggingContainer.Repaint();
            }
        }

        /**
         * 
         * ResetDragging method.
         * 
         * 
         */
        public virtual void ResetDragging()
        {
            if (draggingContainer != null)
            {
                // Removes the floating container; the tooltip label made in the constructor stays.
                dynamicContainer.RemoveFacetChild(draggingContainer);
                draggingContainer = null;
                // The cell is shown again and repainted before its children are pointed back at it
                // as parent.
                inner.Active = true;
                inner.OnGui();
                foreach (XComponent component in inner.getChildren())
                {
                    component.setParent(inner);
                }
                // Clearing inner last makes a second call a no-op, since draggingContainer is
                // already null.
                inner = null;
            }
        }

        private void resetDragging()
        {
            // With AutoReset off, the floating copy stays after a drop until ResetDragging is
            // called, and while it exists OnMouse only moves it instead of starting a new drag.
            if (autoReset == false)
            {
                return;
            }
            ResetDragging();
        }

        /**
         * 
         * OnMouseUp method.
         * 
         * 
         */
        public void OnMouseUp(XMouseEvent evt)
        {
            // Releases of other buttons are ignored here.
            if (evt.MouseButton == mouseButtons[0])
            {
                mouseDown = false;
                drop();
            }
        }

        public float DraggingTransparency
        {
            get
            {
                return draggingTransparency;
            }

            set
            {
                draggingTransparency = value;
            }
        }

        public float DraggingOverTargetTransparency
        {
            get
            {
                return draggingOverTargetTransparency;
            }

            set
            {
                draggingOverTargetTransparency = value;
            }
        }

        /// <summary>
        /// 
        /// Method OnMouse.
        /// 
        /// 
        /// </summary>
        public void OnMouse(XMouseEvent evt)
        {
            if (mouseDown == true)
            {
                Vector2 actualPos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                // The cursor must move at least one pixel from the press point, so a click without
                // movement never starts a drag.
                if (Vector2.Distance(actualPos, startMouseDown) >= 1 && draggingContainer == null)
                {
                    startDragging(evt);
                    // Sets the manager's dragging flag when a drag started; drop clears it again.
                    if (draggingContainer != null)
                    {
                        dynamicContainer.XuiManager.setDragging_(true);
                    }
                    setDraggedPos();
                    return;
                }
                if (draggingContainer != null)
                {
                    setDraggedPos();
                }
            }
        }

        public void OnMouseEntered(XMouseEvent evt)
        {
            // Saves the tooltip transforms that OnMouseExited puts back.
            buXtransform = tooltip.TransformX;
            buYtransform = tooltip.TransformY;
        }

        /**
         * 
         * OnMouseExited method.
         * 
         * 
         */
        public void OnMouseExited(XMouseEvent evt)
        {
            // Puts back the tooltip transforms saved in buXtransform and buYtransform by
            // OnMouseEntered and then clears the copies.
            tooltip.TransformY = buYtransform;
            tooltip.TransformX = buXtransform;
            buXtransform = null;
            buYtransform = null;
            // Hides the tooltip each time the cursor leaves.
            tooltip.Active = false;
        }
    }
}
