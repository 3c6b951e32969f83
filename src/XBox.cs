/*
 * Draws a container as an empty box in the "box" GUI style, with no label.
 */
using UnityEngine;

namespace Welrarel
{
    public class XBox : XContainer
    {
        public XBox(XuiManager gui, XContainer parent)
            : base(gui, parent)
        {
            guiStyle = "box";
        }

        public override void OnGui()
        {
            GUI.Box(GetRect(), "", (GUIStyle)guiStyle);
        }
    }
}
