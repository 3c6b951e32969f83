using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	public class FrameTests
	{
		private class Counting : XFrameEffect
		{
			public List<string> Calls = new List<string>();

			public Counting(XComponent component) : base(component) { }

			protected override void OnEffectStart() { Calls.Add("start"); }
			protected override void OnEffectFrame() { Calls.Add("frame"); }
			protected override void OnEffectEnd() { Calls.Add("end"); }
		}

		[Fact]
		public void StartFrameEffectStartsTheEffect()
		{
			TestUi ui = new TestUi();
			XComponent box = Host.Build(ui, "<unityGui><box id='b'/></unityGui>").findById("b");
			Counting effect = new Counting(box);

			box.StartFrameEffect(effect);
			Host.Idle(ui, 2);

			Assert.Equal(new[] { "start", "frame", "frame" }, effect.Calls);
		}

		[Fact]
		public void TwoRotationsAtOnceEachEndAtTheirStartAngle()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><box id='a'/><box id='b' rotation='30'/></unityGui>");

			XComponentEffects.Rotate(manager.findById("a"), 1);
			XComponentEffects.Rotate(manager.findById("b"), 2);
			Host.Idle(ui, 80);

			Assert.Equal(0f, manager.findById("a").RotationAngle);
			Assert.Equal(30f, manager.findById("b").RotationAngle);
		}
	}
}
