/*
 * Tests for buttons built from XML layouts. Clicks go through Host into the TestUi, and the
 * asserts check which action events were raised and what was logged. A click reaches the handler
 * named after the button's id. A missing handler, a missing id and a failing handler are each
 * reported in the log. The mouseButtons attribute picks which mouse buttons click. A click during
 * a drag, or the press and release right after one, raises nothing.
 */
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
			// The four buttons are stacked 50px apart by transform-y, so each can be clicked on
			// its own; the third has no id.
			XuiManager manager = Host.Build(ui, "<unityGui><button id='ok'/><button id='none' transform-y='50px'/><button transform-y='100px'/>"
				+ "<button id='fail' transform-y='150px'/></unityGui>");

			Host.Click(ui, manager.findById("ok").GetRect().center);
			// Each of these clicks runs inside Host.Logged, and the text it returns is what the
			// asserts below search.
			string log = Host.Logged(_ => Host.Click(ui, manager.findById("none").GetRect().center));
			// The point (50, 115) is 15px below the top of the button placed at transform-y 100px,
			// the one without an id.
			string noId = Host.Logged(_ => Host.Click(ui, new Vector2(50, 115)));
			string failed = Host.Logged(_ => Host.Click(ui, manager.findById("fail").GetRect().center));

			// Only the click on 'ok' reaches the TestUi's events; the other three end in a log
			// message instead.
			Assert.Equal(new[] { "ok" }, ui.Events.ConvertAll(e => e.Id));
			Assert.Contains("public void OnAction_none(XActionEvent evt)", log);
			Assert.Contains("No id set for button", noId);
			Assert.Contains("the handler failed", failed);
			Assert.DoesNotContain("Please include", failed);
		}

		[Fact]
		public void MouseButtonsAttributeChoosesTheButtonsThatClick()
		{
			TestUi ui = new TestUi();
			Vector2 centre = Host.Build(ui, "<unityGui><button id='ok' mouseButtons='[1]'/></unityGui>").findById("ok").GetRect().center;

			// Mouse button 0 is not in mouseButtons='[1]', so this click raises nothing and only
			// the second one counts.
			Host.Click(ui, centre, 0);
			Assert.Empty(ui.Events);
			Host.Click(ui, centre, 1);
			Assert.Single(ui.Events);
		}

		[Fact]
		public void ClickWhileDraggingOrRightAfterADropRaisesNothing()
		{
			TestUi ui = new TestUi();
			Vector2 centre = Host.Build(ui, "<unityGui><button id='ok'/></unityGui>").findById("ok").GetRect().center;
			XuiManager manager = ui.XuiManagers[0];

			// With the manager marked as dragging, the click must raise nothing, and so must the
			// press and release in the frames after dragging is cleared.
			manager.setDragging_(true);
			Host.Click(ui, centre);
			manager.setDragging_(false);
			Host.Frame(ui, EventType.MouseDown, centre);
			Host.Frame(ui, EventType.MouseUp, centre);

			Assert.Empty(ui.Events);
		}
	}
}
