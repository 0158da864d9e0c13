// Stand-in for the broadcaster's add-in framework: the base form of a channel properties window.
// It lays out the controls that add-ins place and hide, localizes them from the add-in's own
// string resources, keeps per-profile settings for the life of the host process, opens the
// host's encoder dialog and runs the OK and Cancel flow. The host's skin is not drawn.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using SplitMediaLabs.StreamingSdk;

namespace SplitMediaLabs.Xsplit.AddinFramework
{
	/// <summary>A properties window for one channel; setting Channel hands it to StreamAuth too.</summary>
	public class ChannelProps : Form
	{
		private Channel channel;
		private StreamAuth streamAuth;

		public Channel Channel
		{
			get { return channel; }
			set
			{
				channel = value;
				if (streamAuth != null)
				{
					streamAuth.Channel = value;
				}
			}
		}

		public StreamAuth StreamAuth
		{
			get { return streamAuth; }
			set
			{
				streamAuth = value;
				if (value != null)
				{
					value.Channel = channel;
				}
			}
		}
	}

	public class ChannelPropsForm1 : ChannelProps
	{
		private static readonly Dictionary<string, object> profileData = new Dictionary<string, object>();

		protected GroupBox grpChannelCustom, grpChannel, grpVideoEncoding, grpAudioEncoding, grpNetworkConnection;
		protected Panel pnlMainBorder, pnlBwTest, pnlNConfigure, pnlNExtra, pnlNBuffer, pnlNResolution, pnlNPreset, pnlNMaxKeyint, pnlNQuality, pnlStrictCBR, pnlNFPS;
		protected FlowLayoutPanel flpStreamDelay, flpMultitrack;
		protected PictureBox pictureBox1, pictureBox2, pbMultitrack;
		protected NumericUpDown numMaxBitrate, numMaxBitrate2, numStreamDelay;
		protected ComboBox cboFlashUserAgent2, cboIngest, cboStreamChannel, cboMode, cboAudioCodec, cboAudioBitrate, cboAudioFormat, cboAdapter;
		protected TextBox txtUsername, txtPassword, txtnumBitrate;
		protected Label lblChannel, lblStreamChannel, lblIngest, lblLiveUsername, lblLivePassword, lblTestBW, lblVersion, lblStreamDelay;
		protected Button btnOK, btnCancel, btnDeleteChannel;
		protected CheckBox chkRecordStream;
		protected LinkLabel lnkSignUpHere;
		private Button btnConfigure;

		protected string _serviceName;
		protected bool programmaticChange;
		private ResourceManager addinStrings;
		private decimal buffer, buffer2;

