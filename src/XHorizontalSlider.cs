/*
 * Horizontal slider that keeps its own value between min and max, which are 0 and 100 unless XML
 * attributes set them. It raises an XSliderEvent through the manager whenever the user moves it.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Welrarel
{
    public class XHorizontalSlider : XComponent
    {
        private float value;
        private float min = 0.0f;
        private float max = 100.0f;


        public XHorizontalSlider(XuiManager gui, XContainer parent) : base(gui, parent) 
        {
            guiStyle = "horizontalScrollbar";
            Width = new PFloat(200f, false);
            Height = new PFloat(10f, false);
        }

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

        public override void OnGui()
        {
            float internalValue = GUI.HorizontalSlider(GetRect(), value, min, max);
            // Changes made through the Value setter are not reported, because the next comparison
            // is against the value just set.
            if (internalValue != value)
            {
                xuimanager.Xui_impl.ActionEvent_(new XSliderEvent(this, internalValue));
            }
            // The value is stored after the event is raised, so a handler that reads Value still
            // sees the old value; the new one is in the event.
            value = internalValue;
        }

        public float Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
