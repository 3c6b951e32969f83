/*
 * Builds a tree view over a small node tree held in TestUi.Tree. It checks the rows shown, how
 * clicks expand, collapse and select nodes, and the images that rows get. A tree view without a
 * type is refused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	public class TreeTests
	{
		private class Selections : NodeSelectListener
		{
			public List<string> Names = new List<string>();

			public void NodeSelected(XNode node) { Names.Add(((Item)node.Value).Name); }
		}

		/// <summary>A tree view of the nodes a (with its child a1) and b, 200 px square: rows of 40 px.</summary>
		private static XTreeView Build(TestUi ui, string inner)
		{
			// The valueless root shows its children because ChildsVisible is set; a keeps a1
			// hidden until expanded, so two rows appear at first.
			ui.Tree = new XNode(null);
			ui.Tree.ChildsVisible = true;
			ui.Tree.AddChild(new Item("a")).AddChild(new Item("a1"));
			ui.Tree.AddChild(new Item("b"));
			return (XTreeView)Host.Build(ui, "<unityGui><treeView id='tree' type='Item' root='Tree' width='200px' height='200px'>" + inner + "</treeView></unityGui>").findById("tree");
		}

		[Fact]
		public void TreeShowsTheVisibleNodesAndClicksExpandAndSelect()
		{
			TestUi ui = new TestUi();
			XTreeView tree = Build(ui, "<label id='name' label='#{Name}'/>");
			Selections selections = new Selections();
			tree.AddNodeSelectListener(selections);

			Host.Idle(ui, 1);
			Assert.Equal(2, tree.getChildren().Count);
			// Label ids carry a row suffix, so name#1 is the label of the second row.
			Assert.Equal("b", ui.XuiManagers[0].findById("name#1").Label);

			// Rows are 40 px high, so y 20 hits row 0, node a. The click expands it, selects it,
			// and shows a1 as the second row, indented to x 24.
			Host.Frame(ui, EventType.MouseDown, new Vector2(10, 20));
			Host.Frame(ui, EventType.MouseUp, new Vector2(10, 20));
			Assert.Equal(3, tree.getChildren().Count);
			XComponent child = ui.XuiManagers[0].findById("name#1");
			Assert.Equal("a1", child.Label);
			Assert.Equal(24f, child.Parent.Parent.GetX());

			// With three rows shown, y 100 falls in row 2, which is now b.
			Host.Frame(ui, EventType.MouseDown, new Vector2(100, 100));
			Host.Frame(ui, EventType.MouseUp, new Vector2(100, 100));
			Assert.Equal(new[] { "a", "b" }, selections.Names);

			// The press alone collapses a again, before the release.
			Host.Frame(ui, EventType.MouseDown, new Vector2(10, 20));
			Assert.Equal(2, tree.getChildren().Count);
			Host.Frame(ui, EventType.MouseUp, new Vector2(10, 20));
		}

		[Fact]
		public void RowsGetTheirBackgroundsAndArrows()
		{
			TestUi ui = new TestUi();
			XTreeView tree = Build(ui, "");
			tree.SetSelected(ui.Tree.Children[0]);

			Host.Idle(ui, 1);

			XContainer row = (XContainer)tree.getChildren()[0];
			// The selected node's row takes nodeSelectedBg; a, collapsed with a child, shows
			// arrowRight as the row's first child.
			Assert.Equal("nodeSelectedBg", row.Background.name);
			Assert.Equal("arrowRight", ((XImage)row.getChildren()[0]).Image.name);
		}

		[Fact]
		public void TreeWithoutItsTypeIsRefused()
		{
			Exception e = Assert.Throws<Exception>(() => Host.Build(new TestUi(), "<unityGui><treeView/></unityGui>"));

			Assert.Contains("type  not decleared in treeView", e.Message);
		}
	}
}
