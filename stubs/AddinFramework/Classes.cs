// Stand-in for the broadcaster's add-in framework: its logging, configuration, window and
// control helpers, and the button skin and images it lends to add-ins. The skin draws nothing.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace SplitMediaLabs.Xsplit.AddinFramework
{
	public static class Utils
	{
		public static void LogException(Exception ex, string message)
		{
			WriteToDebugView(message + ": " + ex);
		}

		public static void LogException(string error)
		{
			WriteToDebugView(error);
		}

		public static void LogException(string error, string message)
		{
			WriteToDebugView(message + ": " + error);
		}

		/// <summary>Goes to the debug output, as DebugView shows it.</summary>
		public static void WriteToDebugView(string message)
		{
			Trace.WriteLine(message);
		}

		public static T FromJson<T>(string json)
		{
			return new JavaScriptSerializer().Deserialize<T>(json);
		}
	}

	/// <summary>The broadcaster as an add-in sees it.</summary>
	public class Host
	{
		/// <summary>Set by the host program when its main window opens.</summary>
		public static Form MainForm { get; set; }

		public object CallFunction2(string function)
		{
			if (function == "getmainform")
			{
				return MainForm;
			}
			throw new NotSupportedException(function);
		}
	}
}

namespace SplitMediaLabs.Xsplit.AddinFramework.Classes
{
	public static class StringExtensions
	{
		public static bool IsJson(this string text)
		{
			try
			{
				new JavaScriptSerializer().DeserializeObject(text);
				return true;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}
	}

	public static class StaticClass
	{
		public static bool UseIpV4Only { get; set; }
		public static bool KeepMainWindowAlwaysOnTop { get; set; }

		/// <summary>The environment variable named by name, else the default; key names the same setting in the host's config.</summary>
		public static T CheckConfig<T>(string name, string key, T defaultValue)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? defaultValue : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
	}

	public static class Win32
	{
		public static bool IsWindowTopMost(IntPtr handle)
		{
			Form form = Control.FromHandle(handle) as Form;
			return form != null && form.TopMost;
		}
	}

	/// <summary>Shows the wait cursor until disposed.</summary>
	public class WaitCursor : IDisposable
	{
		private readonly Cursor previous = Cursor.Current;

		public WaitCursor()
		{
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			Cursor.Current = previous;
		}
	}
}

namespace SplitMediaLabs.Xsplit.AddinFramework.Properties
{
	/// <summary>The framework's button images: blank, in the dark grey of its buttons.</summary>
	public static class Resources
	{
		public static Bitmap button_bg
		{
			get { return Blank(); }
		}

		public static Bitmap command_button
		{
			get { return Blank(); }
		}

		private static Bitmap Blank()
		{
			Bitmap bitmap = new Bitmap(1, 1);
			bitmap.SetPixel(0, 0, Color.FromArgb(64, 64, 64));
			return bitmap;
		}
	}
}

namespace RCM
{
	/// <summary>The push button skin: keeps the buttons it is given and the graphic, and paints nothing.</summary>
	public class cButton : IDisposable
	{
		private readonly List<IntPtr> buttons = new List<IntPtr>();

		public cButton(IntPtr parentHandle)
		{
		}

		public Bitmap PushbuttonGraphic { get; set; }

		public void Add(IntPtr buttonHandle)
		{
			buttons.Add(buttonHandle);
		}

		public void Remove(IntPtr buttonHandle)
		{
			buttons.Remove(buttonHandle);
		}

		public void Dispose()
		{
			buttons.Clear();
		}
	}
}

namespace XSplit.ControlLibrary
{
	public class BorderlessTextField : TextBox
	{
		public BorderlessTextField()
		{
			BorderStyle = BorderStyle.None;
		}
	}
}
