using System;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;

namespace Welrarel
{


	public class XuiManager
	{


		private bool inScrollView = false;
		
		private bool isLoaded = false;
		
		public bool mouseEventFired = false;
		
		/// <summary>
		/// Lookup table for findById; Reload clears it before rebuilding.
		/// </summary>
		private Dictionary<string, XComponent> components = new Dictionary<string, XComponent> ();
		
		private int index = -1;
		
		private float uiSize = 1;
		
		private XmlNode xmlNode;
		
		
		public bool isCustomEditor = false;
		
		private Xui_implementation xui_impl;
		
		protected XUnityGui rootComponent;
		
		private bool dragging = false;
		
		private XComponent topMouseComponent;
		
		private int lastScreenWidth = 0;
		
		private int lastScreenHeight = 0;
		
		public bool repaint_ = false;

		private int lastDrop = -1;
		/// <summary>
		/// Ending a drag records the current frame number in lastDrop.
		/// </summary>
		public void setDragging_(bool dragging_){

			dragging = dragging_;
			if(!dragging){
				lastDrop = Time.frameCount;
			}
		}
		
		private System.Collections.IEnumerator initFromWeb(WWW www){
			
			
			
			// Resumes after the download; the text is then parsed as an XML string, not as a path.
			yield return www;
			
			// check for errors
			if (www.error == null) {
				string xml = www.text;
				
				Init (xml, false);
				Debug.Log("xml loaded");
				
			} else {
				Debug.LogWarning("Could not load url " + www.error + ":\n"+www.url);
			}
			
		}



		/// <summary>
		/// An unknown id gives null rather than an exception.
		/// </summary>
		public XComponent findById(string id){
			
			if(components.ContainsKey(id)){
				return components[id];
			}else{
				return null;
			}
			
		}




		public void OnFrame(){
		if(rootComponent!=null)
			onFrameRec(rootComponent);
		}

		/// <summary>
		/// Preorder walk: a component's onFrame_ runs before its children's, and an inactive
		/// component hides its whole subtree.
		/// </summary>
		private void onFrameRec(XComponent component){
			if (!component.Active) {
				return;
			}
			component.onFrame_();
			if (component is XContainer) {
					XContainer cont = (XContainer)component;
					foreach (XComponent comp in cont.getChildren()) {
							onFrameRec (comp);
					}
			}
                        
		}
		
		
		public 
		XuiManager (Xui_implementation xui_impl, string xmlPath)
				: this(xui_impl, xmlPath, true)
		{
			
			
		}

		public 
		XuiManager (Xui_implementation xui_impl, string xml, bool document)
		{
			this.xui_impl = xui_impl;
			Init(xml,document);
		}
		
		
		/// <summary>
		/// Loads nothing; Init must be called later.
		/// </summary>
		public 
		XuiManager (Xui_implementation xui_impl)
		{
			this.xui_impl = xui_impl;
		}


		/// <summary>
		/// The id table is cleared before the tree is rebuilt, so it holds the rebuilt components.
		/// </summary>
		public void Reload(){
			// Before a URL download finishes there is no stored root, so Reload does nothing.
			if(xmlNode!=null){
				components.Clear();
				XComponent root=initRect(xmlNode,null,null,null);
				Init (root);			
			}
		}
		
		
		public void Init(string xml,bool document){
			XmlNode rootElem=GetXmlRoot(xml,document);
			// Stored even when null, which is the case while a URL is still downloading.
			this.xmlNode=rootElem;
			if(rootElem!=null){
				XComponent root=initRect(rootElem,null,null,null);
				Init (root);			

			}
		}
		
		public virtual void Init (XComponent root)
		{

				// Any other root type is rejected with a warning, and rootComponent keeps its
				// previous value. InitXui runs only after rootComponent is set.
				if(root is XUnityGui){
					rootComponent=(XUnityGui)root;
					
					if(xui_impl!=null){
						
						xui_impl.InitXui(this);
					}
				}else{
					Debug.LogWarning("root element must be unityGui");
				}
				
	
		}
		
