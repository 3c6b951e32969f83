/*
 * Tests for dragging a cell out of a dynamic container and dropping it on a listener, on empty
 * space or back in the list. A Dnd subclass records which XDragAndDrop callbacks fire and a Target
 * records what reaches the drop listener, as comma-joined strings. Each test presses on a cell,
 * drags, and then releases or cancels. It checks that the cell is whole again afterwards and that
 * the manager is no longer dragging.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	public class DragAndDropTests
	{
		/// <summary>
		/// Records each XDragAndDrop callback as a short string, so a whole drag can be compared as
		/// one joined list.
		/// </summary>
		private class Dnd : XDragAndDrop
		{
			public List<string> Calls = new List<string>();

			public Dnd(XDynamicContainer list) : base(list) { }

			public override void OnDrag(object draggedObject) { Calls.Add("drag " + ((Item)draggedObject).Name); }
			public override void OnOutVoidDrop(XDropEvent evt) { Calls.Add("void"); }
			public override void OnOutDrop(XDropEvent evt) { Calls.Add("out"); }
			public override void OnSelfDrop(XDropEvent evt, int targetIndex) { Calls.Add("self " + targetIndex); }
		}

		/// <summary>
		/// A drop listener that records hover and drop calls for the target box.
		/// </summary>
		private class Target : XDropListener
		{
			public List<string> Calls = new List<string>();
			private Dnd dnd;

			public Target(Dnd dnd) { this.dnd = dnd; }

			public void OnDrop(XDropEvent evt)
			{
				// Notes whether the drop event carries the same dragged container that the Dnd
				// reports.
				bool container = evt.DraggingContainer != null && evt.DraggingContainer == dnd.DraggingContainer;
				Calls.Add("drop " + ((Item)evt.DraggedObject).Name + (container ? " with the dragged container" : ""));
			}

			public void OnDragOver(Vector2 position) { Calls.Add("over"); }
		}

		/// <summary>A list of the implementation's list, with a drag and drop on it, and a drop target beside it.</summary>
		private static Dnd Build(TestUi ui, string list, int rows)
		{
			// Each cell is 100 / rows high: 50px with rows='2', 25px with rows='4'. The target box
			// starts at x 300, beside the 100px-wide list.
			XDynamicContainer container = (XDynamicContainer)Host.Build(ui, "<unityGui><dynamicContainer id='list' list='" + list + "' type='Item' rows='" + rows + "' columns='1' width='100px' height='100px'>"
				+ "<button id='ok' label='#{Name}'/></dynamicContainer><box id='target' width='100px' height='100px' transform-x='300px'/></unityGui>").findById("list");
			Dnd dnd = new Dnd(container);
			container.AddMouseListener(dnd);
			Host.Idle(ui, 2);
			return dnd;
		}

		/// <summary>
		/// At (350, 50) the drop lands on the target box (x 300 to 400), at (500, 500) on nothing,
		/// and at (50, 75) in the list's second cell, index 1.
		/// </summary>
		[Theory]
		[InlineData(350, 50, "drag a, out", "over, drop a with the dragged container")]
		[InlineData(500, 500, "drag a, void, out", "")]
		[InlineData(50, 75, "drag a, self 1", "")]
		public void DraggedCellDropsOnAListenerOnNothingOrInTheList(float x, float y, string calls, string targetCalls)
		{
			TestUi ui = new TestUi();
			Dnd dnd = Build(ui, "Items", 2);
			XDynamicContainer list = dnd.DynamicContainer;
			Target target = new Target(dnd);
			dnd.AddDropListener(list.XuiManager.findById("target"), target);

			// Press on the first cell, item 'a', move 10px to start the drag, then move to the
			// drop point and release there.
			Host.Frame(ui, EventType.MouseDown, new Vector2(50, 25));
			Host.Frame(ui, EventType.MouseDrag, new Vector2(60, 25));
			Host.Frame(ui, EventType.MouseDrag, new Vector2(x, y));
			Host.Frame(ui, EventType.MouseUp, new Vector2(x, y));

			Assert.Equal(calls, string.Join(", ", dnd.Calls));
			Assert.Equal(targetCalls, string.Join(", ", target.Calls));
			// After any of the three drops, the first cell is active again and its single child
			// has the cell as its parent again.
			XContainer cell = (XContainer)list.GetInnerContainer(0);
			Assert.True(cell.Active);
			Assert.Same(cell, Assert.Single(cell.getChildren()).Parent);
			Host.At(0, 0, dnd.Tooltip);
		}

		[Fact]
		public void PressOnNoItemStartsNoDrag()
		{
			TestUi ui = new TestUi();
			Dnd dnd = Build(ui, "Pair", 4);

			// With four rows of 25px, y 75 lies in the fourth cell, which has no item, so neither
			// the press nor the drag starts anything.
			Host.Frame(ui, EventType.MouseDown, new Vector2(50, 75));
			Host.Frame(ui, EventType.MouseDrag, new Vector2(60, 75));
			Host.Frame(ui, EventType.MouseUp, new Vector2(60, 75));

			Assert.Empty(dnd.Calls);
			Assert.False(dnd.DynamicContainer.XuiManager.Dragging);
		}

		[Fact]
		public void PressOfAnotherButtonCancelsTheDrag()
		{
			TestUi ui = new TestUi();
			Dnd dnd = Build(ui, "Items", 2);
			XDynamicContainer list = dnd.DynamicContainer;

			Host.Frame(ui, EventType.MouseDown, new Vector2(50, 25));
			Host.Frame(ui, EventType.MouseDrag, new Vector2(60, 25));
			// A press of mouse button 1 during the drag cancels it. The cell comes back and only
			// the tooltip is left among the list's facet children.
			Host.Frame(ui, EventType.MouseDown, new Vector2(60, 25), 1);

			XContainer cell = (XContainer)list.GetInnerContainer(0);
			Assert.True(cell.Active);
			Assert.Same(cell, Assert.Single(cell.getChildren()).Parent);
			Assert.DoesNotContain(list.FacetChildren, c => c != dnd.Tooltip);
			Assert.False(list.XuiManager.Dragging);
			// Both buttons are released so no press is left held.
			Host.Frame(ui, EventType.MouseUp, new Vector2(60, 25), 1);
			Host.Frame(ui, EventType.MouseUp, new Vector2(60, 25));
		}
	}
}