		public ChannelPropsForm1()
		{
			Text = "Channel Properties";
			BackColor = Color.FromArgb(33, 33, 33);
			ForeColor = Color.White;
			// The small font of the host's skin, so that text fits the add-ins' 13 and 20 pixel rows.
			Font = new Font(FontFamily.GenericSansSerif, 7f);
			ClientSize = new Size(602, 386);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;

			pictureBox1 = Place(this, new PictureBox { SizeMode = PictureBoxSizeMode.Zoom }, 2, 12, 63, 50);
			grpChannelCustom = Place(this, new GroupBox { Text = "Custom", Visible = false }, 71, 11, 519, 42);
			cboFlashUserAgent2 = Place(grpChannelCustom, new ComboBox(), 71, 16, 350, 21);
			grpChannel = Place(this, new GroupBox { Text = "Channel" }, 71, 16, 519, 42);
			lblChannel = Place(grpChannel, new Label { Text = "Channel" }, 5, 19, 66, 20);
			cboStreamChannel = Place(grpChannel, new ComboBox(), 71, 19, 350, 21);
			lblStreamChannel = Place(grpChannel, new Label { Text = "Stream" }, 5, 19, 66, 20);
			lblIngest = Place(grpChannel, new Label { Text = "Ingest" }, 5, 19, 66, 20);
			cboIngest = Place(grpChannel, new ComboBox(), 71, 19, 350, 21);
			lblLiveUsername = Place(grpChannel, new Label { Text = "Username" }, 5, 19, 66, 20);
			txtUsername = Place(grpChannel, new TextBox(), 71, 19, 150, 20);
			lblLivePassword = Place(grpChannel, new Label { Text = "Password" }, 230, 19, 66, 20);
			txtPassword = Place(grpChannel, new TextBox { PasswordChar = '*' }, 300, 19, 120, 20);
			pnlBwTest = Place(grpChannel, new Panel(), 424, 19, 91, 20);
			lblTestBW = Place(pnlBwTest, new Label { Text = "Test" }, 0, 0, 40, 20);
			numMaxBitrate = Place(pnlBwTest, new NumericUpDown { Maximum = 100000, Value = 2500 }, 40, 0, 51, 20);
			txtnumBitrate = Place(pnlBwTest, new TextBox { Visible = false }, 40, 0, 51, 20);
			grpVideoEncoding = Place(this, new GroupBox { Text = "Video encoding" }, 71, 64, 519, 71);
			cboMode = Place(grpVideoEncoding, new ComboBox(), 8, 18, 150, 21);
			numMaxBitrate2 = Place(grpVideoEncoding, new NumericUpDown { Maximum = 100000, Value = 2500 }, 170, 18, 80, 20);
			pictureBox2 = Place(grpVideoEncoding, new PictureBox(), 260, 18, 20, 20);
			pnlNConfigure = Place(grpVideoEncoding, new Panel(), 8, 42, 500, 24);
			btnConfigure = Place(pnlNConfigure, new Button { Text = "Configure..." }, 0, 0, 100, 23);
			foreach (Panel panel in new[] { pnlNExtra = new Panel(), pnlNBuffer = new Panel(), pnlNResolution = new Panel(), pnlNPreset = new Panel(), pnlNMaxKeyint = new Panel(), pnlNQuality = new Panel(), pnlStrictCBR = new Panel(), pnlNFPS = new Panel() })
			{
				Place(pnlNConfigure, panel, 0, 0, 0, 0);
			}
			grpAudioEncoding = Place(this, new GroupBox { Text = "Audio encoding" }, 71, 139, 519, 46);
			cboAudioCodec = Place(grpAudioEncoding, new ComboBox(), 8, 18, 150, 21);
			cboAudioBitrate = Place(grpAudioEncoding, new ComboBox(), 170, 18, 150, 21);
			cboAudioFormat = Place(grpAudioEncoding, new ComboBox(), 330, 18, 150, 21);
			grpNetworkConnection = Place(this, new GroupBox { Text = "Network connection" }, 71, 191, 519, 46);
			cboAdapter = Place(grpNetworkConnection, new ComboBox(), 8, 18, 300, 21);
			chkRecordStream = Place(this, new CheckBox(), 68, 244, 112, 17);
			lblVersion = Place(this, new Label { Text = "Add-in " + GetType().Assembly.GetName().Version }, 478, 244, 110, 13);
			flpMultitrack = Place(this, new FlowLayoutPanel(), 87, 265, 300, 20);
			pbMultitrack = Place(flpMultitrack, new PictureBox(), 0, 0, 16, 16);
			flpStreamDelay = Place(this, new FlowLayoutPanel(), 65, 286, 300, 26);
			lblStreamDelay = Place(flpStreamDelay, new Label { Text = "Stream delay (s)" }, 0, 0, 100, 20);
			numStreamDelay = Place(flpStreamDelay, new NumericUpDown(), 0, 0, 60, 20);
			lnkSignUpHere = Place(this, new LinkLabel(), 71, 323, 200, 13);
			btnDeleteChannel = Place(this, new Button { Text = "Delete" }, 70, 345, 75, 23);
			btnOK = Place(this, new Button { Text = "OK" }, 434, 345, 75, 23);
			btnCancel = Place(this, new Button { Text = "Cancel" }, 515, 345, 75, 23);
			pnlMainBorder = Place(this, new Panel { BorderStyle = BorderStyle.FixedSingle }, 68, 8, 525, 230);
			foreach (FieldInfo field in typeof(ChannelPropsForm1).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			{
				Control control = field.GetValue(this) as Control;
				if (control != null)
				{
					control.Name = field.Name;
				}
			}

			btnOK.Click += delegate
			{
				if (OnBeforeValidate() && ChannelIsValid2())
				{
					Save();
					DialogResult = DialogResult.OK;
					Close();
				}
			};
			btnCancel.Click += delegate
			{
				DialogResult = DialogResult.Cancel;
				Close();
			};
			btnConfigure.Click += delegate { ShowVideoEncodingConfig(); };
			// The desktop's default browser opens the add-in's sign-up page.
			lnkSignUpHere.LinkClicked += delegate { Process.Start("xdg-open", SignUpLinkUrl); };
		}

		private static T Place<T>(Control parent, T control, int x, int y, int width, int height) where T : Control
		{
			control.Bounds = new Rectangle(x, y, width, height);
			parent.Controls.Add(control);
			return control;
		}

		#region what add-ins override

		public virtual Guid _serviceId
		{
			get { return Guid.Empty; }
		}

		public virtual string ProfileId2
		{
			get { return ProfileId; }
		}

		protected virtual string FlashUserAgent
		{
			get { return cboFlashUserAgent2.Text; }
		}

		protected virtual bool UseKbitAudioRate
		{
			get { return false; }
		}

		protected virtual void SetChannelToUi()
		{
			txtUsername.Text = Channel.Username;
			txtPassword.Text = Channel.Password;
		}

		protected virtual bool OnBeforeValidate()
		{
			return true;
		}

		protected virtual bool ChannelIsValid2()
		{
			return true;
		}

		protected virtual void Save()
		{
			Channel.Name = _serviceName;
			Channel.SetRtmpConfig("flashver", FlashUserAgent);
		}

		public virtual IStreamStat CreateStreamMonitor(string channelName)
		{
			return null;
		}

		protected virtual void OnVideoEncodingConfigBeforeShowDialog(VideoEncodingConfig vec)
		{
		}

		#endregion

		public Guid ServiceId
		{
			get { return _serviceId; }
		}

		public string ProfileId
		{
			get { return ServiceId.ToString(); }
		}

		public string UserName
		{
			get { return txtUsername.Text; }
		}

		public Host Host { get; } = new Host();

		protected decimal MaxBitrateToBufferSizeMultiplier
		{
			get { return 2; }
		}

		public bool FetchChannelsOnUsernameInput { get; set; }
		public bool RequiresLogin { get; set; }
		public bool SelectFlashUserAgent { get; set; }
		public string SignUpLinkText { get; set; }
		public string SignUpLinkUrl { get; set; }

		protected override void OnLoad(EventArgs e)
		{
			grpChannelCustom.Visible = SelectFlashUserAgent;
			cboAudioBitrate.Items.AddRange(UseKbitAudioRate ? new object[] { "96", "128", "160" } : new object[] { "96000", "128000", "160000" });
			LocalizeControls(Controls);
			SetChannelToUi();
			base.OnLoad(e);
		}

		/// <summary>The host's network check; this stand-in always finds the port open.</summary>
		protected bool CheckPort443(bool showPrompt)
		{
			return true;
		}

		private void ShowVideoEncodingConfig()
		{
			using (VideoEncodingConfig vec = new VideoEncodingConfig())
			{
				vec.numBuffer.Value = buffer;
				vec.numBuffer2.Value = buffer2;
				OnVideoEncodingConfigBeforeShowDialog(vec);
				if (vec.ShowDialog(this) == DialogResult.OK)
				{
					buffer = vec.numBuffer.Value;
					buffer2 = vec.numBuffer2.Value;
				}
			}
		}

		#region localization from the add-in's own string resources

		private string FindText(string key)
		{
			if (addinStrings == null)
			{
				Assembly addin = GetType().Assembly;
				string name = addin.GetManifestResourceNames().First(n => n.EndsWith(".Properties.Resources.resources"));
				addinStrings = new ResourceManager(name.Substring(0, name.Length - ".resources".Length), addin);
			}
			return addinStrings.GetString(key);
		}

		/// <summary>The add-in's text for key, or the key itself when it has none.</summary>
		public string GetLocalizedText(string key)
		{
			return FindText(key) ?? key;
		}

		/// <summary>Gives each control, and those inside it, the add-in's text named like the control.</summary>
		public void LocalizeControls(Control.ControlCollection controls)
		{
			foreach (Control control in controls)
			{
				string text = FindText(control.Name);
				if (text != null)
				{
					control.Text = text;
				}
				LocalizeControls(control.Controls);
			}
		}

		#endregion

		#region the host's per-profile settings

		public T GetProfileData<T>(string profileId, string key)
		{
			object value;
			lock (profileData)
			{
				return profileData.TryGetValue(profileId + "/" + key, out value) ? (T)value : default(T);
			}
		}

		public void SetProfileData(string profileId, string key, object value)
		{
			lock (profileData)
			{
				profileData[profileId + "/" + key] = value;
			}
		}

		#endregion

		#region the host's skinned-button handlers; the skin is not drawn here

		protected void lbl_MouseDown(object sender, MouseEventArgs e)
		{
		}

		protected void lbl_MouseUp(object sender, MouseEventArgs e)
		{
		}

		protected void lbl_MouseHover(object sender, EventArgs e)
		{
		}

		protected void lbl_MouseLeave(object sender, EventArgs e)
		{
		}

		protected void lbl_Leave(object sender, EventArgs e)
		{
		}

		protected void lbl_Paint(object sender, PaintEventArgs e)
		{
		}

		#endregion
	}
}
