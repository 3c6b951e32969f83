using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Reflection;

namespace Welrarel{
	/// <summary>
	/// Base class for all xui components
	/// 
	/// It provides fields for 
	///  - position and scale of component
	///  - binding: relative position to parent
	///  - which parameters are editable in xui editor
	///  - common functions to get total width and height (width, height, 
	///    scale and relative position) and actual position on screen
	///    (x and y). And for hirarchy naviagtion (parent and children).
	/// 
	/// </summary>
	
	public abstract class XComponent{

	    // Workaround to tell PostGui from user and PostGui from ourself, for OnMouseEnter() and OnMouseExit() events
	    private bool mouseWasHere = false;

	    private long lastMouseCheckFrame = -1;

	    /**
	     * all get/set-properties are editable in UI editor 
	     */
		private string binding = "north-west";
		private bool active = true;
		private float transparency = 1f;
		private float rotationAngle = 0;
		private bool oval = false;
		private bool quadratic = false;
		private XContainer parent;
		private string id;
		private static int nextId = 0;
		private string innerXml = null;
		protected string guiStyle = "Label";
		protected XuiManager xuimanager = null;
		protected string label = "";
		private PFloat width = new PFloat(100f,true);
		private bool widthSet=false;
		private bool heightSet=false;
		private PFloat height = new PFloat(100f,true);
		private PFloat transformPositionX = new PFloat(0f,false);
		private PFloat transformPositionY = new PFloat(0f,false);
		protected GUIStyle guiStyleObject = null;
		private Texture2D background = null;
		private List<XMouseListener> mouseListener = new List<XMouseListener>(); 
		private Queue<XMouseListener> removeMouseListener = new Queue<XMouseListener>(); 
		private List<XFrameListener> frameListener = new List<XFrameListener>(); 
		private Queue<XFrameListener> removeFrameListener = new Queue<XFrameListener>(); 
		private HashSet<int> mouseDowns = new HashSet<int>();


	    /**
		 * for subclasses:
		 */
	    private Color buColor = Color.blue;
		private int fontSizeBu = 9;

		public static int currentFontSize=9;
		public static Color currentFontColor=Color.black;

		private Color fontColor = Color.clear;
		private PFloat fontSize = new PFloat(0f);

		/**
		 * "cached" absolute x/y and sizes.  Use reset() to recalculate them.
		 */
		private float x = -1f;
		private float y = -1f;
		private float currentTotalWidth=-1f;
		private float currentTotalHeight=-1f;
		private float currentTransformX=-1f;
		private float currentTransformY=-1f;
		private float transformScaleX=1f;
		private float transformScaleY=1f;

		public abstract void OnGui();

		public abstract void PreGui();

		public abstract void PostGui();

		/** 
		 * Creates new XComponent which might be added to a container afterwards.
		 * When container is not null, component is added automatically.
		 * 
		 */
		public XComponent( XuiManager xuimanager, XContainer parent){

			// The parent link is set before registering, so addChild_ sees a component whose
			// parent is already assigned. The Remove beforehand keeps the child from appearing
			// twice in the list.
			this.xuimanager = xuimanager;
			this.parent= parent;

			if(parent != null){
				parent.getChildren().Remove(this);
				parent.addChild_(this);
			}
			
			// The generated id is only provisional; an "id" attribute read later in
			// initAttributes_ replaces it.
			this.id = getNextId();
		}
		public string GetXmlName(){
			string ret = GetType().Name;
			
			// remove X prefixes
			if(ret.StartsWith("X") && ret.ToCharArray()[1].ToString() == ret.ToCharArray()[1].ToString().ToUpper()){
				ret = ret.Substring(1,ret.Length-1);
			}
			return ret.Substring(0,1).ToLower() + ret.Substring(1,ret.Length-1);
		}
		public string ToXmlUnclosed(string spaces){
			string ret = "<" + GetXmlName() + " ";
			int i = 0;
			
			foreach(KeyValuePair<string, string> prop in GetComponentProperties()){
				i++;
				// Every fourth attribute starts a new line indented by spaces. Values are written
				// without escaping quotes.
				if(i % 4 == 0){
					ret += "\n" + spaces;
				}else{
					ret += " ";	
				}
				ret += prop.Key + "=\"" + prop.Value + "\"";
			}
			return ret + ">";
		}

		public string XmlClose(){
			return "</" + GetXmlName() + ">";
		}

