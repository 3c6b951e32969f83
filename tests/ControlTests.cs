/*
 * Tests for checkboxes, sliders, text areas and password fields built from XML layouts. Each is
 * driven by clicks and by KeyDown frames sent straight to Player.Frame. The asserts read the
 * action events that were raised and the controls' values and labels.
 */
using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	public class ControlTests
	{
		/// <summary>
		/// Sends one KeyDown frame per character, so the field that took focus with the last click
		/// gets the text; the mouse position is left at its default.
		/// </summary>
		private static void Type(TestUi ui, string text)
		{
			foreach (char c in text) {
				Player.Frame(ui, new Event { type = EventType.KeyDown, character = c });
			}
		}

		[Fact]
		public void CheckBoxClickRaisesTheNewValue()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><checkBox id='ok'/></unityGui>");

			Host.Click(ui, manager.findById("ok").GetRect().center);

			// The checkbox starts unticked, so one click raises true.
			Assert.Equal(true, Assert.Single(ui.Events).Value);
		}

		[Fact]
		public void ValueAttributeSetsTheCheckBoxAndTheSlider()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><checkBox id='ok' value='true'/><slider id='s' value='50' transform-y='100px'/></unityGui>");

			Host.Click(ui, manager.findById("ok").GetRect().center);

			// With value='true' the click unticks it and raises false; the slider's value
			// attribute is read back as 50.
			Assert.Equal(false, Assert.Single(ui.Events).Value);
			Assert.Equal(50f, ((XHorizontalSlider)manager.findById("s")).Value);
		}

		/// <summary>
		/// With min 20 and max 80, each press is a quarter of the way along its slider, so the
		/// value is 20 + 0.25 × (80 − 20) = 35 for x; on the vertical slider it is three quarters
		/// down, 20 + 0.75 × 60 = 65.
		/// </summary>
		[Theory]
		[InlineData("slider", 50, 5, 35f)]
		[InlineData("verticalSlider", 5, 150, 65f)]
		public void SliderPressRaisesTheValueThere(string tag, float x, float y, float value)
		{
			TestUi ui = new TestUi();
			Host.Build(ui, "<unityGui><" + tag + " id='ok' min='20' max='80'/></unityGui>");

			Host.Click(ui, new Vector2(x, y));

			XActionEvent evt = Assert.Single(ui.Events);
			Assert.IsType<XSliderEvent>(evt);
			Assert.Equal(value, (float)evt.Value, 3);
		}

		[Fact]
		public void TextAreaTakesTypedTextUpToItsMaxLength()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><textArea id='ok' label='ab' maxLength='4' height='50px'/><textArea id='fixed' label='keep' editable='false' height='50px' transform-y='100px'/></unityGui>");

			Host.Click(ui, manager.findById("ok").GetRect().center);
			Type(ui, "cde");
			Host.Click(ui, manager.findById("fixed").GetRect().center);
			Type(ui, "x");

			// With maxLength 4, "ab" plus 'c' gives "abc" and plus 'd' gives "abcd", and 'e'
			// raises no event. The area with editable='false' raises nothing for 'x' and keeps its
			// label.
			Assert.Equal(new object[] { "abc", "abcd" }, ui.Events.ConvertAll(e => e.Value));
			Assert.Equal("keep", manager.findById("fixed").Label);
		}

		[Fact]
		public void PasswordFieldKeepsTheTypedText()
		{
			TestUi ui = new TestUi();
			XComponent field = Host.Build(ui, "<unityGui><passwordField id='pw' auto-size='false' width='100px' height='20px'/></unityGui>").findById("pw");

			Host.Click(ui, field.GetRect().center);
			// The '\b' deletes the last typed character, so "secret" ends as "secre".
			Type(ui, "secret\b");

			Assert.Equal("secre", field.Label);
		}
	}
}
