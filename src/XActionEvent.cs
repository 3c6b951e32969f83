/*
 * Builds the event object that components hand to the manager's Xui_impl.ActionEvent_, carrying
 * the source component, its manager, an event name and an optional Value payload. The constructor
 * also splits the component Id on '#', so a numbered Id such as "row#3#7" yields the base Id "row"
 * and an Index of 7.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welrarel
{
    public class XActionEvent
    {
        private String name;
        private String id;
        private XComponent component;
        private object value;
        private XuiManager gui_Manager;

        public XActionEvent(XComponent component) :
            this(component, "actionEvent")
        { 
            
        }

        /// <summary>
        /// Stays -1 when the component Id has no numeric segment; this initializer runs before
        /// either constructor body.
        /// </summary>
        int index = -1;

        public XActionEvent(XComponent component, String name)
        {
            //default values:
            id = component.Id;
            this.component = component;
            gui_Manager = component.XuiManager;
            this.name = name;
            
            //extra ids:
            // Id segments split on '#'; only the numeric ones are kept.
            String[] idList = component.Id.Split('#');
            Stack<int> stackedIds = new Stack<int>();
            int i;
            for (i = 0; i < idList.Length; i++)
            {
                // int.Parse throws on a non-numeric segment, and the empty catch skips that
                // segment.
                try
                {
                    //always have that try statement when another number system in a string! :DD
                    int parsedId = int.Parse(idList[i]);
                    stackedIds.Push(parsedId); 
                }
                catch (System.Exception e)
                {
                   
                }
            }
            

            // Popping reverses the order, so ids[0] is the last numeric segment: for "row#3#7" the
            // pushes are 3 then 7, and ids becomes [7, 3].
            int[] ids = new int[stackedIds.Count];
            i = 0;
            
            while (stackedIds.Count > 0)
            {
                ids[i] = stackedIds.Pop();
                i++;
            }
            
            // With no numeric segment, id keeps the whole component Id. Otherwise id becomes the
            // first segment, even when that segment is itself numeric: "5#x" gives id "5" and
            // index 5.
            if (ids.Length > 0) {
                index = ids[0];
                id = idList[0];
            }
        }
        
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public XComponent Component 
        {
            get{ return this.component; }
        }
        public String Name{
            get{ return name; }
            set{ name = value; }
        }
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
        public string Id
        {
            get { return this.id; }
            set { id = value; }
        }

        public XuiManager Gui_Manager
        {
            get { return gui_Manager; }
        }
    }
}
