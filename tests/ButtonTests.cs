using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	public class ButtonTests
	{
		[Fact]
		public void ClickCallsTheHandlerNamedAfterTheId()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><button id='ok'/><button id='none' transform-y='50px'/></unityGui>");

			Host.Click(ui, manager.findById("ok").GetRect().center);
			string log = Host.Logged(() => Host.Click(ui, manager.findById("none").GetRect().center));

			Assert.Equal(new[] { "ok" }, ui.Events.ConvertAll(e => e.Id));
			Assert.Contains("public void OnAction_none(XActionEvent evt)", log);
		}
	}
}
