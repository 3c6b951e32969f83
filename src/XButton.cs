/*
 * Push button drawn with GUI.Button that raises an XActionEvent through the manager's Xui_impl
 * when clicked. It skips clicks while something is being dragged or within five frames of a drop.
 * The mouse buttons that count come from mouseButtons, which the "mouseButtons" XML attribute can
 * replace.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
namespace Welrarel
{
    
    /**
     * A Button Component is simple.
     */

    public class XButton : XLabel
	{
		
        
        /// <summary>
        /// By default mouse buttons 0 to 3 are accepted.
        /// </summary>
        int[] mouseButtons = {0,1,2,3};
		
        public XButton(XuiManager xuiManager, XContainer parent): base ( xuiManager, parent )
		{
            Width = new PFloat(100f, false);
            Height = new PFloat(30f, false);
            Label = "BUTTON";
            guiStyle = "button";
            
		}
		
		public override void PreGui ()
		{			
			base.PreGui ();            
            // XLabel scales the font by the parent height, but here it is scaled by the button's
            // own total height.
            guiStyleObject.fontSize = Mathf.RoundToInt(FontSize.getTotalValue(GetTotalHeight()));
		}
        
		public override void OnGui ()
		{
			//inits the Button

            if (GUI.Button(GetRect(), Label, guiStyleObject))
			{
                if (xuimanager.Dragging) //ignore click events while dragging.
                    return;
                //some frames delay makes some dragNdrop component happy...
                if (Time.frameCount - xuimanager.LastDrop < 5)
                    return;
                // Each listed button that matches raises its own event, so one click can raise
                // several events when more than one entry matches.
                foreach (int mouseButton in mouseButtons)
                {
                    if (Input.GetMouseButtonUp(mouseButton) || Event.current.button == mouseButton)
                    {
                        ActionEvent(new XActionEvent(this, "button " + Id + " action"));
                    }
                }
			}			
		}

        protected override void InitAttributesLeftover(List<XmlAttribute> attributes)
        {
            base.InitAttributesLeftover(attributes);      
            
            // This is set after the base parse, so an "auto-size" attribute on a button is
            // overridden.
            AutoSize = false;

            foreach (XmlAttribute attr in attributes)
            {
                switch (attr.Name)
                {
                    case "mouseButtons":
                        String mouseButtonString = attr.Value.Trim();
                        // If the first character is not a digit, the value is taken to be wrapped
                        // in one character on each side: "[0,2]" becomes "0,2", and mouseButtons
                        // becomes [0, 2].
                        try
                        {
                        int.Parse(mouseButtonString.Substring(0, 1));
                        }
                        catch(System.Exception e)
                        {
                            mouseButtonString = mouseButtonString.Substring(1, mouseButtonString.Length - 2);
                        }
                        string[] buttons = mouseButtonString.Split(',');
                        mouseButtons = new int[buttons.Length];
                        for(int i=0; i<buttons.Length; i++)
                        {                            
                            mouseButtons[i] = int.Parse(buttons[i]);
                        }
                        break;
                }
            }
        }

        public virtual void ActionEvent(XActionEvent evt)
        {
            this.XuiManager.Xui_impl.ActionEvent_(evt);
        }

    }
}
