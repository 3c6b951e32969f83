using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	public class ControlTests
	{
		[Fact]
		public void ValueAttributeSetsTheCheckBoxAndTheSlider()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><checkBox id='ok' value='true'/><slider id='s' value='50' transform-y='100px'/></unityGui>");

			Host.Click(ui, manager.findById("ok").GetRect().center);

			Assert.Equal(false, Assert.Single(ui.Events).Value);
			Assert.Equal(50f, ((XHorizontalSlider)manager.findById("s")).Value);
		}
	}
}
