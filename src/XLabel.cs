/*
 * Text label that, with auto-size on, measures its text in PreGui and sets its own total width and
 * height to fit. Measuring happens once after each Repaint, which clears
 * repaintedWithoutFrameChange, and also while either size is still -1.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

namespace Welrarel
{
    public class XLabel : XComponent
    {
        private bool repaintedWithoutFrameChange = false;
        private bool autoSize = true;
        public XLabel(XuiManager gui, XContainer parent): base (gui, parent)
		{
            guiStyle = "label";		
		}
       
        public override void PreGui()
        {
            
            guiStyleObject.fontSize = Mathf.RoundToInt(FontSize.getTotalValue(ParentHeight));

            // Color.clear means no colour was chosen, so the style's own text colour is kept.
            if (FontColor != Color.clear)
            {
                guiStyleObject.normal.textColor = FontColor;
            }

            if (autoSize)
            {
                if (repaintedWithoutFrameChange == false || CurrentTotalWidth == -1 || CurrentTotalHeight == -1)
                {
                    GUIContent content = new GUIContent(Label);
                    float MinWidth, MaxWidth;
                    guiStyleObject.CalcMinMaxWidth(content, out MinWidth, out MaxWidth);
                    float parentWidth = Parent.GetTotalWidth();

                    // Width is capped at the parent's width. For example, text needing 300 px in a
                    // 200 px parent gets width 200, and CalcHeight then wraps the text at 200 px
                    // to find the height.
                    if (Parent.GetTotalWidth() < MaxWidth)
                        MaxWidth = parentWidth;

                    float height = guiStyleObject.CalcHeight(content, MaxWidth);
                    // Repaint clears the flag, so it must run before the flag is set at the end of
                    // this block. Otherwise the label would measure again every frame.
                    Repaint(); //recalling repaint just to make sure that the changes for frame, Labels etc. reach the children. Sorry :/
                    //elements like buttons or container gots wider or higher, if "autosize" is turned on.
                    CurrentTotalWidth = MaxWidth;
                    // Adds 4 pixels of room to the measured height.
                    CurrentTotalHeight = height + 4;
                    repaintedWithoutFrameChange = true;
                }
            }
        }

        

        public override void PostGui()
        {
            //there is nothing after. 
        }

        public override void Repaint()
        {
            base.Repaint();
            repaintedWithoutFrameChange = false;            
        }

        public override void OnGui()
        {
            GUI.Label(GetRect(), Label, guiStyleObject);
        }

        

        protected override void InitAttributesLeftover(List<XmlAttribute> attributes)
        {
            base.InitAttributesLeftover(attributes);

            foreach (XmlAttribute a in attributes)
            {
                switch (a.Name)
                {
                    case "auto-size":
                        // bool.Parse accepts "true" or "false" in any letter case and throws
                        // FormatException on anything else.
                        autoSize = bool.Parse(a.Value);
                        break;
                }
            }
        }

        public bool AutoSize
        {
            get { return autoSize; }
            set { autoSize = value; }
        }
    }
}
