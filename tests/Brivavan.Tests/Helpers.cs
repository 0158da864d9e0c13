using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using SplitMediaLabs.StreamingSdk;
using SplitMediaLabs.Xsplit.AddinFramework;
using TranscodingService;

namespace Brivavan.Tests
{
	/// <summary>The transcoding service replacement on a free loopback port, with the add-in pointed at it.</summary>
	internal static class TestService
	{
		private static Server server;
		private static int port;

		public static void Start()
		{
			if (server == null)
			{
				Restart();
			}
		}

		/// <summary>A new service on the same port, expecting apiKey: it knows no token handed out before.</summary>
		public static void Restart(string apiKey = "YOUR_API_KEY")
		{
			if (server == null)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				Environment.SetEnvironmentVariable("BRIVAVANAPIURL", "http://127.0.0.1:" + port + Server.BasePath);
				// A shorter wait for an ingest host that does not resolve than the 30 s default.
				Environment.SetEnvironmentVariable("WOWZADNSENTRYPROPAGATIONWAITTIME", "2000");
			}
			else
			{
				server.Dispose();
			}
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "transcoders.json");
			server = new Server(port, apiKey, File.ReadAllText(data));
			server.Start();
		}
	}

	/// <summary>Drives the windows as a user does, modal ones included.</summary>
	internal static class Ui
	{
		/// <summary>Opens the properties window as the host does: created, given the channel, shown.</summary>
		public static BrivavanProps Open(Channel channel)
		{
			BrivavanProps props = new BrivavanProps();
			props.Channel = channel;
			props.Show();
			Application.DoEvents();
			return props;
		}

		/// <summary>Authorizes the open window with a connection code through the popup.</summary>
		public static void Authorize(BrivavanProps props, string code)
		{
			WhenOpen<AuthPopup>(popup =>
			{
				Find<TextBox>(popup, "txtShortToken").Text = code;
				Click(popup, "btnAuthorize");
			});
			Click(props, "btnAuthorize");
		}

		/// <summary>A channel set up with a connection code and saved, as after the user's OK.</summary>
		public static Channel SavedChannel(string code)
		{
			TestService.Start();
			Channel channel = new Channel();
			BrivavanProps props = Open(channel);
			Authorize(props, code);
			Click(props, "btnOK");
			return channel;
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		public static string Text(Control parent, string name)
		{
			return Find<Control>(parent, name).Text;
		}

		public static void Click(Control parent, string name)
		{
			Find<Button>(parent, name).PerformClick();
		}

		/// <summary>Runs act on the first visible form of type T once it opens, inside its modal loop too, until disposed.</summary>
		public static IDisposable WhenOpen<T>(Action<T> act) where T : Form
		{
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
				if (form != null)
				{
					timer.Dispose();
					act(form);
				}
			};
			timer.Start();
			return timer;
		}
	}

	/// <summary>Reads and closes every host message box while it lives.</summary>
	internal sealed class MessageBoxes : IDisposable
	{
		public readonly List<string> Texts = new List<string>();
		private readonly Timer timer = new Timer { Interval = 50 };

		public MessageBoxes()
		{
			timer.Tick += delegate
			{
				foreach (frmMessageBox box in Application.OpenForms.OfType<frmMessageBox>().Where(f => f.Visible).ToList())
				{
					Texts.Add(Ui.Text(box, "lblMessage"));
					box.Close();
				}
			};
			timer.Start();
		}

		public void Dispose()
		{
			timer.Dispose();
		}
	}
}
