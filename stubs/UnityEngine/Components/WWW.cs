// Stand-in for the Unity engine (WWW): fetches its URL for real with System.Net.Http on a background task; a coroutine yielding it waits until the download is done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient http = new HttpClient();
		volatile bool done;
		byte[] data = new byte[0];
		string err;
		public WWW(string url)
		{
			var u = url.Contains("://") ? url : "http://" + url;
			Task.Run(async () =>
			{
				try
				{
					using var r = await http.GetAsync(u);
					data = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) err = $"{(int)r.StatusCode} {r.ReasonPhrase}";
				}
				catch (Exception e) { err = e.InnerException?.Message ?? e.Message; }
				done = true;
			});
		}
		public bool isDone => done;
		public override bool keepWaiting => !done;
		public string error => done ? err : null;
		public string text => done ? new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd() : "";
	}
}
