/*
 * Multi-line text field whose text is the label inherited from XLabel, limited to maxLength
 * characters. When editable and the user changes the text, it raises an XActionEvent with the new
 * text in Value and then keeps that text. When not editable, the typed result is dropped, so the
 * shown text stays the label.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Welrarel
{
    public class XTextArea : XLabel
    {
        int maxLength = 1024; //maximum number of char of the textarea
        private bool editable = true;

        public XTextArea(XuiManager gui, XContainer parent) : base(gui, parent) 
        {
            guiStyle = "textArea";
            AddFrameListener(new KeyListener(this));
            // An "auto-size" attribute, parsed later by the base class, can still turn auto-size
            // back on.
            AutoSize = false;
        }

        public override void OnGui()
        {
            String result = GUI.TextArea(GetRect(), label, maxLength, (GUIStyle)guiStyle);
            if (editable)
            {
                if (!result.Equals(label))
                {
                    // The event is raised before label is updated, so a handler still reads the
                    // old text from the component.
                    XActionEvent evt = new XActionEvent(this, "text area value changed");
                    evt.Value = result;
                    xuimanager.Xui_impl.ActionEvent_(evt);
                }
                label = result;
            }
        }

        protected override void InitAttributesLeftover(List<XmlAttribute> attributes)
        {
            base.InitAttributesLeftover(attributes);

            foreach (XmlAttribute attr in attributes)
            {
                switch (attr.Name)
                {
                    case "maxLength":
                        maxLength = int.Parse(attr.Value);
                        break;
                    case "editable":
                        editable = bool.Parse(attr.Value);
                        break;
                }
            }
        }

        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }


        
       
    }

    /// <summary>
    /// Frame listener that holds the text area it was registered for; its OnFrame has an empty
    /// body.
    /// </summary>
    public class KeyListener : XFrameListener
    {
        private XTextArea textArea;
        public KeyListener(XTextArea textArea)
        {
            this.textArea = textArea;
        }

        public void OnFrame()
        {
        }

        private XTextArea TextArea
        {
            get { return textArea; }
            set { textArea = value; }
        }
        
       

    }
}
