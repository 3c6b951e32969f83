using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welrarel
{

    using System.Xml;

    /**
     * Base Component for any GUI Component that acts as a container.
     * Container can have several subcomponents.
     */

    //This is the HEART of the XUI system!

    public class XContainer : XComponent
    {
        //list of child components that belong to the container can be empty if none are available
        protected List<XComponent> children = new List<XComponent>();

        /// <summary>
        /// The parent is passed to the base constructor; children are attached later through
        /// addChild_, which also resets the child's parent.
        /// </summary>
        public XContainer(XuiManager gui, XContainer parent): base (gui, parent)
        {
            
        }
		
		public override void OnGui ()
		{
            GUI.Label (GetRect (), Label, (GUIStyle) guiStyle);
		}

        /**
         * Parses the the whole GUI in an readable format (code like format) for debugging
         */

        public string ToXmlTree(bool ignoreRootProperties)
        {
            return ToXmlTreeRec(this, 0, ignoreRootProperties);
        }
        /**
         *Convenience Method for getting the whole Xml markup (readable code format) of a Object
         */
        public override string ToString()
        {
            return ToXmlTree(true);
        }
        /**
         * Recurses through the whole GUI tree, formats it in a code like format and returns the markup
         * of the component together with its children.
         *  
         * Makes debugging considerably easier. Not performance intensive either (tested with over 1000 elements) 
         */

        private string ToXmlTreeRec(XComponent component, int spaces)
        {
            return ToXmlTreeRec(component, spaces, false);
        }
        /// <summary>
        /// Each nesting level adds 4 spaces to the indent. With ignoreRootProperties set, the root
        /// prints only its bare tag and none of its attributes.
        /// </summary>
        private string ToXmlTreeRec(XComponent component, int spaces, bool ignoreRootProperties)
        {
            string indent = "";
            int i;
            for (i = 0; i < spaces; i++)
            {
                indent += " ";
            }
            string xmlText;
            if(ignoreRootProperties)
            {
                // This uses this container's XML name rather than the component's, which is why it
                // is meant only for the root call.
                xmlText = indent + "<" + GetXmlName() + ">";
            }
            else
            {
                // The attribute indent is the line indent doubled; at depth 4 that gives 8 spaces.
                xmlText = indent + component.ToXmlUnclosed(indent + indent);
            }

            //no need for recursion if the component is no container. ---atleast to find .childrens
            if (component is XContainer)
            {
                XContainer container = (XContainer) component;
                //recurse through each child on a container component  
                foreach (XComponent c in container.children)
                {
                    // a line break and the rest of the children, each indented by its own call
                    xmlText = xmlText  + "\n" + ToXmlTreeRec(c, spaces + 4);
                }

                    xmlText = xmlText+"\n"+indent + component.XmlClose();
            }
            else
            {
                // This drops the last character of the unclosed tag, expected to be '>', and
                // closes the element inline as "/>".
                xmlText = xmlText.Substring(0, xmlText.Length - 1) + "/>" + indent;
            }

            return xmlText;
        }


        /**
         * Recursively calls Repaint, which should call introduce New Components afterwards and other 
         * things that depend on component structure getting advanced.
         * 
         * WARNING ON RECURSION! Watch out for double painting events!
         */
        public override void Repaint()
        {
            // The base repaints this container first, then each child recurses. A component
            // reachable twice in the tree would be repainted twice.
            base.Repaint();
            foreach (XComponent c in getChildren())
            {
                c.Repaint();
            }
        }
        public override void PreGui()
        {
            
        }

        public override void PostGui()
        {
            
        }

        public void addChild_(XComponent c)
        {
            //no double parents.
            children.Remove(c);
            children.Add(c);
            
            c.setParent(this);
        }
		/// <summary>
		/// This returns the live list, so callers that change it alter the tree directly.
		/// </summary>
		public List<XComponent> getChildren()
		{
			return children;
		}

        //virtual method for the heritance tree.
        public virtual void postChildren()
        {
        }

	}
}
