/*
 * Tests for dynamic containers, which build one cell per item of a list named in the layout and
 * bind the cell's labels to the item. They check cell ids and bound labels, where rows, columns
 * and overflow place the cells, wheel scrolling and the index at a point, and that a container
 * missing its list or its type is refused.
 */
using System;
using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	public class DynamicTests
	{
		[Fact]
		public void EachItemGetsACellBoundToItAndItsButtonsCarryTheIndex()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><dynamicContainer list='Items' type='Item' rows='2' columns='1' width='100px' height='100px'>"
				+ "<button id='ok' label='#{Name}'/><label id='shout' label='#{Shout()}' transform-y='30px'/></dynamicContainer>"
				+ "<dynamicContainer list='Pair' type='Item' transform-x='200px'><label id='pair' label='#{Name}'/></dynamicContainer></unityGui>");

			// With rows='2' in 100px each cell is 50px high, so (50, 65) is 15px into the second
			// cell, the one for item index 1.
			Host.Click(ui, new Vector2(50, 65));

			// Ids inside a cell get '#' and the item's index appended, as in ok#1 and shout#2.
			Assert.Equal("b", manager.findById("ok#1").Label);
			Assert.Equal("C", manager.findById("shout#2").Label);
			Assert.Equal("y", manager.findById("pair#1").Label);
			XActionEvent evt = Assert.Single(ui.Events);
			Assert.Equal(new object[] { "ok", 1 }, new object[] { evt.Id, evt.Index });
		}

		/// <summary>
		/// With 2 × 2 cells of 50px, cell 1 sits at (50, 0) and cell 2 at (0, 50), so cells fill
		/// across first. With overflow='x' they fill down first: cell 1 at (0, 50), cell 2 at (50,
		/// 0).
		/// </summary>
		[Theory]
		[InlineData("", 50, 0, 0, 50)]
		[InlineData("overflow='x'", 0, 50, 50, 0)]
		public void RowsColumnsAndOverflowLayTheCellsOut(string overflow, float x1, float y1, float x2, float y2)
		{
			TestUi ui = new TestUi();
			XDynamicContainer list = (XDynamicContainer)Host.Build(ui, "<unityGui><dynamicContainer id='list' list='Items' type='Item' rows='2' columns='2' "
				+ overflow + " width='100px' height='100px'><label/></dynamicContainer></unityGui>").findById("list");

			Host.Idle(ui, 1);

			Host.At(x1, y1, list.GetInnerContainer(1));
			Host.At(x2, y2, list.GetInnerContainer(2));
		}

		[Fact]
		public void WheelScrollsTheListAndTheIndexAtAPointFollows()
		{
			TestUi ui = new TestUi();
			XDynamicContainer list = (XDynamicContainer)Host.Build(ui, "<unityGui><dynamicContainer id='list' list='Items' type='Item' rows='2' columns='1' "
				+ "width='100px' height='100px'><label/></dynamicContainer></unityGui>").findById("list");
			Host.Idle(ui, 1);
			Assert.Equal(0, list.GetIndexAtPoint(new Vector3(50, 25, 0)));

			// The wheel delta of 500 is clamped to the content height less the view height.
			// Clamping to 50 implies content 150 high, three 50px cells. After scrolling by 50,
			// the point (50, 25) lies over item 1.
			Player.Frame(ui, new Event { type = EventType.ScrollWheel, mousePosition = new Vector2(50, 50), delta = new Vector2(0, 500) });

			Assert.Equal(50f, list.ScrollPosition.y);
			Assert.Equal(1, list.GetIndexAtPoint(new Vector3(50, 25, 0)));
		}

		[Theory]
		[InlineData("list='Items'")]
		[InlineData("type='Item'")]
		public void ListWithoutItsListOrTypeIsRefused(string attribute)
		{
			// Leaving out either the list or the type attribute throws while the layout is built.
			Exception e = Assert.Throws<Exception>(() => Host.Build(new TestUi(), "<unityGui><dynamicContainer " + attribute + "/></unityGui>"));

			Assert.Contains("not decleared in dynamicList", e.Message);
		}
	}
}