		public virtual XmlNode GetXmlRoot (string xml,bool document)
		{
			XmlDocument doc=new XmlDocument();
			doc.XmlResolver=null;
			
			
			
			if(document)
			{
			
				// For a URL this returns null at once; initFromWeb calls Init again when the text
				// arrives.
				if(xml.StartsWith("http://")){
					WWW www = new WWW(xml);
					
					
					xui_impl.StartCoroutine(initFromWeb(www));
					
					 
					return null;
				}else{
					doc.Load(xml);
				}
				
				
			}else{
				// Parse errors propagate to the caller as XmlException.
				doc.LoadXml(xml);
			}
			
			// The document's element is the root, after any XML declaration or comment.
			XmlNode root=doc.DocumentElement;
			
			return root;
		}
		
		
		
		
		
		
		
		
		public XComponent initRect (XmlNode node, XContainer parent, Type dynamicInnerType, object src)
		{
			
			if (node.Name.Equals("#comment")) { // comment node
				return null;
			}
			
			XComponent component = componentToInstance (node, parent);
			
			
			
			if (component == null) {
				throw new Exception ("unkown component name: " + node.Name);
			}
			
			// The order matters: the component gets its inner XML, its parent and its attributes
			// before any child element is built.
			component.InnerXml=node.InnerXml;
			
			component.setParent (parent);
			
			component.initAttributes_ (node.Attributes, dynamicInnerType, src);
			
			
			
			
			
			// Dynamic containers and includes do not have their child elements built here; they
			// get only InnerXml. Text nodes are skipped, and comment nodes return null.
			if ((component is XContainer) && !(component is XDynamicContainer)&& !(component is XInclude)) {
				XContainer container = (XContainer)component;
			
				
				foreach (XmlNode child in node.ChildNodes) {
						if(!child.Name.Equals("#text"))
						initRect (child, container, dynamicInnerType, src);
				}
				return container;
			} else {
				return component;
			}
		}
		
		
		
		
		public System.Type GetType(string typeName)
		{
			Type type=null;
			
			// Example: "treeView" becomes "TreeView", which matches a class named XTreeView or
			// TreeView.
			string n = firstCharUp (typeName);
			
			
			
			// Built-in names are matched exactly as written; any other name goes to the assembly
			// search.
			switch (typeName){
			case "button": return typeof(XButton);
				case "label": return typeof(XLabel);
				case "container": return typeof(XContainer);
				case "component": return typeof(XComponent);
				case "dynamicContainer": return typeof(XDynamicContainer);
				case "passwordField": return typeof(XPasswordField);
				case "box": return typeof(XBox);
				case "textArea": return typeof(XTextArea);
				case "unityGui": return typeof(XUnityGui);
				case "include": return typeof(XInclude);
				case "image": return typeof(XImage);
				case "slider": case "horizontalSlider": return typeof(XHorizontalSlider);
				case "verticalSlider": return typeof(XVerticalSlider);
				default:
				
				Type[] types=xui_impl.GetType().Assembly.GetTypes();
				for (int i=0;i<types.Length;i++){
					Type t=types[i];
					// if there is a subclass with the x+name then use this
					if(t.Name.Equals("X"+n)){
						type=t;
						// if not try to find the normal  name
					}else{
						if(t.Name.Equals(n) && type==null){
							type=t;
						}						
					}
				}
				
				
				
				
				// The manager's own assembly is searched second, so an "X" match there overrides
				// one from the implementation's assembly. Returns null when nothing matches.
				Type[] types2=this.GetType().Assembly.GetTypes();
				for (int i=0;i<types2.Length;i++){
					Type t=types2[i];
					// if there is a subclass with the x+name then use this
					if(t.Name.Equals("X"+n)){
						type=t;
						// if not try to find the normal  name
					}else{
						if(t.Name.Equals(n) && type==null){
							type=t;
						}						
					}
				}
				
				
				
				
				
				return type;

			}
			
		}
		
		private XComponent componentToInstance (XmlNode node, XContainer parent)
		{
			XComponent comp = null;
			
			
			try {
				// The root unityGui element is built without a parent argument.
				if(node.Name.Equals("unityGui")){
					comp=(XComponent)Activator.CreateInstance(GetType(node.Name),this);
				}else{
					comp=(XComponent)Activator.CreateInstance(GetType(node.Name),this,parent);
				}
			
				
			}catch (Exception){
				// A null type, a missing constructor or a failing constructor all surface as this
				// XmlException.
				throw new XmlException(node.Name + " is not a gui component");
			}
			return comp;
		}
		
		
		
		
		
		
		
		
		
		
		
