/*
 * Checks how layouts become component trees and how those trees are sized and placed. Layouts come
 * from XML strings, files, includes and code. Tests read components back through findById and
 * compare positions through Host.At, which checks GetX and GetY to three decimals. Expected sizes
 * assume an 800 by 600 screen, so the one test that changes the static Screen.width sets it back.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	/// <summary>A tag "fancy" builds this class rather than Fancy: the X-prefixed class wins.</summary>
	public class XFancy : XLabel
	{
		public XFancy(XuiManager manager, XContainer parent) : base(manager, parent) { }
	}

	public class Fancy : XLabel
	{
		public Fancy(XuiManager manager, XContainer parent) : base(manager, parent) { }
	}

	public class Plain : XBox
	{
		public Plain(XuiManager manager, XContainer parent) : base(manager, parent) { }
	}

	public class LayoutTests
	{
		/// <summary>
		/// Each name is a fixed file in the temp folder, so a later write replaces an earlier one;
		/// two tests write the same panel file with identical content.
		/// </summary>
		private static string WriteFile(string name, string xml)
		{
			string file = Path.Combine(Path.GetTempPath(), name);
			File.WriteAllText(file, xml);
			return file;
		}

		[Fact]
		public void LayoutFileBuildsEachBuiltInTag()
		{
			string panel = WriteFile("xui-panel.xml", "<unityGui><button id='inner'/></unityGui>");
			string layout = WriteFile("xui-layout.xml", "<unityGui id='root'><container id='container'/><box id='box'/><label id='label'/>"
				+ "<button id='button'/><passwordField id='passwordField'/><textArea id='textArea'/><image id='image' path='none'/>"
				+ "<slider id='slider'/><horizontalSlider id='horizontalSlider'/><verticalSlider id='verticalSlider'/>"
				+ "<checkBox id='checkBox'/><scrollView id='scrollView'/><treeView id='treeView' type='Item'/>"
				+ "<dynamicContainer id='dynamicContainer' list='Items' type='Item'><label/></dynamicContainer>"
				+ "<include id='include' path='" + panel + "'/></unityGui>");
			TestUi ui = new TestUi();

			// Here the second argument is a path to a layout file, while Host.Build passes the
			// layout text itself along with false.
			XuiManager manager = new XuiManager(ui, layout);
			ui.StartXuiManager(manager);
			Host.Idle(ui, 2);

			Assert.Equal(1, ui.Inits);
			foreach (Type type in new[] { typeof(XUnityGui), typeof(XContainer), typeof(XBox), typeof(XLabel), typeof(XButton),
				typeof(XPasswordField), typeof(XTextArea), typeof(XImage), typeof(XHorizontalSlider), typeof(XVerticalSlider),
				typeof(XCheckBox), typeof(XScrollView), typeof(XTreeView), typeof(XDynamicContainer), typeof(XInclude) }) {
				// Each id is the type name without its leading X and with the next letter lowered,
				// so XHorizontalSlider gives horizontalSlider; only the root has an id of its own.
				XComponent component = manager.findById(type == typeof(XUnityGui) ? "root" : type.Name.Substring(1, 1).ToLower() + type.Name.Substring(2));
				Assert.IsType(type, component);
			}
			Assert.IsType<XHorizontalSlider>(manager.findById("slider"));
		}

		[Fact]
		public void IncludeOfAFilePutsItsComponentsIntoTheInclude()
		{
			string file = WriteFile("xui-panel.xml", "<unityGui><button id='inner'/></unityGui>");
			XuiManager manager = Host.Build(new TestUi(), "<unityGui><include id='inc' path='" + file + "'/></unityGui>");

			// The button from the included file becomes a child of the include component, not of
			// the root.
			Assert.Same(manager.findById("inc"), manager.findById("inner").Parent);
		}

		[Fact]
		public void TreeMadeInCodeIsHandedToInit()
		{
			TestUi ui = new TestUi();
			XuiManager manager = new XuiManager(ui);
			XUnityGui root = new XUnityGui(manager);
			XButton button = new XButton(manager, root);
			button.Id = "ok";

			manager.Init(root);
			ui.StartXuiManager(manager);
			Host.Idle(ui, 1);
			// Click idles five frames, then presses and releases at the button's centre. The event
			// reaches Events through OnAction_ok, the handler named after the id ok.
			Host.Click(ui, button.GetRect().center);

			Assert.Equal(1, ui.Inits);
			Assert.Same(button, Assert.Single(ui.Events).Component);
		}

		[Fact]
		public void TagNamingAnImplementationClassBuildsIt()
		{
			// fancy could build Fancy or XFancy and gets XFancy; plain has no X-prefixed class and
			// falls back to Plain.
			XuiManager manager = Host.Build(new TestUi(), "<unityGui><fancy id='f'/><plain id='p'/></unityGui>");

			Assert.IsType<XFancy>(manager.findById("f"));
			Assert.IsType<Plain>(manager.findById("p"));
		}

		[Theory]
		[InlineData("north-west", 0, 0)]
		[InlineData("center", 350, 275)]
		[InlineData("east", 700, 0)]
		[InlineData("south", 0, 550)]
		[InlineData("south-east", 700, 550)]
		[InlineData("east-center", 700, 275)]
		public void BindingPlacesTheComponentInItsParent(string binding, float x, float y)
		{
			// The 100 by 50 box is bound inside an 800 by 600 container that is offset by (20,
			// 10). For example, center gives ((800-100)/2, (600-50)/2) = (350, 275), and
			// south-east gives (700, 550), each plus that offset.
			XuiManager manager = Host.Build(new TestUi(), "<unityGui><container transform-x='20px' transform-y='10px'>"
				+ "<box id='b' width='100px' height='50px' binding='" + binding + "'/></container></unityGui>");
			XComponent box = manager.findById("b");

			Host.At(x + 20, y + 10, box);

			// SetX and SetY take the absolute position, so the box ends exactly at (120, 130);
			// neither the binding nor the container offset is added.
			box.SetX(120);
			box.SetY(130);
			Host.At(120, 130, box);
		}

		[Fact]
		public void SizesArePercentOfTheParentOrPixelsTimesTheScale()
		{
			// The outer box is 50% of 800 = 400 wide. b is 50% of 400 = 200 times scale-x 2 = 400
			// wide, and 25% of 200 = 50 times 0.5 = 25 high. q has no height and is quadratic, so
			// its height is its width 40 times scale-y 2 = 80.
			XuiManager manager = Host.Build(new TestUi(), "<unityGui><box width='50%' height='200px'><box id='b' width='50%' height='25%' scale-x='2' scale-y='0.5'/>"
				+ "<box id='q' width='40px' quadratic='true' scale-y='2'/><box id='both' width='40px' height='40px' quadratic='true'/></box></unityGui>");

			Assert.Equal(400f, manager.findById("b").GetTotalWidth());
			Assert.Equal(25f, manager.findById("b").GetTotalHeight());
			Assert.Equal(80f, manager.findById("q").GetTotalHeight());
			// A quadratic box given both a width and a height throws an XmlException when its
			// height is asked for.
			Assert.Throws<XmlException>(() => manager.findById("both").GetTotalHeight());
		}

		[Fact]
		public void MoveShiftsByPixelsAndMoveInDependenceToParentByPercent()
		{
			XuiManager manager = Host.Build(new TestUi(), "<unityGui><box width='400px' height='200px'><box id='px' width='10px'/><box id='pc' transform-x='10%' transform-y='0%'/></box></unityGui>");
			XComponent px = manager.findById("px"), pc = manager.findById("pc");

			// Move adds pixels. px goes from (0, 0) to (20, 10), and pc goes from 10% of 400 = 40
			// across to (60, 10).
			px.Move(new Vector2(20, 10));
			pc.Move(new Vector2(20, 10));
			Host.At(20, 10, px);
			Host.At(60, 10, pc);

			// MoveInDependenceToParent adds percentages of the parent's size: 10% of 400 = 40 and
			// 50% of 200 = 100.
			px.MoveInDependenceToParent(new Vector2(10, 50));
			pc.MoveInDependenceToParent(new Vector2(10, 50));
			Host.At(60, 110, px);
			Host.At(100, 110, pc);
		}

		[Fact]
		public void NewScreenSizeLaysPercentSizesOutAgain()
		{
			TestUi ui = new TestUi();
			XComponent box = Host.Build(ui, "<unityGui><box id='b' width='50%'/></unityGui>").findById("b");
			Host.Idle(ui, 1);
			Assert.Equal(400f, box.GetTotalWidth());
			try {
				// One idle frame after the change lays the 50% box out again, now at 500 wide.
				Screen.width = 1000;
				Host.Idle(ui, 1);
				Assert.Equal(500f, box.GetTotalWidth());
			} finally {
				Screen.width = 800;
			}
		}

		[Fact]
		public void XmlTreeBuildsTheSameLayoutAgain()
		{
			XuiManager manager = Host.Build(new TestUi(), "<unityGui><container id='c' width='50%' binding='center'><box id='b' height='40px' binding='south'>"
				+ "<button id='ok' binding='east'/></box><label id='l' width='30%'/></container></unityGui>");

			XuiManager again = Host.Build(new TestUi(), manager.RootComponent.ToXmlTree(true));

			foreach (string id in new[] { "c", "b", "ok", "l" }) {
				XComponent a = manager.findById(id), b = again.findById(id);
				Assert.Equal(a.GetType(), b.GetType());
				Assert.Equal(a.Binding, b.Binding);
				Assert.Equal(a.Width.ToString() + a.Height, b.Width.ToString() + b.Height);
				// Whether the parent is the root is compared by id, because each manager holds its
				// own root object.
				Assert.Equal(a.Parent.Id == manager.RootComponent.Id, b.Parent.Id == again.RootComponent.Id);
			}
		}

		[Theory]
		[InlineData("<?xml version='1.0'?><unityGui><button id='ok'/></unityGui>")]
		[InlineData("<!-- a screen --><unityGui><button id='ok'/></unityGui>")]
		public void LayoutMayBeginWithADeclarationOrAComment(string xml)
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, xml);

			Assert.Equal(1, ui.Inits);
			Assert.IsType<XButton>(manager.findById("ok"));
		}

		[Fact]
		public void ReloadKeepsTheRebuiltIds()
		{
			XuiManager manager = Host.Build(new TestUi(), "<unityGui><button id='ok'/></unityGui>");
			XComponent before = manager.findById("ok");

			// Reload builds new components: the id ok now finds a different object, still a direct
			// child of RootComponent.
			manager.Reload();

			Assert.NotNull(manager.findById("ok"));
			Assert.NotSame(before, manager.findById("ok"));
			Assert.Same(manager.RootComponent, manager.findById("ok").Parent);
		}
	}
}
