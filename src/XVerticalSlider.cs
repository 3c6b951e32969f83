/*
 * Vertical slider, 10 by 200 pixels by default, that keeps a value between min and max, which are
 * 0 and 100 unless XML attributes set them. It raises an XSliderEvent through the manager when the
 * user drags it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Welrarel
{
    public class XVerticalSlider : XComponent
    {
        private float value;
        private float min = 0.0f;
        private float max = 100.0f;


        public XVerticalSlider(XuiManager gui, XContainer parent): base (gui, parent)
        {
            guiStyle = "verticalScrollbar";
            Width = new PFloat(10f, false);
            Height = new PFloat(200f, false);
        }

        /// <summary>
        /// Each attribute is parsed with float.Parse, which throws FormatException on text that is
        /// not a number.
        /// </summary>
        protected override void InitAttributesLeftover(List<XmlAttribute> attributes)
        {
            foreach (XmlAttribute attr in attributes)
            {
                switch (attr.Name)
                {
                    case "min":
                        min = float.Parse(attr.Value);
                        break;
                    case "max":
                        max = float.Parse(attr.Value);
                        break;
                    case "value":
                        value = float.Parse(attr.Value);
                        break;
                }
            }
        }


        public override void PreGui()
        {

        }

        public override void PostGui()
        {

        }
		
		public override void OnGui ()
		{
            float internalValue = GUI.VerticalSlider(GetRect(), value, min, max);
            // Only a change made by the user this frame raises an event. A value set through Value
            // is compared against itself on the next frame and raises none.
            if (internalValue != value) {
                XActionEvent evt = new XSliderEvent(this, internalValue);
                evt.Value = internalValue;
                xuimanager.Xui_impl.ActionEvent_(evt);
            }
            value = internalValue;
		}

        public float Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
