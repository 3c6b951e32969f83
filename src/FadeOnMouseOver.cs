/*
 * Fades a component toward full opacity while the pointer is over it and back toward its starting
 * transparency while the pointer is outside it. Both directions advance by speed times
 * Time.deltaTime, so the fade runs at a steady rate per second for as long as the events keep
 * arriving.
 */
using UnityEngine;



namespace Welrarel
{
	public class FadeOnMouseOver : XMouseListener{
		private XComponent theComponent;

		private float effectSpeed = 1.0f, effectBackSpeed = 1.0f, transparencyBu;
		private float showTransparency = 1.0f;

		public FadeOnMouseOver(XComponent c) {

			theComponent = c;
			// The transparency at construction becomes the floor that hide() fades back to.
			transparencyBu = c.Transparency;
		}

		public FadeOnMouseOver(XComponent c, float speed, float backspeed) {
			
			theComponent = c;
			transparencyBu = c.Transparency;
			effectSpeed = speed;
			effectBackSpeed = backspeed;
		}

		private void show() {
			// Each call adds one step and stops once the value reaches 1.0.
			if (theComponent.Transparency<showTransparency) {
				theComponent.Transparency += effectSpeed * Time.deltaTime;
			}
		}



		private void hide() {
			if (theComponent.Transparency>transparencyBu) {
				theComponent.Transparency -= effectBackSpeed * Time.deltaTime;
			}
		}

		public void OnMouseOver(XMouseEvent evt) {
			show();
		}


		public void OnMouseOutside(XMouseEvent evt) {
			hide();
		}


		public void OnMouseExited(XMouseEvent evt) {

		}


		public void OnMouseDown(XMouseEvent evt) {

		}



		public void OnMouseUp(XMouseEvent evt) {
			
		}


		public void OnMouse(XMouseEvent evt) {
			
		}

		public void OnMouseEntered(XMouseEvent evt) {

		}
	}
}
