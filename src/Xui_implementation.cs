/*
 * A MonoBehaviour that holds the XuiManagers, passes Unity's Update and OnGUI calls to each one in
 * list order, and sends action events to OnAction_ methods found by reflection. Each manager's
 * Index matches its position in the list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


namespace Welrarel {
	public abstract class Xui_implementation : MonoBehaviour{
		private List<XuiManager> xuiManagers = new List<XuiManager>();


		public List<XuiManager> XuiManagers {
			get {
				return xuiManagers;
			}
		}



		/** Call it like    xuiManager.Index = xuiManagers.Count;  
		  */
		public void StartXuiManager(XuiManager xuiManager) {
			xuiManager.Index = xuiManagers.Count;
			xuiManagers.Add(xuiManager);
		}


		
		public abstract void InitXui(XuiManager manager);



		public void Reset() {
			xuiManagers.Clear();
		}
		

		public bool RemoveGuiManager(XuiManager xuiManager) {
			bool success = xuiManagers.Remove(xuiManager);

			// Renumbers after removal, so the indexes stay equal to list positions.
			for (int i = 0; i < xuiManagers.Count; i++) {
				xuiManagers[i].Index = i;
			}

			return success;
		}



		
		public virtual void ActionEvent_(XActionEvent evt) {
			string actionMethodName = "OnAction_" + evt.Id;
			// GetMethod returns null when no public handler exists, so Invoke throws and the catch
			// below logs how to add one.
			MethodInfo methodInfo = this.GetType().GetMethod(actionMethodName);
			try {
				object[] args = new object[] { evt };
				methodInfo.Invoke(this, args);	
			} catch (Exception e) {
				if (e is TargetInvocationException) {
					// The handler was found and threw: its own error is logged.
					Debug.LogError(e.InnerException);
				} else if (actionMethodName.Contains("*generatedId")) {
					Debug.LogError("No id set for " + evt.Component.GetXmlName());
				} else {
					Debug.Log("Please include: 'public void " + actionMethodName + "(XActionEvent evt)'  in " + this.GetType() + " to handle '" + evt.Name + "'");
				}
			}
		}
			

		private void Update() {	
			// Each manager's OnFrame runs once per Update.
			foreach (XuiManager am in xuiManagers) {
				am.OnFrame();
			}
		}
		
		
		private void OnGUI() {	
			foreach (XuiManager am in xuiManagers) {
				am.OnGui();
			}
		}
	}
}
