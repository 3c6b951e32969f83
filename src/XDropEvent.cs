/*
 * Drop event raised for a XDynamicContainer. It records the drop index, the list object found at
 * that index, the container being dragged and the drag-and-drop listener. Its drop point is the
 * centre of the dragged container's rect at the moment the event is built.
 */
using System;
using UnityEngine;
using System.Collections;
namespace Welrarel
{
    public class XDropEvent : XActionEvent
    {
        private Type type;
        private object value;
        private ArrayList list;

        private XDragAndDrop dragListener;
        
        private XContainer draggingContainer;
        /**
         * @ element in array
         * @ position where the travelling container got dropped.
         */
        private Vector2 dropPoint;

        /**
         * Mobility for dynamic containers
         */
        private object draggedObject;

        public XDropEvent(XDynamicContainer dynamicContainer,
            XContainer dragginContainer,
            XDragAndDrop dragListener,
            int index)
            : base(dynamicContainer, "dropEvent")
        {
            // Overwrites the Index that the base constructor parsed from the component Id.
            this.Index = index;
            this.draggedObject = dynamicContainer.GetListObject(index);
            this.draggingContainer = dragginContainer;
            this.dragListener = dragListener;

            dropPoint = dragginContainer.GetRect().center;
        }

        public XDynamicContainer DynamicContainer
        {
            // Component has no setter and is set from the XDynamicContainer passed to the
            // constructor, so this cast holds.
            get { return (XDynamicContainer)Component; }
        }
        public object DraggedObject
        {
            get { return draggedObject; }
            set { draggedObject = value; }
        }
        
        /**
         * the drop point
         */
        public Vector2 DropPoint
        {
            get { return dropPoint; }
        }

        
        public XContainer DraggingContainer
        {
            get { return draggingContainer; }
            set { draggingContainer = value; }
        }

        
    }
}
