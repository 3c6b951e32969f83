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
			private Dnd dnd;

			public Target(Dnd dnd) { this.dnd = dnd; }

			public void OnDrop(XDropEvent evt)
			{
				bool container = evt.DraggingContainer != null && evt.DraggingContainer == dnd.DraggingContainer;
				Calls.Add("drop " + ((Item)evt.DraggedObject).Name + (container ? " with the dragged container" : ""));
			}

			public void OnDragOver(Vector2 position) { Calls.Add("over"); }
		}

		[Theory]
		[InlineData(350, 50, "drag a, out", "over, drop a with the dragged container")]
		[InlineData(500, 500, "drag a, void, out", "")]
		[InlineData(50, 75, "drag a, self 1", "")]
		public void DraggedCellDropsOnAListenerOnNothingOrInTheList(float x, float y, string calls, string targetCalls)
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><dynamicContainer id='list' list='Items' type='Item' rows='2' columns='1' width='100px' height='100px'>"
				+ "<button id='ok' label='#{Name}'/></dynamicContainer><box id='target' width='100px' height='100px' transform-x='300px'/></unityGui>");
			XDynamicContainer list = (XDynamicContainer)manager.findById("list");
			Dnd dnd = new Dnd(list);
			list.AddMouseListener(dnd);
			Target target = new Target(dnd);
			dnd.AddDropListener(manager.findById("target"), target);

			Host.Idle(ui, 2);
			Host.Frame(ui, EventType.MouseDown, new Vector2(50, 25));
			Host.Frame(ui, EventType.MouseDrag, new Vector2(60, 25));
			Host.Frame(ui, EventType.MouseDrag, new Vector2(x, y));
			Host.Frame(ui, EventType.MouseUp, new Vector2(x, y));

			Assert.Equal(calls, string.Join(", ", dnd.Calls));
			Assert.Equal(targetCalls, string.Join(", ", target.Calls));
			XContainer cell = (XContainer)list.GetInnerContainer(0);
			Assert.True(cell.Active);
			Assert.Same(cell, Assert.Single(cell.getChildren()).Parent);
		}
	}
}
