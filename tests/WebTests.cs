/*
 * Loads layouts, includes and pictures both from Resources and from a local WebServer. Downloads
 * finish in their own time, so tests run frames through Host.Until until the awaited result
 * appears. Every picture is the 200 by 100 wide.png, which the server also sends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace Welrarel.Tests
{
	/// <summary>Layouts, includes and pictures from Resources and from a web server on this machine.</summary>
	public class WebTests
	{
		private static readonly byte[] Wide = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "pictures", "wide.png"));

		private static WebServer Serve()
		{
			return new WebServer(new Dictionary<string, byte[]> {
				{ "panel.xml", Encoding.UTF8.GetBytes("<unityGui><button id='inner'/></unityGui>") },
				{ "wide.png", Wide } });
		}

		[Fact]
		public void LayoutFromAUrlIsBuiltOnceDownloaded()
		{
			using (WebServer server = Serve()) {
				TestUi ui = new TestUi();
				XuiManager manager = new XuiManager(ui, server.Url + "panel.xml");
				// The manager has no root until the download arrives and the layout is built.
				Assert.Null(manager.RootComponent);

				Host.Until(ui, () => ui.Inits == 1);

				Assert.IsType<XButton>(manager.findById("inner"));
			}
		}

		[Fact]
		public void LayoutFromAFailingUrlLogsTheWarningAndBuildsNothing()
		{
			using (WebServer server = Serve()) {
				TestUi ui = new TestUi();
				XuiManager manager = null;

				Host.Logged(log => {
					manager = new XuiManager(ui, server.Url + "missing.xml");
					// The condition reads the captured log while frames run, until the 404 warning
					// for this path appears.
					Host.Until(ui, () => log.ToString().Contains("Could not load url 404 Not Found:\n" + server.Url + "missing.xml"));
				});

				Assert.Null(manager.RootComponent);
				Assert.Equal(0, ui.Inits);
			}
		}

		[Fact]
		public void IncludeOfAUrlPutsItsComponentsIntoTheInclude()
		{
			using (WebServer server = Serve()) {
				TestUi ui = new TestUi();
				XuiManager manager = Host.Build(ui, "<unityGui><include id='inc' path='" + server.Url + "panel.xml'/></unityGui>");

				Host.Until(ui, () => manager.findById("inner") != null);

				Assert.Same(manager.findById("inc"), manager.findById("inner").Parent);
			}
		}

		[Theory]
		[InlineData("", 200, 100)]
		[InlineData("width='50px'", 50, 25)]
		[InlineData("height='50px'", 100, 50)]
		public void ImageTakesThePicturesSizeOrKeepsItsAspectRatio(string size, float width, float height)
		{
			// With no size, the image takes the picture's 200 by 100. One given side sets the
			// other by the 2:1 ratio, so width 50 gives height 25 and height 50 gives width 100.
			XComponent image = Host.Build(new TestUi(), "<unityGui><image id='i' path='pictures/wide' " + size + "/></unityGui>").findById("i");

			Assert.Equal(width, image.GetTotalWidth());
			Assert.Equal(height, image.GetTotalHeight());
		}

		[Fact]
		public void MissingPictureLogsAWarningAndBackgroundComesFromResources()
		{
			XuiManager manager = null;
			// The missing path none only logs a warning, and the rest of the layout still builds.
			string log = Host.Logged(_ => manager = Host.Build(new TestUi(), "<unityGui><image path='none'/><box id='b' background='pictures/wide'/></unityGui>"));

			Assert.Contains("Could not find 'none'", log);
			// A background path that is not a URL loads from Resources under the texture name
			// wide.
			Assert.Equal("wide", manager.findById("b").Background.name);
		}

		[Fact]
		public void ImageAndBackgroundFromAUrlGetThePictureOnceDownloaded()
		{
			using (WebServer server = Serve()) {
				TestUi ui = new TestUi();
				XuiManager manager = Host.Build(ui, "<unityGui><image id='i' path='" + server.Url + "wide.png'/><box id='b' background='" + server.Url + "wide.png/'/></unityGui>");

				// Both components pick up the downloaded picture after it arrives: the image then
				// measures 200 wide and the background 100 high.
				Host.Until(ui, () => manager.findById("i").GetTotalWidth() == 200 && manager.findById("b").Background.height == 100);
			}
		}
	}
}
