// A stand-in for the Unity engine (UnityEngine): log, screen, time, textures and resources.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	/// <summary>The window's size, set by the host.</summary>
	public static class Screen
	{
		public static int width { get; set; } = 800;
		public static int height { get; set; } = 600;
	}

	/// <summary>Advanced by Player.Frame with a fixed step, so that runs repeat.</summary>
	public static class Time
	{
		public static int frameCount { get; internal set; }
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
	}

	public class Object
	{
		public string name { get; set; }
	}

	public enum TextureFormat { DXT1 }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Takes the size from a PNG's header: width and height at bytes 16 and 20.</summary>
		internal void LoadImage(byte[] png)
		{
			width = BigEndian(png, 16);
			height = BigEndian(png, 20);
		}

		private static int BigEndian(byte[] b, int i)
		{
			return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
		}
	}

	public static class Resources
	{
		/// <summary>Resources/&lt;path&gt;.png beside the program, or null when there is none.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file)) {
				return null;
			}
			Texture2D texture = new Texture2D(0, 0, TextureFormat.DXT1, false);
			texture.name = Path.GetFileNameWithoutExtension(file);
			texture.LoadImage(File.ReadAllBytes(file));
			return texture;
		}
	}
}
