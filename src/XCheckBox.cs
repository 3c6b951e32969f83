/*
 * A toggle component that keeps its own checked state and reports each user change to the
 * implementation as an action event carrying the new value. The XML "value" attribute sets the
 * initial state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;


namespace Welrarel {

	public class XCheckBox : XComponent {
		private bool value;
		
		private bool setSizeOptions;


		public XCheckBox(XuiManager manager, XContainer parent) : base(manager, parent) {
			Width = new PFloat("30px");
			Height = new PFloat("30px");
			guiStyle = "Toggle";
		}

		
		protected override void InitAttributesLeftover(List<XmlAttribute> attributes) {
			foreach (XmlAttribute item in attributes) {
				switch (item.Name) {
					case "value":
						// Boolean.Parse throws on anything other than true or false, in any letter
						// case.
						value = Boolean.Parse(item.Value);
						break;

					default:
						break;
				}
			}
		}


		public override void OnGui() {
			bool oldValue = value;
			// GUI.Toggle returns the state after this GUI event, so comparing it with oldValue
			// finds a click.
			bool newValue = GUI.Toggle(GetRect(), value, "", (GUIStyle)guiStyle);
			value = newValue;


			if (newValue!=oldValue) {
				XActionEvent evt = new XActionEvent(this, "checkbox value changed");
				evt.Value = newValue;
				// The event goes out only on a change, not on every GUI pass.
				xuimanager.Xui_impl.ActionEvent_(evt);
			}
 		}


		public override void PreGui() {
			if (!setSizeOptions) {
				// While setSizeOptions is false, every PreGui clears all four style borders.
				guiStyleObject.border.top = 0;
				guiStyleObject.border.bottom = 0;
				guiStyleObject.border.left = 0;
				guiStyleObject.border.right = 0;
			}
		}


		public override void PostGui() {
			
		}
			
	}
}
