// Stand-in for the cloud transcoding service: starts the replacement REST API on this machine.
// Usage: TranscodingService.exe [--port N] [--api-key KEY], or BRIVAVAN_SERVICE_PORT and
// BRIVAVAN_SERVICE_API_KEY; the transcoders come from transcoders.json beside it.
using System;
using System.IO;
using System.Threading;

namespace TranscodingService
{
	internal static class Program
	{
		private static void Main(string[] args)
		{
			int port = int.Parse(Option(args, "--port", "BRIVAVAN_SERVICE_PORT", "8090"));
			string apiKey = Option(args, "--api-key", "BRIVAVAN_SERVICE_API_KEY", "YOUR_API_KEY");
			string data = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "transcoders.json"));
			using (Server server = new Server(port, apiKey, data))
			{
				server.Start();
				Console.WriteLine("Transcoding service replacement at http://127.0.0.1:{0}{1}", port, Server.BasePath);
				Thread.Sleep(Timeout.Infinite);
			}
		}

		private static string Option(string[] args, string name, string variable, string defaultValue)
		{
			int index = Array.IndexOf(args, name);
			if (index >= 0 && index + 1 < args.Length)
			{
				return args[index + 1];
			}
			return Environment.GetEnvironmentVariable(variable) ?? defaultValue;
		}
	}
}
