// Stand-in for the Unity engine: WWW reading file:// and http:// addresses at once, WWWForm, Ping.
using System;
using System.IO;
using System.Net.Http;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); if (bytes != null) t.LoadImage(bytes); return t; } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://")) { bytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = form?.content };
				HttpResponseMessage response = http.Send(request);
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
		public void Dispose() { }
	}

	// A form posted as multipart data, as the engine does.
	public class WWWForm
	{
		internal readonly MultipartFormDataContent content = new MultipartFormDataContent();
		public void AddField(string fieldName, string value) { content.Add(new StringContent(value), fieldName); }
		public void AddBinaryData(string fieldName, byte[] contents) { content.Add(new ByteArrayContent(contents), fieldName, "file.dat"); }
	}

	// An echo request to the address given (the start points the game's ping target at the game server's host):
	// done when the reply comes, its round trip in milliseconds; an address that does not answer never gets done.
	public sealed class Ping
	{
		readonly System.Threading.Tasks.Task<PingReply> reply;
		public string ip { get; private set; }
		public int time { get { return isDone ? (int)reply.Result.RoundtripTime : -1; } }
		public bool isDone { get { return reply.IsCompletedSuccessfully && reply.Result.Status == IPStatus.Success; } }
		public Ping(string address) { ip = address; reply = new System.Net.NetworkInformation.Ping().SendPingAsync(address); }
	}
}
