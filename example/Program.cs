using System;
using System.IO;
using UnityEngine;
using Welrarel;

namespace Example
{
	/// <summary>The game's part: a screen built from layout.xml that counts the button's clicks.</summary>
	public class ExampleUi : Xui_implementation
	{
		private int clicks = 0;
		public XComponent Label, Button;

		private void Start()
		{
			StartXuiManager(new XuiManager(this, Path.Combine(AppContext.BaseDirectory, "layout.xml")));
		}

		public override void InitXui(XuiManager manager)
		{
			Label = manager.findById("clicks");
			Button = manager.findById("counter");
		}

		public void OnAction_counter(XActionEvent evt)
		{
			clicks++;
			Label.Label = "Clicks: " + clicks;
		}
	}

	/// <summary>The host's part, which the engine plays in a game: it runs the frames with input.</summary>
	public static class Program
	{
		public static void Main()
		{
			Screen.width = 800;
			Screen.height = 600;
			ExampleUi ui = new ExampleUi();
			ui.SendMessage("Start");
			// XButton ignores clicks in the first frames.
			for (int i = 0; i < 5; i++) {
				Player.Frame(ui, null);
			}
			Vector2 centre = ui.Button.GetRect().center;
			for (int i = 0; i < 2; i++) {
				Player.Frame(ui, new Event { type = EventType.MouseDown, mousePosition = centre });
				Player.Frame(ui, new Event { type = EventType.MouseUp, mousePosition = centre });
				Console.WriteLine(ui.Label.Label);
			}
		}
	}
}
