using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The engine stand-in holds static state (time, input, the current event), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welrarel.Tests
{
	/// <summary>A game's implementation: it records what the library hands it.</summary>
	public class TestUi : Xui_implementation
	{
		public int Inits;
		public List<XActionEvent> Events = new List<XActionEvent>();
		public ArrayList Items { get; set; } = new ArrayList { new Item("a"), new Item("b"), new Item("c") };
		public XNode Tree { get; set; }

		public ArrayList Pair() { return new ArrayList { new Item("x"), new Item("y") }; }

		public override void InitXui(XuiManager manager) { Inits++; }

		public void OnAction_ok(XActionEvent evt) { Events.Add(evt); }

		public void OnAction_fail(XActionEvent evt) { throw new InvalidOperationException("the handler failed"); }
	}

	/// <summary>An item of the lists handed to dynamic containers.</summary>
	public class Item
	{
		public Item(string name) { Name = name; }

		public string Name { get; set; }

		public string Shout() { return Name.ToUpper(); }
	}

	public static class Host
	{
		/// <summary>Builds the layout string on the implementation and registers the manager.</summary>
		public static XuiManager Build(TestUi ui, string xml)
		{
			XuiManager manager = new XuiManager(ui, xml, false);
			ui.StartXuiManager(manager);
			return manager;
		}

		public static void Frame(TestUi ui, EventType type, Vector2 at, int button = 0)
		{
			Player.Frame(ui, new Event { type = type, mousePosition = at, button = button });
		}

		public static void Idle(TestUi ui, int frames)
		{
			for (int i = 0; i < frames; i++) {
				Player.Frame(ui, null);
			}
		}

		/// <summary>A press and a release at the point, after the first frames in which buttons ignore clicks.</summary>
		public static void Click(TestUi ui, Vector2 at, int button = 0)
		{
			Idle(ui, 5);
			Frame(ui, EventType.MouseDown, at, button);
			Frame(ui, EventType.MouseUp, at, button);
		}

		/// <summary>Runs frames until the condition holds, as a download finishes in its own time.</summary>
		public static void Until(TestUi ui, Func<bool> condition)
		{
			for (int i = 0; i < 500 && !condition(); i++) {
				Player.Frame(ui, null);
				Thread.Sleep(10);
			}
			Assert.True(condition());
		}

		public static void At(float x, float y, XComponent component)
		{
			Assert.Equal(x, component.GetX(), 3);
			Assert.Equal(y, component.GetY(), 3);
		}

		/// <summary>What the action writes to the console, where the engine's log goes; the action may read it as it goes.</summary>
		public static string Logged(Action<StringWriter> action)
		{
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try {
				action(log);
			} finally {
				Console.SetOut(console);
			}
			return log.ToString();
		}
	}

	/// <summary>Serves files on 127.0.0.1 at a free port; any other path answers 404.</summary>
	public class WebServer : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly Dictionary<string, byte[]> files;
		public readonly string Url;

		public WebServer(Dictionary<string, byte[]> files)
		{
			this.files = files;
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(Url);
			listener.Start();
			Task.Run(Serve);
		}

		private async Task Serve()
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = await listener.GetContextAsync();
				} catch (Exception) {
					return;
				}
				if (files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out byte[] body)) {
					context.Response.OutputStream.Write(body, 0, body.Length);
				} else {
					context.Response.StatusCode = 404;
				}
				context.Response.Close();
			}
		}

		public void Dispose() { listener.Close(); }
	}
}
