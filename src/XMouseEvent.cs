/*
 * Mouse event that records the pointer position from Event.current when it is created, so it has
 * to be built while Unity is handling a GUI event. MousePosRotated starts as a copy of that
 * position and can be replaced.
 */
using UnityEngine;
namespace Welrarel
{
    public class XMouseEvent : XActionEvent
    {
        /// <summary>
        /// Stays -1 when the constructor without a button is used.
        /// </summary>
        int mouseButton = -1;
        Vector3 mousePosRotated = new Vector3();

        Vector3 mousePosOriginal = new Vector3(Event.current.mousePosition.x, Event.current.mousePosition.y, 0);

        public XMouseEvent(XComponent component, int mouseButton)
            : base(component, "mouseEvent") 
        {
            this.mouseButton = mouseButton;
            mousePosRotated = mousePosOriginal;
        }

        public XMouseEvent(XComponent component)
            : base(component, "mouseEvent")
		{
            mousePosRotated = mousePosOriginal;
			
		}

        public Vector3 MousePosRotated
        {
            get { return mousePosRotated; }
            set { mousePosRotated = value; }
        }
        public Vector3 MousePosOriginal
        {
            get{ return mousePosOriginal; }
            set{ mousePosOriginal = value; }
        }
        public int MouseButton 
        {
            get { return mouseButton; }
            set { mouseButton = value; }
        }
        
    }
}
