/*
 * A container with a settable dragging flag, whose X and Y are read from its transform rather than
 * the base calculation.
 */
using UnityEngine;

namespace Welrarel
{
	public class XDynamicInner : XContainer
	{
		public XDynamicInner (XuiManager gui, XContainer parent) : base (gui, parent)
		{}
		
		private bool dragging = false;
		public bool Dragging {
			get { return dragging; }
			set { dragging = value; }
		}
		
		public override float GetX() { return GetTransformX(); }
		public override float GetY() { return GetTransformY(); }
	}
	
	
}
