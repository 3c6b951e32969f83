/*
 * An image component that loads a texture from Resources or an http URL. It sizes itself from the
 * texture, treating a zero width or height as automatic. It draws nothing until a texture exists.
 */
#pragma warning disable 0168
using System;
using System.Xml;
using UnityEngine;


namespace Welrarel{
	public class XImage : XContainer {
		private String path = "";
		private Texture2D image;
		private bool hasimage;

		
		public XImage(XuiManager gui, XContainer parent) : base(gui, parent) {
			// Zero width and height mean the image's own size is used.
			Width.setValue(0);
			Height.setValue(0);
		}

		
		protected override void InitAttributesLeftover(System.Collections.Generic.List<XmlAttribute> attributes) {
			base.InitAttributesLeftover(attributes);
			foreach (XmlAttribute item in attributes) {
				switch (item.Name) {
					case "path":
						path = item.Value;
	
						if (path.StartsWith("http://")) {
							// Trailing slashes are removed before the request.
							while (path.EndsWith("/")) {
								path = path.Substring(0, path.Length-1);
							}
							image = new Texture2D(4, 4, TextureFormat.DXT1, false);
							WWW www = new WWW(path);
							xuimanager.Xui_impl.StartCoroutine(loadImageFromWeb(www));
						} else {
							image = (Texture2D)Resources.Load(path);
	
							if (image == null) {
								Debug.LogWarning("Could not find '" + item.Value + "' in Assets/Resources/    (do not use file endings)");
							}
						}
						break;

					default:
						break;
				}
			}
		}

		
		public override void Repaint() {
			base.Repaint();
		}


		public override float GetTotalHeight() {
			// The first call that finds a texture flags a relayout; until then the size is 0.
			if (!hasimage) {
				if (image != null) {
					hasimage = true;
				} else {
					return 0;
				}
				Repaint();
			}


			// Example: a 200x100 image with width 50 and no height gives 50 × 100/200 = 25.
			if (Width.getValue() == 0 && Height.getValue() == 0) {
				return image.height;
			}

			if (Width.getValue() == 0) {
				return base.GetTotalHeight();
			}

			if (Height.getValue() == 0) {
				float heightWithWidth = (float)image.height / (float)image.width;
				return GetTotalWidth() * heightWithWidth;
			}

			return base.GetTotalHeight();
		}


		public override float GetTotalWidth() {
			if (!hasimage) {
				if (image != null) {
					hasimage = true;
				} else {
					return 0;
				}
				Repaint();
			}


			if (Width.getValue() == 0 && Height.getValue() == 0) {
				return image.width;
			}

			if (Height.getValue() == 0) {
				return base.GetTotalWidth();
			}

			// Using GetTotalHeight here cannot loop, because with width 0 that method takes the
			// base path.
			if (Width.getValue() == 0) {
				float widthWithHeight = (float)image.width / (float)image.height;
				return GetTotalHeight() * widthWithHeight;
			}

			return base.GetTotalWidth();
		}


		public override void OnGui() {
			if (!hasimage) {
				return;
			}

			// The image stretches to fill the rect, ignoring its aspect ratio.
			GUI.DrawTexture(GetRect(), image, ScaleMode.StretchToFill, true);
		}


		private System.Collections.IEnumerator loadImageFromWeb(WWW www)
		{
			yield return www;
			if (www.error == null) {
				www.LoadImageIntoTexture(image);
				
			} else {
				Debug.LogWarning("Could not load url image  " + www.error + ":\n" + www.url);
			}
		}

		
		public string Path {
			get {
				return path;
			} set {
				path = value;
			}
		}

		public Texture2D Image {
			get {
				return image;
			}
			set {
				image = value;
			}
		}
	}
}
