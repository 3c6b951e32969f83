/*
 * Tests for frame-driven behaviour. XFrameEffect subclasses get start, frame and end calls, and
 * frame listeners run only in active subtrees. The built-in Rotate and Wiggle effects turn and
 * move a component and then put it back. Managers are numbered in the order they are added and
 * renumbered when one is removed. The Counting effect and the Listener count calls so the order
 * and number of frames can be checked.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Welrarel.Tests
{
	public class FrameTests
	{
		/// <summary>
		/// Records start, frame and end calls in order, one "frame" per frame the effect runs.
		/// </summary>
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

			// Starting the effect gives "start" and then one "frame" in each of the two idle
			// frames.
			Assert.Equal(new[] { "start", "frame", "frame" }, effect.Calls);
		}

		private class Listener : XFrameListener
		{
			public int Frames;

			public void OnFrame() { Frames++; }
		}

		[Fact]
		public void EffectRunsEachFrameFromStartToStopAndNotInAnInactiveSubtree()
		{
			TestUi ui = new TestUi();
			XuiManager manager = Host.Build(ui, "<unityGui><box id='b'/><container active='false'><box id='hidden'/></container></unityGui>");
			Counting effect = new Counting(manager.findById("b"));
			Listener hidden = new Listener();
			manager.findById("hidden").AddFrameListener(hidden);

			effect.Start();
			Host.Idle(ui, 2);
			effect.Stop();
			Host.Idle(ui, 2);

			// Stop adds "end", and the two frames after it add nothing. The listener under the
			// inactive container never gets a frame.
			Assert.Equal(new[] { "start", "frame", "frame", "end" }, effect.Calls);
			Assert.Equal(0, hidden.Frames);
		}

		[Fact]
		public void RotateTurnsAndWiggleMovesThenBothComeBack()
		{
			TestUi ui = new TestUi();
			XComponent box = Host.Build(ui, "<unityGui><box id='b' width='100px' transform-x='100px'/></unityGui>").findById("b");

			XComponentEffects.Rotate(box, 1);
#pragma warning disable 618
			// CS0618 is the warning for using a member marked Obsolete, which Wiggle is.
			XComponentEffects.Wiggle(box);
#pragma warning restore 618
			Host.Idle(ui, 3);
			// After 3 frames the box has turned 20 degrees and has moved 40px right of its start
			// at x 100.
			Assert.Equal(20f, box.RotationAngle);
			Assert.Equal(140f, box.GetX());

			Host.Idle(ui, 80);
			// After 80 more frames both effects are over, and the angle and x are back at 0 and
			// 100. sigmoid(0) is the logistic midpoint, 0.5.
			Assert.Equal(0f, box.RotationAngle);
			Assert.Equal(100f, box.GetX());
			Assert.Equal(0.5f, XComponentEffects.sigmoid(0));
		}

		[Fact]
		public void ManagersAreNumberedAndEachGetsItsFrames()
		{
			TestUi ui = new TestUi();
			XuiManager[] managers = new XuiManager[3];
			Listener[] listeners = new Listener[3];
			for (int i = 0; i < 3; i++) {
				managers[i] = Host.Build(ui, "<unityGui><box id='b'/></unityGui>");
				listeners[i] = new Listener();
				managers[i].findById("b").AddFrameListener(listeners[i]);
			}

			Host.Idle(ui, 1);
			Assert.All(listeners, l => Assert.Equal(1, l.Frames));
			// Managers get indices 0, 1 and 2 in the order they were built, and each one's
			// listener got the one frame.
			Assert.Equal(new[] { 0, 1, 2 }, System.Array.ConvertAll(managers, m => m.Index));

			Assert.True(ui.RemoveGuiManager(managers[0]));
			// Removing the first manager shifts the others down to 0 and 1; Reset then removes all
			// of them.
			Assert.Equal(new[] { 0, 1 }, new[] { managers[1].Index, managers[2].Index });
			ui.Reset();
			Assert.Empty(ui.XuiManagers);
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
			// Each rotation ends at its own component's starting angle: 0 for 'a' and 30 for 'b',
			// set by its rotation attribute.
			Assert.Equal(30f, manager.findById("b").RotationAngle);
		}
	}
}
