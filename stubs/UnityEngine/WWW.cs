// Stand-in for the Unity engine's WWW: a GET over HTTP with .NET's own client (which honours the
// HTTP_PROXY setting), or a local file for file:// URLs. A coroutine that yields it waits until it
// is done; the frames run on meanwhile. A texture is a blank placeholder named by the URL.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		public readonly string url;
		// Read at each request: .NET's own proxy setting is read once a process.
		readonly string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
		readonly Task task;
		byte[] bytes;
		string failure;

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(Fetch);
		}

		async Task Fetch()
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes(url.Substring("file://".Length));
					return;
				}
				using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new System.Net.WebProxy(proxy) }) { Timeout = TimeSpan.FromSeconds(10) })
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					else
						bytes = await response.Content.ReadAsByteArrayAsync();
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		/// <summary>Asked once a frame; a pending request holds the frame for at most 20 ms.</summary>
		public bool isDone
		{
			get { return task.IsCompleted || task.Wait(20); }
		}

		public string error
		{
			get { return isDone ? failure : null; }
		}

		public string text
		{
			get { return isDone && bytes != null ? System.Text.Encoding.UTF8.GetString(bytes) : string.Empty; }
		}

		public Texture2D texture
		{
			get { return isDone && bytes != null && bytes.Length > 0 ? new Texture2D(url) : null; }
		}
	}
}