		public virtual Dictionary<string,string> GetComponentProperties(){

			Dictionary<string,string> ret = new Dictionary<string, string>();

			ret.Add("id", Id);
			ret.Add("binding", binding);
			// Defaults of 100% are omitted, and so are the other defaults below, so reading the
			// output back gives the same values.
			if(!width.isPercent() || width.getValue() != 100f){
				ret.Add("width", width.ToString());
			}
			if(!height.isPercent() || height.getValue() != 100f){
				ret.Add("height", height.ToString());	
			}
			if(background != null){
				ret.Add("background", background.name);	
			}
			if(TransformX.getValue() != 0){
				ret.Add("transform-x", TransformX.ToString());	
			}
			if(TransformY.getValue() != 0){
				ret.Add("transform-y", TransformY.ToString());	
			}
			if(ScaleX != 1){
				ret.Add("scale-x", ScaleX.ToString());	
			}
			if(ScaleY != 1){
				ret.Add("scale-y", ScaleY.ToString());	
			}
			if(oval){
				ret.Add("oval", oval.ToString());	
			}
			if(rotationAngle != 0){
				ret.Add("rotation", RotationAngle.ToString());	
			}
			if(quadratic){
				ret.Add("quadratic", quadratic.ToString());	
			}
			if(transparency != 1){
				ret.Add("transparency", transparency.ToString());	
			}
			if(!active){
				ret.Add("active", active.ToString());	
			}
			if(guiStyle != null){
				ret.Add("guiSkin", guiStyle);	
			}
			return ret;
		}



		protected string getNextId(){
			return GetType().Name + "_*generatedId" + getNextIdInt();
		}
		
		protected static int getNextIdInt(){
			return nextId++;
		}
		public string GuiStyle{
			get{
				return guiStyle;
			}
			set{
				guiStyle = value;
			}
		}
		public XContainer Parent{
			get{
				return parent;
			}
		}
		public Texture2D Background{
			get{
				return background;
			}
			set{
				background = value;
			}
		}

		public float CurrentTotalWidth{
			get{
				return currentTotalWidth;
			}
			set{
				currentTotalWidth = value;
			}
		}

		public float CurrentTotalHeight{
			get{
				return currentTotalHeight;
			}
			set{
				currentTotalHeight = value;
			}
		}

		public void SetX(float x){
			// This inverts GetX(): it takes a screen-relative x and subtracts the parent's x and the
			// binding shift so that GetX() returns it again. The cases must stay in step with GetX().
			// The result is always stored in pixels, not percent.
			x -= ParentX;
			float newTransformX = x;
			switch(binding){
			case "center":
			case "centerH":
			case "north-center":
			case "south-center":
				newTransformX = x - ( ParentWidth/2f - GetTotalWidth()/2f);
				break;
			case "east":
			case "south-east":
			case "north-east":
			case "east-center":
				newTransformX = x - (ParentWidth - GetTotalWidth());
				break;
			default:
				break;
			}
			TransformX = new PFloat(newTransformX,false);
		}
		
		public float Transparency{
			get{
				return transparency;
			}
			set{
				transparency = value;
				Repaint();
			}
		}

		public string InnerXml{
			get{
				return innerXml;
			}
			set{
				innerXml = value;
			}
		}

		public GUIStyle GuiStyleObject{
			get{
				return guiStyleObject;
			}
			set{
				guiStyleObject = value;
			}
		}

		public string Id{
			get{
				return id;
			}
			set{
				id = value;
			}
		}
		
		
		public override string ToString(){
			return "XComponent " + GetType() + " " + Id;
		}
		
		
		public bool Active{
			get{
				return active;
			}
			set{
				active = value;
				Repaint();
			}
		}
		
		
		/// <summary>
		/// This inverts GetY() in the same way; keep the list of bindings in step with GetY(). With
		/// parent y 0, parent height 300, total height 100 and binding "south", y 250 stores
		/// 250 - 200 = 50.
		/// </summary>
		public void SetY(float y){
			y -= ParentY;
			float newTransformY = y;
			switch(binding){
			case "center":
			case "centerV":
			case "east-center":
			case "west-center":
				newTransformY = y - (ParentHeight/2f - GetTotalHeight()/2f);
				break;
			case "south":
			case "south-center":
			case "south-east":
			case "south-west":
				newTransformY = y - (ParentHeight - GetTotalHeight());
				break;
			default:
				break;
			}
			TransformY = new PFloat(newTransformY,false);
		}
		
