using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	public class DragAndDropTests
	{
		private class Dnd : XDragAndDrop
		{
			public List<string> Calls = new List<string>();

			public Dnd(XDynamicContainer list) : base(list) { }

			public override void OnDrag(object draggedObject) { Calls.Add("drag " + ((Item)draggedObject).Name); }
			public override void OnOutVoidDrop(XDropEvent evt) { Calls.Add("void"); }
			public override void OnOutDrop(XDropEvent evt) { Calls.Add("out"); }
			public override void OnSelfDrop(XDropEvent evt, int targetIndex) { Calls.Add("self " + targetIndex); }
		}

		private class Target : XDropListener
		{
			public List<string> Calls = new List<string>();
			public XDropEvent Dropped;
			public XContainer DraggedThen;
			private Dnd dnd;

			public Target(Dnd dnd) { this.dnd = dnd; }

			public void OnDrop(XDropEvent evt)
			{
				Calls.Add("drop");
				Dropped = evt;
				DraggedThen = dnd.DraggingContainer;
			}

			public void OnDragOver(Vector2 position) { Calls.Add("over"); }
		}

		private const string Layout = "<unityGui><dynamicContainer id='list' list='Items' type='Item' rows='2' columns='1' width='100px' height='100px'>"
			+ "<button id='ok' label='#{Name}'/></dynamicContainer><box id='target' width='100px' height='100px' transform-x='300px'/></unityGui>";

		/// <summary>Presses on cell 0 of the list, drags the pointer to the point and releases it there.</summary>
		private static Dnd DragTo(TestUi ui, XuiManager manager, Vector2 to, out Target target)
		{
			XDynamicContainer list = (XDynamicContainer)manager.findById("list");
			Dnd dnd = new Dnd(list);
			list.AddMouseListener(dnd);
			target = new Target(dnd);
			dnd.AddDropListener(manager.findById("target"), target);
			Host.Idle(ui, 2);
			Host.Frame(ui, EventType.MouseDown, new Vector2(50, 25));
			Host.Frame(ui, EventType.MouseDrag, new Vector2(60, 25));
			Host.Frame(ui, EventType.MouseDrag, to);
			Host.Frame(ui, EventType.MouseUp, to);
			return dnd;
		}

		[Fact]
		public void DropOnAListenerHandsItTheDraggedContainer()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, Layout);

			Dnd dnd = DragTo(ui, manager, new Vector2(350, 50), out Target target);

			Assert.Equal(new[] { "drag a", "out" }, dnd.Calls);
			Assert.Contains("over", target.Calls);
			Assert.Equal("drop", target.Calls[target.Calls.Count - 1]);
			Assert.NotNull(target.DraggedThen);
			Assert.Same(target.DraggedThen, target.Dropped.DraggingContainer);
			Assert.Same(ui.Items[0], target.Dropped.DraggedObject);
		}
	}
}
