/*
 * Lays out one cell per object in a list fetched by reflection from the implementation, inside a
 * scroll view. Each cell is built by parsing this element's inner XML against that object. Repaint
 * and the Rows, Columns and OverflowY setters only set a flag, and the next OnGui rebuilds the
 * cells. OnGui opens the scroll view and PostGui closes it, so they must run in that order. Facet
 * children are drawn after the view closes, so they do not scroll. Child ids get a "#index" suffix
 * so each cell's components can be looked up on their own.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Collections;


namespace Welrarel{
	public class XDynamicContainer : XContainer {
		
		private Type type;
		private ArrayList list = new ArrayList();
		
		/// <summary>
		/// With OverflowY on, columns sets the cells per row, and rows only divides the height.
		/// With it off, the roles swap.
		/// </summary>
		private int rows = 5;
		private int columns = 5;
		
		
		private Texture2D cellBackground;
		private string listMethodString;
		private bool overflowY = true;
		private bool hideOverflow = false;

		private string guiStyleHorizontal = "horizontalScrollbar";
		private GUIStyle guiStyleHorizontalObject;
		
		private Vector2 scrollPosition = Vector2.zero;

		protected List<XComponent> facetChildren = new List<XComponent>();		


		/// <summary>
		/// The largest column and row counts that the last reload used; they size the scroll
		/// content.
		/// </summary>
		private int xCount = 0, yCount = 0;


		private float currentTotalItemHeight = -1;
		private float currentTotalItemWidth = -1;
		private bool reloadListNextTime = false;
		
		private Dictionary<int, XDynamicInner> innerChildren = new Dictionary<int, XDynamicInner>();
		

		public XDynamicContainer(XuiManager gui, XContainer parent) : base(gui, parent) {
			guiStyle = "verticalScrollbar";
		}

		public void AddFacetChild(XComponent child) {
			facetChildren.Add(child);
		}

		
		public bool RemoveFacetChild(XComponent child) {
			return facetChildren.Remove(child);
		}
		

		public float getCurrentTotalItemHeight() {
			// A cell is the visible height split into rows, so 300 px and 5 rows gives 60 px
			// cells.
			currentTotalItemHeight = GetTotalHeight()/rows;
			return currentTotalItemHeight;
		}

		
		public float getCurrentTotalItemWidth() {
			currentTotalItemWidth = GetTotalWidth()/columns;
			return currentTotalItemWidth;
		}


		public override float GetTransformX() {
			return base.GetTransformX();
		}


		public override float GetTransformY() {
			return base.GetTransformY();
		}


		public override void PreGui() {
			if (guiStyleHorizontalObject==null) {
				guiStyleHorizontalObject = new GUIStyle((GUIStyle)guiStyleHorizontal);
			}


			// Clears the background of the scroll view.
			guiStyleObject.normal.background = null;
		}
		
		
		public override void PostGui() {
			// Closes the scroll view begun in OnGui.
			GUI.EndScrollView();

			foreach (XComponent child in facetChildren) {
				xuimanager.onGuiRec(child, xuimanager.repaint_);
			}
		}


		public override void OnGui() {
			// Rebuilding here, not in Repaint, means several changes in one frame cost a single
			// reload.
			if (reloadListNextTime) {
				reloadList();
				reloadListNextTime = false;
			}

			
			/* Add some scrollbar */
			Rect p = GetRect();
			if (overflowY) {
				// Widening by the scrollbar width plus one keeps the bar outside the area the
				// cells fill.
				p.width += 1+guiStyleObject.fixedWidth;
			} else {
				p.height += 1+guiStyleObject.fixedWidth;
			}

			if (hideOverflow) {
				scrollPosition = GUI.BeginScrollView(p, scrollPosition, new Rect(0, 0, p.width, p.height), guiStyleHorizontalObject, (GUIStyle)guiStyle);
			} else {
				// The content spans every laid out cell, so 3 columns of 100 px give 300 px of
				// width to scroll.
				scrollPosition = GUI.BeginScrollView(p, scrollPosition, new Rect(0, 0, getCurrentTotalItemWidth()*xCount, getCurrentTotalItemHeight()*yCount), guiStyleHorizontalObject, (GUIStyle)guiStyle);
			}

			int count = 0;


			// This walk visits cells in the same order that reloadList placed them, so only filled
			// cells get a background.
			if (cellBackground != null) {
				if (overflowY) {
					// Draw first row, then 2nd, 3rd
					for (int y = 0; y < yCount; y++) {
						for (int x = 0; x < xCount; x++) {
							if (count<list.Count) {
								GUI.DrawTexture(new Rect(currentTotalItemWidth*x, currentTotalItemHeight*y, currentTotalItemWidth, currentTotalItemHeight), cellBackground);
								count++;
							}
						}
					}
				} else {
					// Draw first col, then 2nd, 3rd
					for (int x = 0; x < xCount; x++) {
						for (int y = 0; y < yCount; y++) {
							if (count<list.Count) {
								GUI.DrawTexture(new Rect(currentTotalItemWidth*x, currentTotalItemHeight*y, currentTotalItemWidth, currentTotalItemHeight), cellBackground);
								count++;
							}
						}
					}
				}
			}

		}

		public override void Repaint() {
			base.Repaint();

			// Zeroed sizes are recomputed by the next reload.
			currentTotalItemHeight = 0;
			currentTotalItemWidth = 0;
			reloadListNextTime = true;
		}


		public bool OverflowY {
			get {
				return overflowY;
			} set {
				overflowY = value;
				Repaint();
			}
		}
		
		
		public int GetIndexAtPoint(Vector3 pos) {
			int returnInt = -1;

			// Converts the point into content space by removing this container's position and
			// adding the scroll offset.
			float myPosX = pos.x - GetX() + scrollPosition.x;
			float myPosY = pos.y - GetY() + scrollPosition.y;

			float itemWidth = getCurrentTotalItemWidth();
			float itemHeight = getCurrentTotalItemHeight();

			int x = (int)(myPosX / itemWidth);
			int y = (int)(myPosY / itemHeight);


			// Example with 3 columns, vertical flow: the cell at x=1, y=2 is index 7. With 7 items
			// that index is past the end and gives -1.
			if (overflowY) {
				returnInt = columns*y + x;
			} else {
				returnInt = rows*x + y;
			}

			if (returnInt >=  list.Count) {
				returnInt = -1;
			}

			return returnInt;
		}
		
		
		public override XMouseEvent GetMouseEvent(Vector3 mousePos, bool isHere) {

			XMouseEvent evt = new XMouseEvent(this);

			int index = -1;
			
			if (isHere) {
				// A point outside the container always gives index -1.
				index = GetIndexAtPoint(evt.MousePosRotated);
			}
			
			evt.Index = index;

			return evt;
		}


		public object GetListObject(int index) {
			if (index<list.Count && index>=0) {
				return list[index];
			} else {
				return null;
			}
		}


		public System.Collections.ArrayList GetTargetList() {
			try {
				// The name is tried as a public property first; if that fails, as a public method
				// with no arguments. Either result must be an ArrayList.
				var obj = xuimanager.Xui_impl.GetType().GetProperty(listMethodString).GetValue(xuimanager.Xui_impl, null);
				return (ArrayList)obj;
			} catch (Exception ex) {
				try {
					MethodInfo methodInfo = xuimanager.Xui_impl.GetType().GetMethod(listMethodString);
					object obj = methodInfo.Invoke(xuimanager.Xui_impl, new object[] {});
					return (ArrayList)obj;
				} catch (Exception e) {
					throw new Exception(ex.ToString() + "  in " + Id);
				}
			}
			
		}

		
		public XComponent GetInnerContainer(int index) {
			// The Dictionary indexer throws if no cell exists at that index.
			return innerChildren[index];
		}
		
		private void reloadList() {

			// Every reload discards all cells and builds them again from scratch.
			children.Clear();
			innerChildren.Clear();

			list = GetTargetList();

			float itemHeight = getCurrentTotalItemHeight();
			float itemWidth = getCurrentTotalItemWidth();

			int x = 0, y = 0;
			xCount = 0;
			yCount = 0;
			
			for (int i = 0; i < list.Count; i++) {
				
				XDynamicInner inner = new XDynamicInner(xuimanager, this);

				inner.Height = new PFloat(itemHeight, false);
				inner.Width = new PFloat(itemWidth, false);
				inner.TransformX.setToPixelFloat(x*itemWidth);
				inner.TransformY.setToPixelFloat(y*itemHeight);
				addChild_(inner);
				innerChildren.Add(i, inner);

				// Tricky: to have different Ids (xmlIds) even when cloned 
				xuimanager.Components.Remove(inner.Id);
				// Registers the cell under its own id, replacing any entry with the same id.
				xuimanager.Components.Add(inner.Id, inner);

				// The wrapper lets inner XML with several top-level elements parse as one
				// document.
				string newXml = "<container>\n" + InnerXml + "\n</container>";

				// A null item still takes up a grid slot but gets no content.
				if (list[i]!=null) {
					XmlDocument newDoc = new XmlDocument();
					bool success = false;
					try  {
						newDoc.LoadXml(newXml);
						success = true;
					} catch (Exception e) {
						Debug.Log(e);
						Debug.Log("No inner xml in " + Id);
					}
					
					if (success) {
						XmlNode root = newDoc.DocumentElement;
						
						XComponent innerChild = xuimanager.initRect(root, inner, type, list[i]);

						recCollectionChangeId_(xuimanager, innerChild, i);

						if (innerChild!=null) inner.addChild_(innerChild);
					}


				}

				// Example with 3 columns and 7 items: the cells fill (0,0) to (2,0), then (0,1) to
				// (2,1), then (0,2), so xCount and yCount are both 3.
				if (x+1>xCount) xCount = x+1;
				if (y+1>yCount) yCount = y+1;
				
				// The position advances only between items, so the counts never include an empty
				// trailing slot.
				if (i<list.Count-1) {
					if (overflowY) {
						if (x>=columns-1) {
							y++;
							x = 0;
						} else {
							x++;
						}
					} else {
						if (y>=rows-1) {
							y = 0;
							x++;
						} else {
							y++;
						}
						
					}
				}
			}
		}


		/// <summary>
		/// Reads type, list, grid size, overflow and cell background settings. A missing list or
		/// type throws. The last step flags a reload.
		/// </summary>
		protected override void InitAttributesLeftover(System.Collections.Generic.List<XmlAttribute> attributes) {
			base.InitAttributesLeftover(attributes);
			foreach (XmlAttribute item in attributes) {
				switch (item.Name) {
					case "type":
						type = xuimanager.GetType(item.Value);
						break;
						
					case "list":
						listMethodString = item.Value;
						break;
						
					case "rows":
						rows = Int32.Parse(item.Value);
						break;
						
					case "columns":
						columns = Int32.Parse(item.Value);
						break;
						
					case "hide-overflow":
						hideOverflow = Boolean.Parse(item.Value);
						break;

					case "overflow":
						// Only "x", in any case, switches to horizontal flow; any other value
						// keeps vertical.
						if (item.Value.ToLower().Equals("x")) {
							OverflowY = false;
						}
						break;

					case "cell-background":
						if (item.Value.StartsWith("http://")) {
							string path = item.Value;
							while (path.EndsWith("/")) {
								path = path.Substring(0, path.Length-1);
							}
							// A 4x4 texture is created at once; the coroutine loads the download
							// into it when the request finishes.
							cellBackground = new Texture2D(4, 4, TextureFormat.DXT1, false);
							WWW www = new WWW(path);
							xuimanager.Xui_impl.StartCoroutine(loadCellBGFromWeb(www));
						} else {
							cellBackground = (Texture2D)Resources.Load(item.Value);

							if (cellBackground == null) {
								Debug.LogWarning("Could not find '" + item.Value + "' in Assets/Resources/    (do not use file endings)");
							}
						}
						break;
						
						
					default:
						break;
				}
			}

			if (listMethodString == null || type == null) { 
				Debug.Log(type + "  " + listMethodString);
				throw new Exception("list property   or   type  not decleared in dynamicList");
			}

			Repaint();
		}
		

		
		private System.Collections.IEnumerator loadCellBGFromWeb(WWW www)
		{
			// Waits for the request, then loads the image into cellBackground or logs the error.
			yield return www;
			if (www.error == null) {
				www.LoadImageIntoTexture(cellBackground);
				
			} else {
				Debug.LogWarning("Could not load url image  " + www.error + ":\n" + www.url);
			}
		}


		
		
		/// <summary>
		/// Adds "#index" to the id of the component and of every descendant, re-registering each
		/// one under the new key. Nested dynamic containers are not entered, because their own
		/// reloads rename their cells.
		/// </summary>
		public static void recCollectionChangeId_(XuiManager xuimanager, XComponent component, int index) {
			if (component!=null) {
				xuimanager.Components.Remove(component.Id);
				component.Id = component.Id + "#" + index;
				// Clears any entry already under the new id before the Add.
				xuimanager.Components.Remove(component.Id);
				xuimanager.Components.Add(component.Id, component);
			}
			
			if (component is XContainer && !(component is XDynamicContainer)) {
				foreach (XComponent child in ((XContainer)component).getChildren()) {
					recCollectionChangeId_(xuimanager, child, index);
				}
			}
		}


		public Vector2 ScrollPosition {
			get {
				return scrollPosition;
			}
			set {
				scrollPosition = value;
			}
		}

		public List<XComponent> FacetChildren {
			get {
				return facetChildren;
			} set {
				facetChildren = value;
			}
		}

		
		
		public GUIStyle GuiStyleHorizontalObject {
			get {
				return guiStyleHorizontalObject;
			} set {
				guiStyleHorizontalObject = value;
				Repaint();
			}
		}

		public int Rows {
			get {
				return rows;
			}
			set {
				rows = value;
				Repaint();
			}
		}

		public int Columns {
			get {
				return columns;
			}
			set {
				columns = value;
				Repaint();
			}
		}
	}
}