		/// <summary>
		/// Writes remaining attributes into "attributes" if they are not handled by the base class.
		/// </summary>
		/// <param name="attributes">Attributes.</param>
		protected virtual void InitAttributesLeftover(List<XmlAttribute> attributes){
		}
	    /// <summary>
	    /// Filters base attributes and manages java-to-c# adoption and coroutines for images from web. 
	    /// </summary>
	    /// <param name="attributes">Attributes.</param>
	    /// <param name="type">the class of the object each method and property should be filled from</param>
	    /// <param name="src">the source object each method and property should be filled from</param>
	    public void initAttributes_(XmlAttributeCollection attributes,System.Type type,System.Object src){
			List<XmlAttribute> attributeLeft = new List<XmlAttribute>();

			foreach(XmlAttribute attr in attributes){
				string val = attr.Value;
				// if the value is surrounded by #{  } search for method or property values
				if(val.StartsWith("#{") && val.EndsWith("}")){
					// strip #{ }
					string name = val.Substring(2,val.Length-3);
					// Methods are in java-syntax. Property are not. We add () for java.
					if(name.EndsWith("()")){
						name = name.Substring(0,name.Length-2);	
					}
					if(type != null && src != null){
						try{
							// if value is a property try to get parameter in C#-range
							val = type.GetProperty(name).GetValue(src,null).ToString();
							// The resolved value is written back into the XML attribute, so later
							// reads of attr.Value, such as label and skin, see the resolved text.
							attr.Value = val;
						}catch(Exception e){
							//if value is no property search for method
							try{
								MethodInfo theMethod = type.GetMethod(name);
								val = theMethod.Invoke(src,null).ToString();
								attr.Value = val;
		
							}catch(Exception e2){
								// print that method/property is not set in Implementation
								// and ignore
								Debug.Log("'" + name + "' Method or property is not set in your xui implementation. ");
							}
							
						}	
					}
				}
				if(attr.Name.Equals("transform-y") || attr.Name.Equals("transformPosY") || attr.Name.Equals("transformPositionY")){
					transformPositionY = new PFloat(val);
				}else
					if(attr.Name.Equals("transform-x") || attr.Name.Equals("transformPosX") || attr.Name.Equals("transformPositionX")){
						transformPositionX = new PFloat(val);
					}else
						if(attr.Name.Equals("label") || attr.Name.Equals("value")){
							// Label and guiSkin read attr.Value, which already holds the resolved
							// value if the lookup succeeded. A literal backslash-n in the text
							// becomes a newline. "value" is handed on to the subclasses too.
							label = attr.Value.Replace("\\n","\n");
							if(attr.Name.Equals("value")){
								attributeLeft.Add(attr);
							}
						}else
							if(attr.Name.Equals("binding")){
								binding = val;
							}else
								if(attr.Name.Equals("scale-x")){
									// float.Parse and bool.Parse throw on malformed text and use
									// the current culture for decimals.
									ScaleX = float.Parse(val);
								}else
									if(attr.Name.Equals("scale-y")){
										ScaleY = float.Parse(val);
									}else
										if(attr.Name.Equals("font-size")){
											fontSize = new PFloat(val);
										}else
											if(attr.Name.Equals("quadratic")){
												quadratic= bool.Parse(val);
											}else
												if(attr.Name.Equals("width")){
													width = new PFloat(val);
													widthSet=true;
												}else
													if(attr.Name.Equals("font-color")){
														fontColor= colorFromString(val);
													}else
														if(attr.Name.Equals("rotation")){
															RotationAngle= float.Parse(val);
														}else
															if(attr.Name.Equals("height")){
																height = new PFloat(val);
																heightSet=true;
															}else
																if(attr.Name.Equals("id")){
																	id= val;
																}else
																	if(attr.Name.Equals("oval")){
																		oval= bool.Parse(val);
																	}else
																		if(attr.Name.Equals("transparency")){
																			transparency= float.Parse(val);
																		}else
																			if(attr.Name.Equals("active")){
																				active= bool.Parse(val);
																			}else
																				// add guess word "skin" for gui-style
																				if(attr.Name.Equals("guiSkin") || attr.Name.Equals("skin")){
																					guiStyle = attr.Value;	
																				}else
																					if(attr.Name.Equals("background")){
																						// load texture from web
																						if(attr.Value.StartsWith("http://")){
																							string url = val;
																							while(url.EndsWith("/")){
																								url = url.Substring(0, url.Length-1);
																							}
																							// A placeholder texture is assigned right away, so
																							// background is non-null before the download
																							// finishes. The coroutine fills this same object,
																							// and that also makes the component eligible as
																							// TopMouseComponent.
																							background = new Texture2D(4, 4, TextureFormat.DXT1, false);
																							WWW www = new WWW(url);
																							// The coroutine runs on the manager's MonoBehaviour,
																							// so xuimanager must already be set here.
																							xuimanager.Xui_impl.StartCoroutine(loadImageFromWeb(www));
																						}else{
																							// load texture from assets/ressources
																							background = Resources.Load(attr.Value) as Texture2D;
																							if(background == null){
																								Debug.LogWarning("Could not find '" + attr.Value + "' in Assets/Resources/    (do not use file endings)");
																							}
																						}
																					}else{
																						attributeLeft.Add(attr);
																					}
			}
			
			// Runs after all attributes are read, so an explicit id always takes precedence over a
			// generated one.
			if(id == null){
				id = getNextId();
			}
			InitAttributesLeftover(attributeLeft);
			try{
				try{
					// Any earlier entry with the same id is replaced instead of causing a
					// duplicate-key error. Only a failure in Add is rethrown, with the id
					// attached.
					xuimanager.Components.Remove(id);
				}catch(Exception e){
					// ignore
				}
				xuimanager.Components.Add(id, this);

			}catch(Exception e){
				throw new Exception(e.Message + "  " + id);				
			}
			
		}
		
