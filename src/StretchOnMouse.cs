/*
 * Mouse listener that grows a component's ScaleY while the pointer is over it and shrinks it back
 * while the pointer is outside. Each step is a speed times Time.deltaTime, so the rate is per
 * second of frame time.
 */
using UnityEngine;

namespace Welrarel
{
	public class StretchOnMouse:XMouseListener
	{
		
		XComponent theComponent;
		/// <summary>
		/// Captured once, in the constructor. It is the floor for shrinking and, multiplied by
		/// stretchStrength, the ceiling for stretching.
		/// </summary>
		float startScaleY;
		

		
		public StretchOnMouse (XComponent c) : this(c,1.0f,1.0f,2.0f){
			
		}
		
		
		private float effectSpeed=1.0f;
		
		private float effectBackSpeed=1.0f;
		private float stretchStrength=2.0f;
		public StretchOnMouse (XComponent c,float speed,float backspeed,float strength)
		{
			theComponent=c;
			startScaleY=c.ScaleY;
			effectSpeed=speed;
			effectBackSpeed=backspeed;
			stretchStrength=strength;
		}
		
		
		private void stretch(){
			// The bound is checked before the step, so the last step can pass it slightly: 1.99
			// plus 0.02 gives 2.01 against a limit of 2.
			if(theComponent.ScaleY<(startScaleY*stretchStrength)){
				theComponent.ScaleY=theComponent.ScaleY+(effectSpeed*Time.deltaTime);
				theComponent.Repaint();
			}
		}
		
		private void shrink(){
			
			if(theComponent.ScaleY>startScaleY){
				theComponent.ScaleY=theComponent.ScaleY-(effectBackSpeed*Time.deltaTime);
				theComponent.Repaint();
			}
			
		}
		
		public void OnMouseOver (XMouseEvent evt)
		{
			stretch();
			
		}
		
		public void OnMouseOutside (XMouseEvent evt)
		{
			shrink();
		}
		
		public void OnMouseExited (XMouseEvent evt)
		{
			
		}
		
		public void OnMouseDown (XMouseEvent evt)
		{
			
		}
		
		
		
		public void OnMouseUp (XMouseEvent evt)
		{
		}
		
		public void OnMouse (XMouseEvent evt)
		{
			
			
		}
		
		public void OnMouseEntered (XMouseEvent evt)
		{
			
		}
		
		
	}
}
