// Stand-in for the cloud transcoding service: a small working replacement of the REST API that
// the add-in's Api calls, on HttpListener at 127.0.0.1. It keeps its transcoders, the access
// tokens it hands out and the transcoders' states in memory; a restart forgets the tokens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace TranscodingService
{
	public class Server : IDisposable
	{
		public const string BasePath = "/api/v1/token/transcoders/";

		/// <summary>How long a started transcoder reports "starting" before "started".</summary>
		public static readonly TimeSpan StartUpTime = TimeSpan.FromSeconds(1);

		private class Transcoder
		{
			public Dictionary<string, object> Settings;
			public string State = "stopped";
			public DateTime StartRequested;

			public string CurrentState
			{
				get { return State == "starting" && DateTime.UtcNow - StartRequested >= StartUpTime ? "started" : State; }
			}
		}

		private readonly JavaScriptSerializer json = new JavaScriptSerializer();
		private readonly HttpListener listener = new HttpListener();
		private readonly string apiKey;
		private readonly Dictionary<string, Transcoder> byConnectionCode = new Dictionary<string, Transcoder>();
		private readonly Dictionary<string, Transcoder> byAccessToken = new Dictionary<string, Transcoder>();

		/// <param name="transcodersJson">The data file: an array of transcoders, each with its connection_code.</param>
		public Server(int port, string apiKey, string transcodersJson)
		{
			this.apiKey = apiKey;
			foreach (Dictionary<string, object> settings in json.Deserialize<List<Dictionary<string, object>>>(transcodersJson))
			{
				string code = (string)settings["connection_code"];
				settings.Remove("connection_code");
				byConnectionCode[code] = new Transcoder { Settings = settings };
			}
			listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}{1}", port, BasePath));
		}

		public void Start()
		{
			listener.Start();
			new Thread(Serve) { IsBackground = true, Name = "TranscodingService" }.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}

		private void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception) when (!listener.IsListening)
				{
					return;
				}
				try
				{
					int status = 200;
					object body = Handle(context.Request, ref status);
					byte[] bytes = Encoding.UTF8.GetBytes(json.Serialize(body));
					context.Response.StatusCode = status;
					context.Response.ContentType = "application/json";
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
				catch (ObjectDisposedException)
				{
					// HttpListener has already answered this request itself, as it does a POST without a length.
				}
			}
		}

		/// <summary>Answers one call under BasePath: {code}/validate, {token}, {token}/state, {token}/start, {token}/stop.</summary>
		private object Handle(HttpListenerRequest request, ref int status)
		{
			if (request.Headers["wsc-api-key"] != apiKey)
			{
				status = 401;
				return Error("the wsc-api-key header is missing or holds the wrong API key");
			}
			string[] path = request.Url.AbsolutePath.Substring(BasePath.Length).Split('/').Select(Uri.UnescapeDataString).ToArray();
			string call = request.HttpMethod + " " + (path.Length > 1 ? path[1] : "");
			Transcoder transcoder;
			if (call == "POST validate")
			{
				if (!byConnectionCode.TryGetValue(path[0], out transcoder))
				{
					status = 404;
					return Error("unknown connection code");
				}
				string token = Guid.NewGuid().ToString("N");
				byAccessToken[token] = transcoder;
				return new { access_token = token };
			}
			if (!byAccessToken.TryGetValue(path[0], out transcoder))
			{
				status = 404;
				return Error("unknown access token");
			}
			switch (call)
			{
				case "GET ":
					Dictionary<string, object> settings = new Dictionary<string, object>(transcoder.Settings);
					settings["state"] = transcoder.CurrentState;
					return new { transcoder = settings };
				case "GET state":
					return new { state = transcoder.CurrentState };
				case "POST start":
					if (transcoder.CurrentState == "stopped")
					{
						transcoder.State = "starting";
						transcoder.StartRequested = DateTime.UtcNow;
					}
					return new { state = transcoder.CurrentState };
				case "POST stop":
					transcoder.State = "stopped";
					return new { state = transcoder.CurrentState };
			}
			status = 404;
			return Error("no such call");
		}

		private static object Error(string message)
		{
			return new { error = message };
		}
	}
}
