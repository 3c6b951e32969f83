/*
 * Moves a component with the mouse while a chosen button is held, and keeps it inside a bounding
 * component. A press records the pointer's screen point and the component's transform offsets.
 * Each later mouse event, inside or outside the component, adds the pointer's movement since the
 * press to those offsets and then clamps the result to the bounds. Releasing the button or setting
 * Active ends the drag.
 */
using UnityEngine;
namespace Welrarel
{
	public class XComponentDrag : XMouseListener
	{
		private XComponent dragComponent;
		private int mouseButton = 0;
		private XComponent boundTo;
		private float startTX;
		private float startTY;
		private bool dragging;
		private bool active = true;
		private Vector2 dragStart = new Vector2 ();
	
		public XComponentDrag (XComponent dragComponent, int mouseButton)
		{
			this.dragComponent = dragComponent;
			this.mouseButton = mouseButton;
		
			if (boundTo == null) {
				// With no explicit bound, the manager's root component is the clamp region.
				boundTo = dragComponent.XuiManager.RootComponent;	
			}
		}
	
		/// <summary>
		/// Null selects the (XComponent, XComponent) overload, so the drag uses button 0 and keeps
		/// the root bound.
		/// </summary>
		public XComponentDrag (XComponent dragComponent) : this(dragComponent, null)
		{
		}

		public XComponentDrag (XComponent dragComponent, XComponent boundTo) : this(dragComponent, 0)
		{
			if (boundTo != null) {
				this.boundTo = boundTo;
			}
		}
	
		#region implemented abstract members of XMouseListener
		public void OnMouseOver (XMouseEvent evt)
		{	

		}

		public void OnMouseDown (XMouseEvent evt)
		{
			if (!active) {
				return;
			}

			if (evt.MouseButton == this.mouseButton) {
				// Y is flipped so the origin sits at the top of the screen.
				dragStart = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
				startTX = DragComponent.GetTransformX ();
				startTY = DragComponent.GetTransformY ();
				dragging = true;
			}
		}

		public void OnMouseUp (XMouseEvent evt)
		{	
			if (!active) {
				return;
			}

			if (evt.MouseButton == this.mouseButton) {
				this.dragging = false;
			}
		}

		public void OnMouse (XMouseEvent evt)
		{
			// If it's a global drag bind, trigger the outside method
			OnMouseOutside (evt);
		}
	
		public void OnMouseOutside (XMouseEvent evt)
		{		
			if (!active) {
				return;
			}

			if (dragging && evt.MouseButton == this.mouseButton) {
				dragging = true;
				Vector3 posOriginal = evt.MousePosOriginal;
				Vector2 mOrig = new Vector2 (posOriginal.x, posOriginal.y);		
				// Example: a press at (100, 50) with the pointer now at (130, 40) gives an offset
				// of (-30, 10), so the transform becomes startTX + 30 and startTY - 10.
				Vector2 moveOffset = dragStart - mOrig;

				dragComponent.TransformX = new PFloat (-moveOffset.x + startTX, false);
				dragComponent.TransformY = new PFloat (-moveOffset.y + startTY, false);

			
				// The left and top edges are checked first, so a component larger than its bound
				// ends up aligned to the left and top.
				if (dragComponent.GetX () < boundTo.GetX ()) {
					dragComponent.SetX (boundTo.GetX ());
				} else if (dragComponent.GetX () + dragComponent.GetTotalWidth () > boundTo.GetX () + boundTo.GetTotalWidth ()) {
					dragComponent.SetX (boundTo.GetX () + boundTo.GetTotalWidth () - dragComponent.GetTotalWidth ());
				}
			
				if (dragComponent.GetY () < boundTo.GetY ()) {
					dragComponent.SetY (boundTo.GetY ());
				} else if (dragComponent.GetY () + dragComponent.GetTotalHeight () > boundTo.GetY () + boundTo.GetTotalHeight ()) {
					dragComponent.SetY (boundTo.GetY () + boundTo.GetTotalHeight () - dragComponent.GetTotalHeight ());
				}
			}
		
			// This is checked on every call, even when not dragging, so the drag ends on a button
			// release wherever the pointer is.
			if (Input.GetMouseButtonUp (this.mouseButton)) {
				dragging = false;
			}
		}

		public void OnMouseEntered (XMouseEvent evt)
		{		
		
		}

		public void OnMouseExited (XMouseEvent evt)
		{		
		}

		#endregion

		public XComponent BoundTo {
			get {
				return boundTo;
			}
			set {
				boundTo = value;
			}
		}

		public int MouseButton {
			get {
				return mouseButton;
			}
			set {
				mouseButton = value;
			}
		}

		public XComponent DragComponent {
			get {
				return dragComponent;
			}
			set {
				dragComponent = value;
			}
		}

		public bool Active {
			get {
				return active;
			}
			set {
				// Clearing dragging means a toggle never resumes an old drag, and a new press is
				// needed.
				this.dragging = false;
				this.active = value;
			}
		}
	}
}
