/*
 * Scroll view that draws a tree of XNode objects as rows. On a repaint, OnGui flattens the
 * expanded part of the tree into currentVisible, sizes the inner height to fit, and builds one
 * container per row with an indent, an arrow and content made from the view's inner XML for that
 * node's value. ExpandListener turns a mouse press into a row index, toggles or selects that node,
 * and SetSelected expands ancestors, flags a repaint and notifies listeners. The tree comes from
 * Root or from the "root" attribute, read by reflection.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

namespace Welrarel
{
	public class XTreeView:XScrollView
	{
		/// <summary>
		/// The float constructor means percent, so the default row height is 20% and the default
		/// indent step 12%. These resolve against the view's total height and width.
		/// </summary>
		private PFloat nodeHeight=new PFloat(20f);
		private PFloat stepSize=new PFloat(12);
		
		
		public XTreeView (XuiManager manager, XContainer parent):base(manager,parent)
		{
			FontColor=defaultTextColor;
			// Until Root or the "root" attribute supplies a tree, OnGui returns right after the
			// base pass.
			root=null;
			AddMouseListener(new ExpandListener (this));
		}
		
		
		public static Color defaultTextColor=Color.white;
		
		
		public void AddNodeSelectListener(NodeSelectListener listener){
			selectListeners.Add(listener);
		}
		
		public bool RemoveNodeSelectListener(NodeSelectListener listener){
			return selectListeners.Remove(listener);
		}
		
		
		
		
		
		
		
		public class ExpandListener:XMouseListener{
			
			
			private XTreeView treeView;
			
			
			public ExpandListener(XTreeView treeView){
				this.treeView=treeView;
			}
			
			public void OnMouseOver (XMouseEvent evt)
			{
			}
			
			public void OnMouseDown (XMouseEvent evt)
			{
				
				// Index is -1 when the press is not over a row (see GetMouseEvent).
				if(evt.Index>=0 ){
					
					// Presses to the right of the node area neither select nor toggle.
					if(evt.MousePosOriginal.x<treeView.GetX()+treeView.InnerWidth.getTotalValue(treeView.GetTotalWidth())){
					
						
						// The arrow zone is the first nodeHeight/1.5 from the view's left edge,
						// e.g. 13.3 for 20-pixel rows. It is measured from the view, not from the
						// row's indent.
						XNode node=treeView.GetVisibleNode(evt.Index);
						// if second node is selected or mouse is on the arrow
						if(node==treeView.Selected || evt.MousePosOriginal.x<treeView.GetX()+(treeView.nodeHeight.getTotalValue(treeView.GetTotalHeight())/1.5f)){
							// not if right mouse button
							if(evt.MouseButton!=1){
								
								
								node.ChildsVisible=!node.ChildsVisible;
								
							}
						}
						
						
						// Selection follows the toggle, so the rebuild flagged by SetSelected
						// already shows the new expanded state.
						treeView.SetSelected(node);
					}
					
					
					
				}
			}
			
			public void OnMouseUp (XMouseEvent evt)
			{
				
			}
			
			public void OnMouse (XMouseEvent evt)
			{
				
			}
			
			public void OnMouseEntered (XMouseEvent evt)
			{
				
			}
			
			
			public void OnMouseExited (XMouseEvent evt)
			{
				
			}
			
			
			public void OnMouseOutside (XMouseEvent evt)
			{
				
			}
		}
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		/// <summary>
		/// Row count from the last rebuild; GetIndexAtPoint rejects any index at or beyond it.
		/// </summary>
		private int visibleNodes=0;
		
		public XNode Root{
			get{
				return root;
			}
			set{
				root=value;
			}
		}
		
		
		
		public override void OnGui ()
		{
			
			
			
			base.OnGui ();
			
			if(root==null){
				return;
			}
			
			// Rows are rebuilt only when flagged; other passes keep the containers made last time.
			if(repaint){
				
				// Drops the previous row containers before the new ones are added.
				children.Clear ();
				
				currentVisible.Clear ();
				
				visibleNodes=getVisibleCount(root);
				
				// Content height is the row height times the row count, in the row height's own
				// unit: 5 rows of 20px give 100px, and 5 rows of 20% give 100%.
				if(nodeHeight.isPercent()){
					InnerHeight.setToPercentFloat(nodeHeight.getValue()*visibleNodes);
				}else{
					InnerHeight.setToPixelFloat(nodeHeight.getValue()*visibleNodes);
				}
				
				
				
				
				onGuiRec(root,0);
				repaint=false;
				
				
				float currentY=0;
				
				
				for(int i=0;i<currentVisible.Count;i++){
					
				
					
					XNode node = currentVisible[i];
					
					
					
					
					
					
					
					// Top-level rows are layer 1 and get no indent; a layer 3 row with a 12px step
					// starts at 24px.
					float startX=((node.currentLayer-1))*stepSize.getTotalValue(GetTotalWidth());
					
					XContainer nodeContainer=new XContainer(xuimanager,this);
					nodeContainer.Background=BackgroundNotSelected;
					
					if(Selected==node){
						nodeContainer.Background=BackgroundSelected;
					}
				
					
					
					
					
					// Only nodes with children get an arrow: it points down when expanded and
					// right when collapsed. It is 60% of the row height and sits at the row's left
					// middle.
					if(node.Children.Count>0){
						XImage image=new XImage(xuimanager,nodeContainer);
						image.Image=ArrowDown;
						image.Height=new PFloat(60,true);
						image.Binding="west-center";
						
						
						
						image.Image=ArrowDown;
						if(node.ChildsVisible){
							image.Image=ArrowDown;
						}else{
							image.Image=ArrowRight;
						}
					}
					
					
					
					// Width shrinks by the indent, so every row ends at the same right edge.
					nodeContainer.Width.setToPixelFloat(InnerWidth.getTotalValue(GetTotalWidth())-startX);
					
					
					
					
					nodeContainer.Height.setToPixelFloat(nodeHeight.getTotalValue(GetTotalHeight()));
					
					
					
					nodeContainer.TransformY.setToPixelFloat(currentY-GetY());
					nodeContainer.TransformX.setToPixelFloat(startX-GetX());
					
					
					addChild_(nodeContainer);
					
					
					
					
					
					// Wrapping the template in one container element gives the parser a single
					// root, even when the inner XML has several sibling elements.
					string addInner="<container>\n"+InnerXml+"\n</container>";
					
					
					
					// Rows whose value is null show only the background and arrow.
					if(node.Value!=null){
						
						
						
						XmlDocument doc=new XmlDocument();
						// With no resolver, external DTDs and entities are not fetched.
						doc.XmlResolver=null;
						
						bool addNode=false;
						
						// A parse failure is logged with the view's Id and this row gets no
						// content; the remaining rows are still built.
						try{
							doc.LoadXml(addInner);
							addNode=true;
						}catch(Exception e){
							
							Debug.Log(e);
							Debug.Log("No inner xml in "+Id);
							
							
						}
						
						if(addNode){
							
							XmlNode xmlRoot=doc.DocumentElement;
						
								
							
							
							
							// The view's Type and the node's Value are passed down to every
							// component built from the template.
							XComponent innerContainer=xuimanager.initRect(xmlRoot,nodeContainer,type,node.Value);
							
							
							XDynamicContainer.recCollectionChangeId_(xuimanager,innerContainer,i);
							
							
							if(innerContainer!=null){
								nodeContainer.addChild_(innerContainer);
							}
							
						}
					}
					
					
					
					
					
					
					
					
					
					
					// Rows stack at a fixed height in currentVisible order, so row i starts at i
					// times the row height.
					currentY=currentY+nodeHeight.getTotalValue(GetTotalHeight());
					
					
				}
				 
			
				
				
				
				
				
			}
		}
		
		
		
		
		/// <summary>
		/// Only indices below the row count of the last rebuild are valid; any other index throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public XNode GetVisibleNode(int index){
			return currentVisible[index];
		}
		
		
		
		
		
		/// <summary>
		/// The flag makes the next OnGui rebuild every row.
		/// </summary>
		public override void Repaint ()
		{
			base.Repaint ();
			repaint=true;
		}
		
		
		public void ReloadTree(){
			Repaint();
		}
		
		
		
		
		
		
		
		
		
		
		
		/// <summary>
		/// Preorder walk that records each node's depth and appends the node to currentVisible. It
		/// skips the root at layer 0 and descends only into expanded nodes. Example: an expanded
		/// root with A (expanded, with child A1) and B yields A, A1, B at layers 1, 2, 1.
		/// </summary>
		private void onGuiRec(XNode node,int layer){
			
			node.currentLayer=layer;
			
			if(layer!=0){
				currentVisible.Add(node);
			}
			
			if(node.ChildsVisible){
				foreach(XNode child in node.Children){
					onGuiRec(child,layer+1);
				}
			}
				
			
			
			
			
		}
		
		
		/// <summary>
		/// Calls the public parameterless method of the given name on every node, parent before
		/// children. If no such method exists, GetMethod gives null and the Invoke call throws.
		/// </summary>
		private void iterateTree(XNode node,string method){
			MethodInfo nodeMethod=node.GetType().GetMethod(method);
			nodeMethod.Invoke(node,null);
			
			foreach(XNode child in node.Children){
				iterateTree(child,method);
			}
		}
		
		
		/// <summary>
		/// Index stays -1 when the pointer is not over this view, which ExpandListener treats as no
		/// row.
		/// </summary>
		public override XMouseEvent GetMouseEvent (Vector3 mousePos, bool isHere)
		{
			XMouseEvent evt=new XMouseEvent(this);
			
			int nodeIndex=-1;
			if(isHere){
				nodeIndex=GetIndexAtPoint(mousePos);
			}
			
			evt.Index=nodeIndex;
			return evt;
		}
		
		
		
		
		public Type Type {
			get {
				return type;
			}
			set {
				type = value;
			}
		}
		
		public XNode Selected {
			get {
				return selected;
			}
			set {
				selected = value;
			}
		}
		
		
		public Texture2D ArrowRight {
			get {
				// Each texture loads from Resources on first access, unless a setter supplied one
				// first.
				if(arrowRight==null){
					arrowRight=(Texture2D)Resources.Load("xui/treeview/arrowRight");
				}
				return arrowRight;
			}
			set {
				arrowRight = value;
			}
		}
		
		public Texture2D ArrowDown {
			get {
				
				if(arrowDown==null){
					arrowDown=(Texture2D)Resources.Load("xui/treeview/arrowDown");
				}
				
				return arrowDown;
			}
			set {
				arrowDown = value;
			}
		}
		
		public Texture2D BackgroundNotSelected {
			
			
			get {
				if(backgroundNotSelected==null){
					backgroundNotSelected=(Texture2D)Resources.Load("xui/treeview/nodeNotSelectedBg");
				}
				
				return backgroundNotSelected;
			}
			set {
				backgroundNotSelected = value;
			}
		}
		
		public Texture2D BackgroundSelected {
			get {
				
				if(backgroundSelected==null){
					backgroundSelected=(Texture2D)Resources.Load("xui/treeview/nodeSelectedBg");
				}
				
				return backgroundSelected;
			}
			set {
				backgroundSelected = value;
			}
		}
		
		
		
		
		
		
		
		
		private Texture2D backgroundNotSelected;
		private Texture2D backgroundSelected;
		private Texture2D arrowRight;
		private Texture2D arrowDown;
		private Texture2D cellBackground;
		
		
		private Type type;
		
		private List<NodeSelectListener> selectListeners=new List<NodeSelectListener>();
		
		
		/// <summary>
		/// Name of the property or method on the implementation object that returns the tree; see
		/// GetXUIRootNode.
		/// </summary>
		private string rootMethod;
		
		private XNode selected;
		
		private XNode root=new XNode(null);
		
		/// <summary>
		/// Starts true so that the first OnGui with a tree builds the rows.
		/// </summary>
		private bool repaint = true;
		
		
		
		/// <summary>
		/// Flattened visible rows; the list index is the row number used by mouse lookup and
		/// selection.
		/// </summary>
		private List<XNode> currentVisible= new List<XNode>();
		
		
		
		
		
		/// <summary>
		/// Expands every ancestor, including the hidden root, so the node appears after the next
		/// rebuild.
		/// </summary>
		public void expandAllParents(XNode xnode){
			if(xnode==null){
				return;
			}
			
			if(xnode.Parent!=null){
				xnode.Parent.ChildsVisible=true;
				expandAllParents(xnode.Parent);
			}
			
			
			
			
			
			
		}
		
		
		public void SetSelected(int i){
			SetSelected(currentVisible[i]);
		}
		
		/// <summary>
		/// A null node clears the selection without notifying listeners. Listeners run after the
		/// repaint is flagged, so the rows are rebuilt on the next OnGui.
		/// </summary>
		public void SetSelected(XNode node){
			Selected= node;
			expandAllParents(Selected);
			Repaint();
			
			if(Selected!=null){
				foreach(NodeSelectListener l in selectListeners){
					l.NodeSelected(Selected);
				}
			}
			
			
		}
		
		
		public XNode GetXUIRootNode(){
			
			
			
			
			
			
			object node;
			try{
				// The name is tried first as a property. A missing property gives null, and the
				// GetValue call then throws, which moves on to a parameterless method of the same
				// name; a wrong return type fails the cast and falls through the same way.
				PropertyInfo prop=xuimanager.Xui_impl.GetType().GetProperty(rootMethod);
				
				node=prop.GetValue(xuimanager.Xui_impl,null);
				
				return (XNode)node;
				
			}catch(Exception e){
				
				
				
				try{
					MethodInfo method=xuimanager.Xui_impl.GetType().GetMethod(rootMethod);
					
					node=method.Invoke(xuimanager.Xui_impl,null);
					
					return (XNode)node;
					
				}catch(Exception){
					// When both lookups fail, the exception from the property attempt is reported
					// together with the view's Id.
					throw new Exception (e+"  in "+Id);
					
				}
				
				
				
			}
			
		}
		
		
		
		/// <summary>
		/// Counts exactly the nodes onGuiRec lists: every node reached through expanded parents,
		/// except the root. A null node gives 0.
		/// </summary>
		private int getVisibleCount(XNode node){
			
			int count=0;
			
			if(node!=null){
				
				if(node!=root){
					
					count++;
				}
				
				if(node.ChildsVisible){
					
					foreach(XNode n in node.Children){
						count=count+getVisibleCount(n);
					}
				}
				
			}
			
			return count;
			
		}
		
		
		public int GetIndexAtMousePoint(){
			
			return GetIndexAtPoint(Event.current.mousePosition);
			
		}
		
		
		/// <summary>
		/// Usable only while Event.current exists, i.e. inside a GUI event. Returns null when the
		/// pointer is over no row.
		/// </summary>
		public object GetValueAtMousePoint(){
			
			int i= GetIndexAtPoint(Event.current.mousePosition);
			if(i==-1){
				return null;
			}
			
			return currentVisible[i].Value;
		
		}
		
		
		
		public int GetIndexAtPoint(Vector2 pos){
			
			int index=-1;
			// absolut to origin
			Vector2 originPos = getRotatedPositionOf(pos);
			
			
			
			
			// Distance from the view's top plus the scroll offset, so the value is in content
			// coordinates.
			float yDif=originPos.y-GetY()+scrollPosition.y;
			
			
			
			
			
			
			// Example: with 20-pixel rows, an offset of 45 and no scroll give row 2. The int cast
			// truncates toward zero, so offsets just above -20 also give row 0.
			int nodeIndex = (int)(yDif/nodeHeight.getTotalValue(GetTotalHeight()));
			
			
			// out of range look next cells
			if( nodeIndex>=0 && nodeIndex<visibleNodes ){
				index=nodeIndex; 
			}
			
			return index;
			
		}
		
		
		
		public override void PostGui ()
		{
			
			
			base.PostGui ();
			
			
			
		}
		
		
		
		protected override void InitAttributesLeftover (System.Collections.Generic.List<XmlAttribute> attributes)
		{
			
			base.InitAttributesLeftover (attributes);
			
			
			
			// Defaults of 90% width and 100% height apply unless the attributes below override
			// them.
			InnerWidth=new PFloat(90);
			InnerHeight=new PFloat(100);
			
			
			
			foreach (XmlAttribute att in attributes) {
				switch (att.Name) {
				case "node-height":					
					nodeHeight=new PFloat(att.Value);
					break;
				case "step-size":
					stepSize=new PFloat(att.Value);				
					break;
				case "node-width":					
					InnerWidth=new PFloat(att.Value);
					break;
					
					
				case "type":					
					type=xuimanager.GetType(att.Value);
					break;
				// The tree is fetched at once, so the implementation object must already expose it
				// when this element is parsed.
				case "root":
					rootMethod=att.Value;
					root=GetXUIRootNode();
					
					break;
					
				case "cell-background":
					
					if(att.Value.StartsWith("http://")){
						string s=att.Value;
						
						// Trailing slashes are removed from the URL before the request.
						while(s.EndsWith("/")){
							s=s.Substring(0,s.Length-1);
						}
						
						// A 4x4 placeholder is filled in place when the download coroutine
						// finishes.
						cellBackground=new Texture2D(4,4,TextureFormat.DXT1,false);
						WWW www = new WWW(s);
						
						
						xuimanager.Xui_impl.StartCoroutine(loadCellBGFromWeb(www));
						
						
						
						
						
						
					}
					else
					{
						
						cellBackground=(Texture2D)Resources.Load(att.Value);
						
						if(cellBackground==null){
							Debug.LogWarning("Could not find '"+att.Value+"' in Assets/Resources/"+"    (do not use file endings)");
							
						}			
					}
					
					
					
					
					
					
					break;
					
				}
				
			}
			
			
			// Uses the row count of the last rebuild, which is 0 before the first OnGui; OnGui
			// sets the height again when it rebuilds.
			if(nodeHeight.isPercent()){
				InnerHeight.setToPercentFloat(nodeHeight.getValue()*visibleNodes);
			}else{
				InnerHeight.setToPixelFloat(nodeHeight.getValue()*visibleNodes);
			}
			
			
			
			
			
			
			// A "type" attribute is required; without it the element fails to initialize.
			if(type!=null){
				Repaint();
			}else{
				throw new Exception("type  not decleared in treeView");
			}
		}
		
		
		private System.Collections.IEnumerator loadCellBGFromWeb(WWW www){
			
			
			// Resumes once the download has finished.
			yield return www;
			
			// check for errors
			if (www.error == null) {
				
				
				www.LoadImageIntoTexture(cellBackground);
				
				
				
			} else {
				Debug.LogWarning("Could not load url image  " + www.error + ":\n"+www.url);
			}
			
		}
		
		
		
	}
}
