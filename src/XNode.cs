/*
 * Tree node holding an arbitrary value, a parent link, a child list and an expanded flag
 * (ChildsVisible). The tree view reads that flag to decide which children to show as rows.
 */
using System.Collections.Generic;

namespace Welrarel
{
	public class XNode
	{
		public int currentIndex;
		/// <summary>
		/// Depth written by the tree view on every rebuild; the hidden root is 0.
		/// </summary>
		public int currentLayer;
		private object value;
		
		private XNode parent;
		
		private List<XNode> children=new List<XNode>();
		
		private bool childsVisible;
		
		public XNode(object value,XNode parent){
			this.value=value;
			this.parent=parent;
		}
		
		public XNode(string value){
			this.value=value;
		}
		
		public XNode(object value){
			this.value=value;
		}
		
		
		/// <summary>
		/// The added node is collapsed and re-parented, but it is not removed from any earlier
		/// parent's child list.
		/// </summary>
		public void AddChild(XNode node){
			children.Add(node);
			node.parent=this;
			node.childsVisible=false;
		}
		
		public XNode AddChild(object value){
			XNode node=new XNode(value);
			AddChild(node);
			
			return node;
		}
		
		
		public object Value {
			get {
				return value;
			}
			set {
				this.value = value;
			}
		}
		
		
		public XNode Parent {
			get {
				return parent;
			}
			set {
				parent = value;
			}
		}
		
		
		public List<XNode> Children {
			get {
				return children;
			}
			set {
				children = value;
			}
		}
		
		
		public bool ChildsVisible {
			get {
				return childsVisible;
			}
			set {
				childsVisible = value;
			}
		}
	}
}
