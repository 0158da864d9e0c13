// Stand-in for the broadcaster: its main window, with the add-in's menu entry, the outputs set up
// through it, and going live, monitoring and stopping on the selected output.
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SplitMediaLabs.StreamingSdk;
using SplitMediaLabs.Xsplit.AddinFramework;

namespace Broadcaster
{
	internal class MainWindow : Form
	{
		/// <summary>One go-live: the add-in's properties instance that runs it, and its monitor once live.</summary>
		private class LiveStream
		{
			public ChannelPropsForm1 Props;
			public StartStreamArgs Args;
			public IStreamStat Monitor;
		}

		private readonly Type propsType;
		private readonly string menuName;
		private readonly ListBox lstOutputs = new ListBox { Name = "lstOutputs", Bounds = new Rectangle(10, 35, 440, 180) };
		private readonly Label lblStatus = new Label { Name = "lblStatus", Bounds = new Rectangle(10, 225, 560, 110), Text = "Not live." };
		private readonly System.Windows.Forms.Timer monitorTimer = new System.Windows.Forms.Timer { Interval = 3000 };
		private LiveStream stream;

		public MainWindow(Type propsType)
		{
			this.propsType = propsType;
			menuName = (string)Static("MenuName");
			Host.MainForm = this;
			Text = "Broadcaster (stand-in)";
			ClientSize = new Size(580, 340);

			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem outputs = new ToolStripMenuItem("Outputs");
			outputs.DropDownItems.Add(new ToolStripMenuItem("Set up " + menuName, (Image)Static("ServiceIcon"), delegate { SetUp(new Channel()); }));
			menu.Items.Add(outputs);
			lstOutputs.DisplayMember = "DisplayName";
			lstOutputs.DoubleClick += delegate { Edit(); };
			Button btnEdit = new Button { Text = "Edit", Bounds = new Rectangle(460, 35, 110, 25) };
			btnEdit.Click += delegate { Edit(); };
			Button btnGoLive = new Button { Text = "Go live", Bounds = new Rectangle(460, 70, 110, 25) };
			btnGoLive.Click += delegate { GoLive(); };
			Button btnStop = new Button { Text = "Stop", Bounds = new Rectangle(460, 105, 110, 25) };
			btnStop.Click += delegate { StopStream(); };
			monitorTimer.Tick += delegate { CheckStream(); };
			Controls.AddRange(new Control[] { lstOutputs, btnEdit, btnGoLive, btnStop, lblStatus, menu });
			MainMenuStrip = menu;
		}

		private object Static(string name)
		{
			return propsType.GetField(name).GetValue(null);
		}

		private ChannelPropsForm1 CreateProps(Channel channel)
		{
			ChannelPropsForm1 props = (ChannelPropsForm1)Activator.CreateInstance(propsType);
			props.Channel = channel;
			return props;
		}

		/// <summary>Opens the properties window for the output; after OK it is listed by its display name.</summary>
		private void SetUp(Channel channel)
		{
			using (ChannelPropsForm1 props = CreateProps(channel))
			{
				if (props.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
			}
			propsType.GetMethod("SetChannelDisplayName").Invoke(null, new object[] { menuName, channel, false });
			int index = lstOutputs.Items.IndexOf(channel);
			if (index < 0)
			{
				lstOutputs.Items.Add(channel);
			}
			else
			{
				lstOutputs.Items[index] = channel;
			}
		}

		private void Edit()
		{
			Channel channel = lstOutputs.SelectedItem as Channel;
			if (channel != null)
			{
				SetUp(channel);
			}
		}

		/// <summary>Asks the add-in for the stream on a worker thread, as going live may wait for its service.</summary>
		private void GoLive()
		{
			Channel channel = lstOutputs.SelectedItem as Channel;
			if (channel == null || stream != null)
			{
				return;
			}
			LiveStream starting = stream = new LiveStream { Args = new StartStreamArgs(channel) };
			lblStatus.Text = "Going live on " + channel.DisplayName + "...";
			new Thread(delegate ()
			{
				starting.Props = CreateProps(channel);
				bool live = starting.Props.StreamAuth.GetRtmp(starting.Args);
				BeginInvoke((MethodInvoker)delegate { AfterGoLive(starting, live); });
			}) { IsBackground = true }.Start();
		}

		private void AfterGoLive(LiveStream started, bool live)
		{
			if (started != stream)
			{
				return;
			}
			Channel channel = started.Args.Channel;
			if (!live)
			{
				stream = null;
				lblStatus.Text = "Not live.";
				if (!started.Args.Cancel && started.Args.Exception != null)
				{
					frmMessageBox.Show(started.Args.Exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					ShowMessageException error = started.Args.Exception as ShowMessageException;
					if (error != null && error.EditChannel)
					{
						SetUp(channel);
					}
				}
				return;
			}
			// What the streaming engine would publish to; it is not rebuilt, so nothing is sent.
			lblStatus.Text = string.Format("Live on {0}\r\nRTMP URL: {1}\r\nStream name: {2}\r\n{3}", channel.DisplayName, channel.RtmpUrl, channel.StreamName,
				string.Join("\r\n", channel.RtmpConfig.Select(setting => setting.Key + ": " + setting.Value)));
			started.Monitor = started.Props.CreateStreamMonitor(channel.Name);
			if (started.Monitor != null)
			{
				monitorTimer.Start();
			}
		}

		private void CheckStream()
		{
			bool stopStream;
			stream.Monitor.CheckStreamStatus(out stopStream);
			if (stopStream)
			{
				StopStream();
			}
		}

		/// <summary>Stops the stream, or a go-live still waiting, and lets the add-in follow up.</summary>
		private void StopStream()
		{
			LiveStream stopping = stream;
			if (stopping == null || stopping.Props == null)
			{
				return;
			}
			stream = null;
			monitorTimer.Stop();
			lblStatus.Text = "Not live.";
			stopping.Props.StreamAuth.OnBeforeStreamStop(stopping.Args);
			stopping.Props.StreamAuth.OnAfterStreamStop(stopping.Args);
		}
	}
}
