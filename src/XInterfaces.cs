/*
 * Callback contracts for node selection, drops and drag movement, frame ticks and mouse activity.
 * FadeOnMouseOver implements the mouse contract, leaving unused callbacks empty.
 */
using UnityEngine;

namespace Welrarel{
    public interface NodeSelectListener {
        void NodeSelected(XNode selectedNode) ;
    }

	public interface XDropListener {
		void OnDrop(XDropEvent evt);
		void OnDragOver(Vector2 dragginPosition);

	}
	
	
	public interface XFrameListener {
		void OnFrame();
	}

	public interface XMouseListener {
		void OnMouseOver(XMouseEvent evt);
		void OnMouseDown(XMouseEvent evt);
		void OnMouseUp(XMouseEvent evt);
		void OnMouse(XMouseEvent evt);
		void OnMouseEntered(XMouseEvent evt);
		void OnMouseExited(XMouseEvent evt);
		void OnMouseOutside(XMouseEvent evt);
	}


}