		private static string firstCharUp (string str)
		{
			return ("" + str.ToCharArray () [0]).ToUpper () + str.Substring(1);

		}
		
		

		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		public void OnGui(){
			if(rootComponent==null){
				return;
			}
			// Repaint sets the stored size to -1, so the next pass sees a change and repaints
			// every active component once.
			if(Screen.width!=lastScreenWidth || Screen.height!=lastScreenHeight){
				lastScreenWidth=Screen.width;
				lastScreenHeight=Screen.height;

				repaint_=true;

			}else{
				repaint_=false;
			}
			
			onGuiRec(rootComponent,repaint_);
			
			
			
			
			
			
			
			
		}
		
		public void Repaint(){
			lastScreenWidth=-1;
			lastScreenHeight=-1;
		}
		
		
		public void onGuiRec(XComponent component,bool repaint){
			
			
			
			// An inactive component skips drawing for itself and its whole subtree.
			if(!component.Active){
				return;
			}
			
			if(repaint){
				component.Repaint();
			}
			
			bool colorChanged = false;
			
			
			Color col=new Color();
			Color guiCol = GUI.color;
				
			// Rotates the GUI matrix around the component's centre. The rotation is undone with
			// the negative angle at the end, after the children have drawn.
			GUIUtility.RotateAroundPivot(component.RotationAngle, component.GetRect().center);
			

			// Alpha compounds through nesting, so a 0.5 child inside a 0.5 parent draws at 0.25.
			// The RGB tint is reset to white.
			GUI.color = new Color(1, 1, 1, component.Transparency * guiCol.a);
			
			
			
			
			if (component.GuiStyleObject != null) {
				
				
				colorChanged = true;
				// The original text color is kept in col and restored after postGui_, so the alpha
				// change lasts only while this component and its children draw.
				col = component.GuiStyleObject.normal.textColor;
				Color alphaUpdatedColor = new Color (col.r, col.g, col.b, col.a * component.Transparency);
				component.GuiStyleObject.normal.textColor = alphaUpdatedColor;
				
				
				
			}
			
			
				component.preGui_ ();
				
			
			
			
			
			
			component.onGui_ ();
			
			
			
			if (component is XContainer) {
				
				// Children of an XDynamicInner are not drawn while it is being dragged.
				if ((!(component is XDynamicInner)) ||( !((XDynamicInner)component).Dragging)) {
						XContainer cont = (XContainer)component;
	
						
						
						
						foreach (XComponent comp in cont.getChildren()) {
							
								onGuiRec (comp,repaint);
						
						}
				}
				
			}
			
			// postGui_ runs after all children have drawn.
			component.postGui_ ();
			GUI.color = guiCol;
			if (colorChanged) {
					component.GuiStyleObject.normal.textColor = col;
			}
			
			GUIUtility.RotateAroundPivot(-component.RotationAngle, component.GetRect().center);
		}
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		
		public float UiSize {
			get {
				return uiSize;
			}
			set {
				uiSize = value;
			}
		}

		public Dictionary<string, XComponent> Components {
			get {
				return components;
			}
		}

		public bool InScrollView {
			get {
				return inScrollView;
			}
			set {
				inScrollView = value;
			}
		}

		public float LastDrop {
			get {
				return lastDrop;
			}
		}

		public bool Dragging {
			get {
				return dragging;
			}
		}

		public bool IsLoaded {
			get {
				return isLoaded;
			}
			set {
				isLoaded = value;
			}
		}

		public Xui_implementation Xui_impl {
			get {
				return xui_impl;
			}
		}

		public XUnityGui RootComponent {
			get {
				return rootComponent;
			}
		}

		public int Index {
			get {
				return index;
			}
			set {
				index = value;
			}
		}

		public XComponent TopMouseComponent {
			get {
				return topMouseComponent;
			}
			set {
				topMouseComponent = value;
			}
		}
	}
	
}
