/*
 * Drives components with mouse events and checks what listeners hear and how components react.
 * Host.Frame runs one frame of a given event type at a pointer position. Besides a recording
 * listener, the tests cover hit testing and the built-in fade, stretch, drag and scroll behaviours
 * through the values these leave behind.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	public class MouseTests
	{
		private class Recorder : XMouseListener
		{
			public List<string> Calls = new List<string>();

			public void OnMouseOver(XMouseEvent evt) { Calls.Add("over"); }
			public void OnMouseDown(XMouseEvent evt) { Calls.Add("down " + evt.MouseButton); }
			public void OnMouseUp(XMouseEvent evt) { Calls.Add("up " + evt.MouseButton); }
			public void OnMouse(XMouseEvent evt) { Calls.Add("held " + evt.MouseButton); }
			public void OnMouseEntered(XMouseEvent evt) { Calls.Add("entered"); }
			public void OnMouseExited(XMouseEvent evt) { Calls.Add("exited"); }
			public void OnMouseOutside(XMouseEvent evt) { Calls.Add("outside " + evt.MouseButton); }
		}

		/// <summary>
		/// Inside lies within the 100-pixel boxes at the origin; Outside lies beyond them.
		/// </summary>
		private static readonly Vector2 Inside = new Vector2(50, 50), Outside = new Vector2(300, 300);

		[Fact]
		public void ListenerHearsThePointerComeInPressReleaseAndLeave()
		{
			TestUi ui = new TestUi();
			XComponent box = Host.Build(ui, "<unityGui><box id='b' width='100px' height='100px'/></unityGui>").findById("b");
			Recorder recorder = new Recorder();
			box.AddMouseListener(recorder);

			Host.Frame(ui, EventType.Repaint, Outside);
			Host.Frame(ui, EventType.Repaint, Inside);
			Host.Frame(ui, EventType.MouseDown, Inside);
			Host.Frame(ui, EventType.MouseUp, Inside);
			Host.Frame(ui, EventType.Repaint, Outside);
			Host.Frame(ui, EventType.MouseDown, Outside, 1);
			Host.Frame(ui, EventType.MouseUp, Outside, 1);

			// Within one frame, over comes before entered, held and down. Repaint frames report
			// button -1 even though Host.Frame sends 0. The button-1 press outside the box is
			// heard only as outside 1.
			Assert.Equal(new[] { "outside -1", "over", "entered", "over", "held 0", "down 0", "over", "up 0", "outside -1", "exited",
				"outside 1", "outside -1", "outside -1" }, recorder.Calls);
		}

		[Fact]
		public void PointIsTestedAgainstTheRotatedAndTheOvalShape()
		{
			XuiManager manager = Host.Build(new TestUi(), "<unityGui><box id='r' width='100px' height='20px' transform-x='100px' transform-y='100px' rotation='90'/>"
				+ "<box id='o' width='100px' height='50px' transform-y='200px' oval='true'/>"
				+ "<container width='200px' height='20px' transform-x='100px' transform-y='300px' rotation='90'><box id='in' width='50px' height='20px' transform-x='150px'/></container></unityGui>");
			XComponent rotated = manager.findById("r"), oval = manager.findById("o"), inRotated = manager.findById("in");

			// (150,150) lies outside the unturned 100 by 20 rectangle and (190,110) lies inside
			// it, so these results hold only if the rotation is applied.
			Assert.True(rotated.IsOnPoint(new Vector3(150, 150, 0)));
			Assert.False(rotated.IsOnPoint(new Vector3(190, 110, 0)));
			// The child's unturned centre (275,310), turned a quarter about the container's centre
			// (200,310), lands on (200,385); the parent's rotation carries over to the child.
			Assert.True(inRotated.IsOnPoint(new Vector3(200, 385, 0)));
			Assert.False(inRotated.IsOnPoint(new Vector3(275, 310, 0)));
			Assert.True(oval.IsOnPoint(new Vector3(95, 225, 0)));
			// (5,205) lies inside the bounding box but outside the ellipse centred at (50,225)
			// with radii 50 and 25, because (45/50) squared plus (20/25) squared is 0.81 + 0.64 =
			// 1.45, above 1.
			Assert.False(oval.IsOnPoint(new Vector3(5, 205, 0)));
		}

		[Fact]
		public void FadeAndStretchGrowWhileHoveredAndGoBackAfter()
		{
			TestUi ui = new TestUi();
			XComponent box = Host.Build(ui, "<unityGui><box id='b' width='100px' height='100px' transparency='0.5'/></unityGui>").findById("b");
			box.AddMouseListener(new FadeOnMouseOver(box));
			box.AddMouseListener(new StretchOnMouse(box));

			for (int i = 0; i < 10; i++) {
				Host.Frame(ui, EventType.Repaint, Inside);
			}
			Assert.Equal(0.7f, box.Transparency, 3);
			Assert.Equal(1.2f, box.ScaleY, 3);

			for (int i = 0; i < 20; i++) {
				Host.Frame(ui, EventType.Repaint, new Vector2(500, 500));
			}
			// One decimal of precision accepts values that are close to, but not exactly at, their
			// starting values.
			Assert.Equal(0.5f, box.Transparency, 1);
			Assert.Equal(1f, box.ScaleY, 1);
		}

		[Fact]
		public void ComponentDragMovesWithThePointerWithinTheRoot()
		{
			TestUi ui = new TestUi();
			XComponent box = Host.Build(ui, "<unityGui><box id='b' width='100px' height='100px'/></unityGui>").findById("b");
			box.AddMouseListener(new XComponentDrag(box));

			Host.Frame(ui, EventType.MouseDown, Inside);
			Host.Frame(ui, EventType.MouseDrag, new Vector2(150, 80));
			Host.At(100, 30, box);
			// The press at (50,50) followed by the drag to (150,80) moved the box by (100,30).
			// Dragging to x 900 would put it at 800, but it is held inside the 800-wide root at
			// 800 - 100 = 700.
			Host.Frame(ui, EventType.MouseDrag, new Vector2(900, 80));
			Host.Frame(ui, EventType.MouseUp, new Vector2(900, 80));
			Host.At(700, 30, box);
		}

		[Fact]
		public void ComponentDragStaysWithinItsBound()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><container id='area' width='300px' height='300px' transform-x='100px' transform-y='100px'>"
				+ "<box id='b' width='100px' height='100px'/></container><box id='side' width='100px' height='100px' transform-y='500px'/></unityGui>");
			XComponent box = manager.findById("b"), side = manager.findById("side");
			box.AddMouseListener(new XComponentDrag(box, manager.findById("area")));
			side.AddMouseListener(new XComponentDrag(side, manager.findById("area")));

			Host.Frame(ui, EventType.MouseDown, new Vector2(150, 150));
			Host.Frame(ui, EventType.MouseDrag, new Vector2(300, 150));
			// The box starts at the area's corner (100,100), and the 150-pixel drag moves it to
			// (250,100). Dragging back to (0,0) stops it at that corner.
			Host.At(250, 100, box);
			Host.Frame(ui, EventType.MouseDrag, new Vector2(0, 0));
			Host.Frame(ui, EventType.MouseUp, new Vector2(0, 0));
			Host.At(100, 100, box);

			Host.Frame(ui, EventType.MouseDown, new Vector2(50, 550));
			Host.Frame(ui, EventType.MouseDrag, new Vector2(900, 900));
			Host.Frame(ui, EventType.MouseUp, new Vector2(900, 900));
			// side starts outside the area, yet the drag leaves it inside, at the far corner 100 +
			// 300 - 100 = 300 on each axis.
			Host.At(300, 300, side);
		}

		[Fact]
		public void WheelScrollsTheScrollViewWithinItsInnerSize()
		{
			TestUi ui = new TestUi();
			XScrollView view = (XScrollView)Host.Build(ui, "<unityGui><scrollView id='s' width='100px' height='100px' inner-height='300px'/></unityGui>").findById("s");

			foreach (float delta in new[] { 50f, 1000f }) {
				// Player.Frame is called directly because Host.Frame sets no wheel delta.
				Player.Frame(ui, new Event { type = EventType.ScrollWheel, mousePosition = Inside, delta = new Vector2(0, delta) });
				// Scrolling is capped at inner-height minus height, 300 - 100 = 200, so a delta of
				// 1000 stops at 200.
				Assert.Equal(System.Math.Min(delta, 200), view.ScrollPosition.y);
			}
		}
	}
}
