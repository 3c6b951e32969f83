using System.IO;
using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	public class LayoutTests
	{
		[Fact]
		public void IncludeOfAFilePutsItsComponentsIntoTheInclude()
		{
			string file = Path.Combine(Path.GetTempPath(), "xui-panel.xml");
			File.WriteAllText(file, "<unityGui><button id='inner'/></unityGui>");
			XuiManager manager = Host.Build(new TestUi(), "<unityGui><include id='inc' path='" + file + "'/></unityGui>");

			Assert.Same(manager.findById("inc"), manager.findById("inner").Parent);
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

			manager.Reload();

			Assert.NotNull(manager.findById("ok"));
			Assert.NotSame(before, manager.findById("ok"));
			Assert.Same(manager.RootComponent, manager.findById("ok").Parent);
		}
	}
}