		public bool IsInside(XComponent component){
			if(component == this){
				return true;
			}
			if(component is XContainer){
				return IsInside((XContainer)component);	
			}
			return false;
		}
		
		private bool IsInside(XContainer container){
			return searchRec(container);
		}
		/// <summary>
		/// Depth-first search through nested containers; returns true if this component is anywhere
		/// below the container.
		/// </summary>
		private  bool searchRec(XContainer container){
			foreach(XComponent child in container.getChildren()){
				if(child == this){
					return true;
				}
				if(child is XContainer){
					XContainer childContainer = (XContainer) child;
					if(searchRec(childContainer)){
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// Loads the image from web. Asynchronous method.
		/// </summary>
		public IEnumerator loadImageFromWeb(WWW www) {
			yield return www;
			
			if(www.error == null){
				www.LoadImageIntoTexture(background);
			}else{
				Debug.LogWarning("Could not load url image  " + www.error + ":\n" + www.url);
			}
		}
		
		
		public void AddMouseListener(XMouseListener listener){
			mouseListener.Add(listener);
		}
		
		public void MoveInDependenceToParent(Vector2 directionInPercent){
				if(directionInPercent.x != 0){
					if(TransformX.isPercent()){
						TransformX.add((directionInPercent.x));
					}else{
						// Pixel offsets are moved by the percent of the parent's size, or of the
						// screen for a root. For example, 10% of a 300 px parent gives 30 px.
						float parentWidthPerPercent = ParentWidth/100f;
						TransformX.add(parentWidthPerPercent*directionInPercent.x);
					}
				}
				if(directionInPercent.y != 0){
					if(TransformY.isPercent()){
						TransformY.add((directionInPercent.y));
					}else{
						float parentHeightPerPercent = ParentHeight/100f;
						TransformY.add(parentHeightPerPercent*directionInPercent.y);
					}
				}
			Repaint();
		}

		/// <summary>
		/// not intended for xui-implementations 
		/// </summary>
		public void onFrame_(){
			foreach(XFrameListener listener in frameListener){
				listener.OnFrame();
			}
		}

		private Color colorFromString(string str){
			switch(str){
			default:
				return Color.white;
			case "white":
				return Color.white;
			case "blue":
				return Color.blue;
			case "black":
				return Color.black;
			case "cyan":
				return Color.cyan;
			case "gray":
				return Color.gray;
			case "green":
				return Color.green;
			case "magenta":
				return Color.magenta;
			case "red":
				return Color.red;
			case "yellow":
				return Color.yellow;
			}
		}
		
		public void Move(Vector2 directionInPixel){
			
				if(directionInPixel.x != 0){
					if(TransformX.isPercent()){
						// This is the inverse conversion from pixels to percent. For example, 20
						// px on a 400 px parent gives 5. A zero-width parent divides by zero.
						float totalWidthOnScreenPerPercent = 100f/ParentWidth;
						TransformX.add(totalWidthOnScreenPerPercent*directionInPixel.x);
					}else{
						TransformX.add(directionInPixel.x);
					}
				}
				if(directionInPixel.y != 0){
					if(TransformY.isPercent()){
						float totalHeightOnScreenPerPercent = 100f/ParentHeight;
						TransformY.add(totalHeightOnScreenPerPercent*directionInPixel.y);
					}else{
						TransformY.add(directionInPixel.y);
					}
				}
			Repaint();
		}
		
		
		
		
		public void RemoveMouseListener(XMouseListener listener){
			// Removal is deferred to the next onGui_ so that listeners can remove themselves while
			// the lists are being iterated.
			removeMouseListener.Enqueue(listener);
		}
		
		public void AddFrameListener(XFrameListener listener){
			frameListener.Add(listener);
		}
		
		
		public void RemoveFrameListener(XFrameListener listener){
			removeFrameListener.Enqueue(listener);
		}
		
		private bool inOval(float x, float y, float oXPos, float oYPos, float ovalWidth05, float ovalHeight05){
			float cathetusX =  (x- oXPos) / ovalWidth05;
			float cathetusY = (y - oYPos) / ovalHeight05;
			// Normalised ellipse test: points exactly on the edge count as outside.
			if((cathetusX*cathetusX + cathetusY*cathetusY) < 1){
				return true;
			}
			return false;
		}
		
		public virtual Rect GetRect(){
			return new Rect(GetX(),GetY(),GetTotalWidth(),GetTotalHeight());
		}

		public Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
			Vector3 dir = point - pivot; 
			dir = Quaternion.Euler(angles) * dir;
			point = dir + pivot;
			return point;
		}

		/// <summary>
		/// Rotations are undone from this component up to the root, each around its own rectangle
		/// centre, so the point ends up in this component's unrotated frame.
		/// </summary>
		public Vector3 getRotatedPositionOf(Vector3 v){
			Vector3 rotatedMe=v;
			XComponent currentDetector = this;
			while(currentDetector != null){
				rotatedMe = RotatePointAroundPivot(rotatedMe, currentDetector.GetRect().center, 
				                                   new Vector3(0,0,-currentDetector.rotationAngle));
				currentDetector = currentDetector.Parent;
			}
			return rotatedMe;
		}

		/// <summary>
		/// Collides the unrotated - algorithm taken from
		/// https://www.scirra.com/forum/how-to-rectangle-intersection-calculation_t83106%22
		/// </summary>
		/// <returns><c>true</c>, if unrotated was collidesed, <c>false</c> otherwise.</returns>
		/// <param name="rect">Rect.</param>
		/// <param name="margin">Margin.</param>
		public bool CollidesUnrotated(Rect rect, float margin){          
			
			
			Rect roA = GetRect();
			Rect roB = rect;
			
			float vX = Math.Abs(roA.center.x - roB.center.x);
			// The margin widens the overlap tolerance; a positive margin lets rectangles that are
			// that far apart still count as colliding.
			if ((vX - margin)  > ((roA.width / 2) + (roB.width / 2))) {
				return false;  // no overlap possible
			}
			
			float vY = Math.Abs(roA.center.y - roB.center.y);
			if ((vY - margin) > ((roA.height / 2) + (roB.height / 2))) {
				return false;  // no overlap possible
			}
			
			return true;  // horizontal overlap and vertical overlap mean collision
		}

		[Obsolete("not working correctly right now")]
		private Vector3 GetRotatedCenter(){
			// Total transform 
			Vector2 center = GetRect().center;
			Vector3 transform3 = new Vector3(center.x, center.y);
			
			XComponent currentDetector = this;
			while(currentDetector != null){
				transform3 = RotatePointAroundPivot(transform3, currentDetector.GetRect().center, 
				                                    new Vector3(0,0,currentDetector.rotationAngle));
				currentDetector = currentDetector.Parent;
			}
			return transform3;
		}

		/// <summary>
		/// does it contain the specified point
		/// </summary>
		/// <returns>true if it contains the specified point</returns>
		/// <param name="point">the point to check</param>
		public bool IsOnPoint(Vector3 point){

			
			// compare mouse position with a bounding-circle for performance reason

			float w = GetTotalWidth();
			float h = GetTotalHeight();
			w=(h>w?h:w);
			
			// The bounding circle uses the longer side as a square's diagonal, so it always
			// encloses the rectangle and rejects far-away points before the shape test.
			float baseToHypothenuse = Mathf.Sqrt(w*w+w*w);
			float maxDistance = baseToHypothenuse/2f;
			
			// rotate touched point to compare against rotated component; the circle is tested
			// with it too, as the parents' rotations move the component's centre on the screen
			Vector3 rotatedPos = getRotatedPositionOf(point);
			
			float distanceToRect = Vector3.Distance(rotatedPos,  GetRect().center);
			
			if(distanceToRect > maxDistance){
				return false;
			}
			
			// used for pixel-accurate comparison
			bool isInXUiComponent=false;
			
			
			// test if point is onto this Component
			if(oval){
				float rectWidth = GetTotalWidth();
				float rectHeight = GetTotalHeight();
				float rectX = GetX();
				float rectY = GetY();
				Vector3 rectCenter = new Vector3(rectX+(rectWidth)/2,rectY+(rectHeight)/2,0);
				if(inOval(rotatedPos.x,rotatedPos.y, rectCenter.x,rectCenter.y,
				          rectWidth/2, rectHeight/2)) {
					// Touch is on ellipse
					isInXUiComponent = true;
				}
			}else{
				// is the component rectangular, we can use the rectangular algorithm
				if (rotatedPos.x >= GetX() && rotatedPos.y >= GetY() && 
				    rotatedPos.x < GetX()+GetTotalWidth() && rotatedPos.y < GetY()+GetTotalHeight()){
					isInXUiComponent = true;
				}
			}
			return isInXUiComponent;
		}

		/// <summary>
		/// Gets the mouse event for this component
		/// </summary>
		/// <returns>The mouse event.</returns>
		/// <param name="mousepos">The position of the mouse event.</param>
		public  virtual XMouseEvent GetMouseEvent(Vector3 mousepos, bool isHere){
			XMouseEvent ret = new XMouseEvent(this);
			ret.MousePosRotated =  getRotatedPositionOf(mousepos);
			return ret;
		}

		public bool isOnTopAtMousePosition(){
			return IsInside(xuimanager.TopMouseComponent);
		}
		
		private void checkMouse(){

			if(mouseListener.Count == 0){
				return;
			}

			long frame = UnityEngine.Time.frameCount;

			// HACK: Perfomance issues. Why is checkMouse() called multiple time per frame? return if it was already done this frame.
			if(lastMouseCheckFrame == frame && !xuimanager.isCustomEditor){
				return;
			}
			lastMouseCheckFrame = frame;

			// calculate the current mouse position
			Vector3 mousePos = new Vector3(Event.current.mousePosition.x,Event.current.mousePosition.y,0);

			// check, if the mouse was moved onto this component
			bool isHere = IsOnPoint(mousePos);

			XMouseEvent ev = GetMouseEvent(mousePos, isHere);

			///////////////////////////////////////
			// if mouse moved exit, don't iterate over mouseButtons for Down/Up-Events
			///////////////////////////////////////
			if(!isHere){
				// iterate over all mouse buttons and call OnMouseOutside for this component 
				// even the mouse is not ontop of this component ...
				foreach(XMouseListener listener in mouseListener){
					bool clicked = true;

						// look for a mouse button pressed for this component
					for(int m=0; m<=7; m++){	
						if(Input.GetMouseButton(m)){
							// .. but a mouse button was pressed outside
							XMouseEvent outsideMouseEvent = GetMouseEvent(mousePos, isHere);
							outsideMouseEvent.MouseButton=m;
							listener.OnMouseOutside(outsideMouseEvent);
							clicked = true;
						}
					}
						// call OnMouseOutside with mouseButton=-1 for this component
					if(clicked){
						XMouseEvent outsideMouseEvent = GetMouseEvent(mousePos, isHere);
						outsideMouseEvent.MouseButton=-1;
						listener.OnMouseOutside(outsideMouseEvent);
					}
				}
				// check, if the mouse was moved from this component outside
				if(mouseWasHere){
               		// if yes, execute the onMouseExit()-methods
               		foreach(XMouseListener listener in mouseListener){
                  	     listener.OnMouseExited(ev);
               		}
            	}
			}else{
				///////////////////////////////////////
				// If mouse hovered over this component
				///////////////////////////////////////
				// handle Mouse-Events
				// detectors will only be informed, if it has mouse listeners
				if(mouseListener.Count > 0 && background != null){
					// Only components with listeners and a background claim the top position;
					// isOnTopAtMousePosition() compares against this.
					xuimanager.TopMouseComponent = this;	
				}
				foreach(XMouseListener listener in mouseListener){
					listener.OnMouseOver(ev);
					// for performance reason: workaround for "GUI.RepeatButton", because OnMouseDown() is broken in Unity
					// IMPORTATNT: USE THIS ONLY FOR XEditor, NOT FOR THE REAL UI, BECAUSE IT'S JUST A WORKAROUND!
					if(xuimanager.isCustomEditor && Event.current.rawType == EventType.MouseDown){ 
						ev.MouseButton = Event.current.button;
						listener.OnMouseDown(ev);
					}
					
					// if the mouse is not was not here before, execute the OnMouseEnter()-methods
					if(!mouseWasHere){
						listener.OnMouseEntered(ev);
					}
				}
				
				// handles Mouse-Button-Events (up / down)
				// iterate over all mouse buttons
				for(int m=0; m<=7; m++){
					XMouseEvent mouseEvent = GetMouseEvent(mousePos, isHere);
					mouseEvent.MouseButton = m;
					
					// check, if the mouse button was pressed/hold
					if(Input.GetMouseButton(m)){
						// call OnMouse(), so that the mouse listeners know, that a Mouse Button is pressed
						// NOTE: Unity have problems with OnMouseDown() and OnMouseUp()
						// NOTE: Unity calls OnMouseDown only ONCE, not as long as button is pressed
						foreach(XMouseListener listener in mouseListener){
							listener.OnMouse(mouseEvent);
						}
					}
					// check, if mouse button was pressed down
					if(Input.GetMouseButtonDown(m)){
						foreach(XMouseListener listener in mouseListener){
							mouseDowns.Add(m);
							listener.OnMouseDown(mouseEvent);
						}
					}
					// check, if mouse button was released
					if(Input.GetMouseButtonUp(m)){
						foreach(XMouseListener listener in mouseListener){
							mouseDowns.Remove(m);
							listener.OnMouseUp(mouseEvent);
						}
					}									
				}	
			}
			mouseWasHere = isHere;
		}

		
		
		/// <summary>
		/// not intended for xui-implementations
		/// </summary>
		public void preGui_(){
			if(this.guiStyleObject == null){
				// This uses Unity's implicit conversion from a style name in the current skin. The
				// copy is made once, so later changes to GuiStyle do not take effect until
				// guiStyleObject is reset to null.
				guiStyleObject = new GUIStyle((GUIStyle)guiStyle);
			}
			PreGui();
		}

		/// <summary>
		/// does the onGUI-thing - must be set as last (!!) 
		/// not intended for xui-implementations
		/// </summary>
		public void postGui_(){
			PostGui();
		}
		/// <summary>
		/// does the onGUI-thing - must be set as last (!!)
		/// not intended for xui-implementations
		/// </summary>
		public void onGui_(){
			// Queued removals are applied before the mouse check, so a removed listener gets no
			// further events.
			while(removeMouseListener.Count > 0){
				mouseListener.Remove(removeMouseListener.Dequeue());
			}
			
			while(removeFrameListener.Count > 0){
				frameListener.Remove(removeFrameListener.Dequeue());
			}
			
			checkMouse();
			if(background != null){
				// The background is drawn before OnGui(), so subclass content appears on top of
				// it.
				GUI.DrawTexture(GetRect(), background, ScaleMode.StretchToFill, true);
			}
			
			OnGui();
		}
		
		public virtual void Repaint(){
			x=-1;
			y=-1;
			currentTotalWidth=-1;
			currentTotalHeight=-1;
			currentTransformX=-1;
			currentTransformY=-1;
		}

		
		public PFloat Width{
			get{
				return width;
			}
			set{
				width = value;
				Repaint();
			}
		}
		public PFloat Height{
			get{
				return height;
			}
			set{
				height = value;
				Repaint();
			}
		}
		public bool Quadratic{
			get{
				return quadratic;
			}
			set{
				quadratic = value;
				Repaint();
			}
		}
		public PFloat TransformX{
			get{
				return transformPositionX;
			}
			set{
				transformPositionX = value;
				Repaint();
			}
		}
		public PFloat TransformY{
			get{
				return transformPositionY;
			}
			set{
				transformPositionY = value;
				Repaint();
			}
		}
		public string Binding{
			get{
				return binding;
			}
			set{
				binding = value;
				Repaint();
			}
		}
		public float RotationAngle{
			get{
				return rotationAngle;
			}
			set{
				rotationAngle = value;
			}
		}
		public Color FontColor{
			get{
				return fontColor;
			}
			set{
				fontColor = value;
			}
		}
		public PFloat FontSize{
			get{
				return fontSize;
			}
			set{
				fontSize = value;
			}
		}

		public virtual float GetTransformX(){
			// The same -1 marker is used here, so a negative offset is never cached and is
			// recalculated each time.
			if(currentTransformX < 0){
				if(transformPositionX.isPercent()){
					currentTransformX = transformPositionX.getPercentToParent(ParentWidth);
				}else{
					currentTransformX = transformPositionX.getValue();
				}
			}
			return currentTransformX;
		}

		public virtual float GetTransformY(){
			if(currentTransformY < 0){
				if(transformPositionY.isPercent()){
					currentTransformY = transformPositionY.getPercentToParent(ParentHeight);
				}else{
					currentTransformY = transformPositionY.getValue();
				}
			}
			return currentTransformY;
		}


		
		public virtual float GetX(){
			
			// A cached x of 0 or more is returned as is, so a component whose real position is
			// negative is recomputed on every call, since the -1 marker and a genuine negative x
			// cannot be told apart.
			if(x>=0){
				return x;
			}
			
			// The binding adds to the parent's origin plus the offset. For example, with parent x
			// 50, parent width 400, offset 10, total width 100 and binding "center", x = 50 + 10 +
			// (200 - 50) = 210.
			x = ParentX + GetTransformX();
			float parentWidth = ParentWidth;       
			
			switch(binding){          
			case "center":
			case "centerH":
			case "north-center":
			case "south-center":
				x += parentWidth/2f - GetTotalWidth()/2f;
				break;
			case "east":
			case "south-east":
			case "north-east":
			case "east-center":
				x += parentWidth - GetTotalWidth();
				break; 
			default:
				break;
			}
			
			return x;
		}
		
		public virtual float GetY(){
			
			if(y>=0){
				return y;
			}
			
			float parentHeight = ParentHeight;
			
			y = ParentY + GetTransformY();
			
			switch(binding){
			case "center":
			case "centerV":
			case "east-center":
			case "west-center":
				y += parentHeight/2f - GetTotalHeight()/2f;
				break;
			case "south":
			case "south-center":
			case "south-east":
			case "south-west":
				y += parentHeight - GetTotalHeight();
				break; 
			default:
				break;
			}
			
			return y;
		}
		
		public float ParentHeight {
			get {
				return parent != null ? parent.GetTotalHeight() : Screen.height;
			}
		}
		
		public float ParentWidth {
			get {
				return parent != null ?  parent.GetTotalWidth() : Screen.width;
			}
		}
		
		
		public float ParentX {
			get {
				return parent != null ? parent.GetX() : 0;
			}
		}
		
		/// <summary>
		/// Caches use -1 as "not computed"; any member that changes size, position, scale or
		/// binding must call Repaint() or the old values stay in use.
		/// </summary>
		public float ParentY {
			get {
				return parent != null ? parent.GetY() : 0;
			}
		}
		
		public virtual float GetTotalWidth(){
			// A square side is derived from the height only when the width is left unset.
			// Returning early skips the cache, so this branch is recomputed on each call.
			if(quadratic && !widthSet && heightSet){
				return GetTotalHeight()*ScaleX;
			}
			if(currentTotalWidth >= 0){
				return currentTotalWidth;
			}
			float myPfloatWidth;
			if(width.isPercent()){
				myPfloatWidth = width.getPercentToParent(ParentWidth);
			}else{
				myPfloatWidth = width.getValue();
			}
			// Scale is applied after the percent or pixel size is resolved. For example, 50% of a
			// 400 px parent with scale-x 2 gives 400 px.
			currentTotalWidth = myPfloatWidth*transformScaleX;
			return currentTotalWidth;
		}
		
		public void StartFrameEffect(XFrameEffect effect){
			effect.Start();
		}
		
		public virtual float GetTotalHeight(){

			// Setting quadratic together with both width and height is rejected when the height is
			// first read, not while parsing. That exception propagates into layout and drawing.
			if(quadratic && heightSet && widthSet){
				throw new XmlException("Do not use 'quadratic=\"true\"'  when both, 'height' and 'width' are set.   " + this.Id);
			}

			if(quadratic && !heightSet && widthSet){
				return GetTotalWidth()*ScaleY;
			}
			
			if(currentTotalHeight >= 0){
				return currentTotalHeight;
			}
			float myPfloatHeight;
			
			if(height.isPercent()){
				myPfloatHeight = height.getPercentToParent(ParentHeight);
			}else{
				myPfloatHeight = height.getValue();
			}
			currentTotalHeight = myPfloatHeight*transformScaleY;
			
			return currentTotalHeight;
		}
		
		public float ScaleX {
			get {
				return transformScaleX;
			}
			set {
				transformScaleX = value;
				Repaint();
			}
		}
		
		public float ScaleY {
			get {
				return transformScaleY;
			}
			set {
				transformScaleY = value;
				Repaint();
			}
		}

		public XuiManager XuiManager {
			get {
				return xuimanager;
			}
			set {
				xuimanager = value;
			}
		}

		/// <summary>
		/// The cached position is overwritten directly and stays until the next Repaint().
		/// </summary>
		public void setCurrentTotalPosition_(Vector2 pos){
			this.x = pos.x;
			this.y = pos.y;
		}

		public void setParent(XContainer container){
			// No child list is changed here; only the reference is updated and the caches are
			// cleared.
			parent = container;
			Repaint();
		}
		/// <summary>
		/// Gets or sets the content of this component
		/// </summary>
		/// <returns>The label.</returns>
		public string Label{
			get{
				return label;
			}
			set{
				label = value;
				Repaint();
			}
		}
		/// <summary>
		/// An alias for Label
		/// </summary>
		/// <returns>The value.</returns>
		public string Value{
			get{
				return label;
			}
			set{
				label = value;
				Repaint();
			}
		}
	}

}
