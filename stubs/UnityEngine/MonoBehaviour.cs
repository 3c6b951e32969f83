// A stand-in for the Unity engine (UnityEngine): behaviours, coroutines, web requests and the
// frame loop that the engine runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class MonoBehaviour : Object
	{
		private List<IEnumerator> coroutines = new List<IEnumerator>();

		/// <summary>Runs the routine to its first yield; Player.Frame resumes it once a frame.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) {
				coroutines.Add(routine);
			}
		}

		/// <summary>Calls the behaviour's method of that name, public or private.</summary>
		public void SendMessage(string methodName)
		{
			for (Type t = GetType(); t != null; t = t.BaseType) {
				MethodInfo method = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null) {
					method.Invoke(this, null);
					return;
				}
			}
		}

		internal void ResumeCoroutines()
		{
			foreach (IEnumerator routine in coroutines.ToArray()) {
				bool waiting = routine.Current is WaitForSeconds wait ? Time.time < wait.until
					: routine.Current is WWW www && !www.isDone;
				if (!waiting && !routine.MoveNext()) {
					coroutines.Remove(routine);
				}
			}
		}
	}

	public class WaitForSeconds
	{
		internal float until;

		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	/// <summary>Fetches the URL with HttpClient; a coroutine that yields it waits until it is done.</summary>
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly Task fetch;
		private byte[] bytes;

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return fetch.IsCompleted; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			this.url = url;
			fetch = Fetch();
		}

		private async Task Fetch()
		{
			try {
				using (HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false)) {
					if (response.IsSuccessStatusCode) {
						bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					} else {
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }
	}

	/// <summary>The engine's frame loop, which the host drives one frame at a time.</summary>
	public static class Player
	{
		private static Vector2 lastMousePosition;

		/// <summary>
		/// Advances Time, makes the event current (an idle Repaint at the last mouse position when
		/// it is null), sets Input from it, then sends Update, resumes the coroutines and sends
		/// OnGUI.
		/// </summary>
		public static void Frame(MonoBehaviour behaviour, Event e)
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Event.current = e ?? new Event { type = EventType.Repaint, mousePosition = lastMousePosition };
			lastMousePosition = Event.current.mousePosition;
			Input.Set(Event.current);
			behaviour.SendMessage("Update");
			behaviour.ResumeCoroutines();
			behaviour.SendMessage("OnGUI");
		}
	}
}
