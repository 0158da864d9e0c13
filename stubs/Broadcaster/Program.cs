// Stand-in for the broadcaster, the host program that loads the add-in. It does the host's part
// and no more: it sets up outputs with the add-in's properties window, goes live through the
// add-in's StreamAuth, polls its monitor and stops. There is no encoding and no RTMP connection:
// the streaming engine is not rebuilt.
// Usage: Broadcaster.exe [path of the add-in's dll], by default Brivavan.dll beside it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SplitMediaLabs.Xsplit.AddinFramework;

namespace Broadcaster
{
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			string path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Brivavan.dll");
			Type propsType = Assembly.LoadFrom(path).GetTypes().Single(t => t.IsSubclassOf(typeof(ChannelPropsForm1)));
			Application.EnableVisualStyles();
			Application.Run(new MainWindow(propsType));
		}
	}
}
