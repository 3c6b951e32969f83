using System;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

namespace Welrarel
{

	public class XInclude : XContainer
	{
		public XInclude (XuiManager guimanager, XContainer parent) : base (guimanager, parent)
		{}
		
		IEnumerator initFromWeb(WWW www) {
	    	yield return www;
	    	if (www.error == null) {
	    		string text = www.text;
				XmlNode xmlRoot = xuimanager.GetXmlRoot(text, false);
				init(xmlRoot);
				
				Debug.Log("include loaded from web");
	        } else {
	            Debug.LogWarning("Could not load url " + www.error + ":\n" + www.url);
	        }
		}
		
		void initFromLocal(string path) {
			XmlNode xmlRoot = xuimanager.GetXmlRoot(path, true);
			init(xmlRoot);
		}
		
		void init(XmlNode node) {
			XComponent xc = xuimanager.initRect(node, null,null,null);
			
			// Only the children of an XUnityGui root are adopted; a root of any other type is
			// built but never attached.
			if (xc is XUnityGui){
				XUnityGui vg = (XUnityGui) xc;
				foreach(XComponent xchild in vg.getChildren()) {
					xchild.setParent(this);
					addChild_(xchild);
				}
			}
		}
		
		
		protected override void InitAttributesLeftover(List<XmlAttribute> attributes) {
			Height = new PFloat("100%");
			Width = new PFloat("100%");
			
			string path = null;
			foreach(XmlAttribute xa in attributes) {
				if (xa.Name.Equals("path")) {
					path = xa.Value;
				}
			}
			if (path!=null) {
				if (path.StartsWith("http://")) {
					WWW www = new WWW (path);
					xuimanager.Xui_impl.StartCoroutine(initFromWeb(www));
				}else{
					initFromLocal(path);
				}

			}
		}
	}
}
