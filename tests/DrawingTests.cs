/*
 * Tests of drawing. XProbe is a game-side component that logs the GUI colour's alpha each time it
 * is drawn. One test checks that transparency multiplies down the tree and that inactive subtrees
 * are not drawn. The other checks the sizes that labels take from their text.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	/// <summary>A game's own component: it records the GUI colour's alpha each time it is drawn.</summary>
	public class XProbe : XContainer
	{
		public List<float> Alphas = new List<float>();

		public XProbe(XuiManager manager, XContainer parent) : base(manager, parent) { }

		/// <summary>
		/// Reads the alpha of GUI.color as it stands while this component draws.
		/// </summary>
		public override void OnGui() { Alphas.Add(GUI.color.a); }
	}

	public class DrawingTests
	{
		[Fact]
		public void TransparencyCompoundsAndInactiveComponentsAreNotDrawn()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><container transparency='0.5'><container transparency='0.5'><probe id='p'/></container></container>"
				+ "<container active='false'><probe id='hidden'/></container></unityGui>");

			Host.Idle(ui, 1);

			// The two nested transparencies of 0.5 give 0.5 × 0.5 = 0.25, recorded once in the
			// single frame. The probe under the inactive container is never drawn, and the GUI
			// colour's alpha is 1 again afterwards.
			Assert.Equal(new[] { 0.25f }, ((XProbe)manager.findById("p")).Alphas);
			Assert.Empty(((XProbe)manager.findById("hidden")).Alphas);
			Assert.Equal(1f, GUI.color.a);
		}

		[Fact]
		public void LabelSizesItselfToItsTextAndWrapsWithinItsParent()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><label id='short' label='hello'/><container width='100px'><label id='long' label='aaaa bbbb cccc dddd'/></container>"
				+ "<label id='styled' label='x' font-size='20px' font-color='red'/></unityGui>");

			Host.Idle(ui, 1);

			XComponent shortLabel = manager.findById("short"), longLabel = manager.findById("long"), styled = manager.findById("styled");
			// "hello" is 5 characters of 6px at the default size 12, so 30 wide. The stub's line
			// height of 15 shows as 19 here, 4 more.
			Assert.Equal(new Vector2(30, 19), new Vector2(shortLabel.GetTotalWidth(), shortLabel.GetTotalHeight()));
			// The 19 characters would be 114px wide, wider than the 100px container. Wrapping at
			// 100 puts "dddd" on a second line, and 2 × 15 = 30 plus the same 4 gives 34.
			Assert.Equal(new Vector2(100, 34), new Vector2(longLabel.GetTotalWidth(), longLabel.GetTotalHeight()));
			Assert.Equal(20, styled.GuiStyleObject.fontSize);
			Assert.True(styled.GuiStyleObject.normal.textColor == Color.red);
		}
	}
}
