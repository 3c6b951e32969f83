/*
 * Renders the inherited Label text as an editable field masked with asterisks, limited to 25
 * characters.
 */
using UnityEngine;

namespace Welrarel
{
	public class XPasswordField : XLabel
	{
		public XPasswordField(XuiManager gui, XContainer parent) : base(gui,parent) {
		}

		public override void OnGui()
		{
			// Assigning the result back to Label keeps what the user types from frame to frame.
			Label = GUI.PasswordField(GetRect(),Label, '*', 25, guiStyle);
		}
	}
}
