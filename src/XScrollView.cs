/*
 * Scroll view container: OnGui opens a GUI scroll view over the component's rect, and PostGui
 * closes it. Each OnGui call must therefore be followed by PostGui in the same GUI pass. The
 * scrolled content area is innerWidth by innerHeight, resolved against the view's own total width
 * and height.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
namespace Welrarel
{
    public class XScrollView : XContainer
    {  
        private PFloat innerHeight = new PFloat(200);
        private PFloat innerWidth = new PFloat(200);
       
        /// <summary>
        /// Passed back into BeginScrollView on each OnGui, so the scroll offset persists between
        /// frames.
        /// </summary>
        protected Vector2 scrollPosition = new Vector2();

        public XScrollView(XuiManager gui, XContainer parent): base (gui, parent)
        {

        }

        public override void PreGui()
        {

        }

        public override void OnGui()
        {
            Rect rect = GetRect();
            scrollPosition = GUI.BeginScrollView(rect, scrollPosition, new Rect(0, 0, innerWidth.getTotalValue(GetTotalWidth()), innerHeight.getTotalValue(GetTotalHeight())));
        }

        public override void PostGui()
        {
            GUI.EndScrollView();
        }

        protected override void InitAttributesLeftover(List<XmlAttribute> attributes)
        {
            base.InitAttributesLeftover(attributes);

            foreach (XmlAttribute attr in attributes)
            {
                switch (attr.Name)
                { 
                    case "inner-width":
                        // The attribute text goes unparsed to the PFloat string constructor.
                        innerWidth = new PFloat(attr.Value);
                        break;
                    case "inner-height":
                        innerHeight = new PFloat(attr.Value);
                        break;
                }
            }
        }

        public PFloat InnerHeight
        {
            get { return innerHeight; }
            set { innerHeight = value; }
        }

        public PFloat InnerWidth
        {
            get { return innerWidth; }
            set { innerWidth = value; }
        }
        public Vector2 ScrollPosition
        {
            get { return scrollPosition; }
            set { scrollPosition = value; }
        }
    }
}
