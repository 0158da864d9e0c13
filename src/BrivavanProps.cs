using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using SplitMediaLabs.StreamingSdk;
using SplitMediaLabs.Xsplit.AddinFramework;
using Brivavan.Properties;
using XSplit.ControlLibrary;
using System.ComponentModel;
using System.Linq;

namespace Brivavan
{
	using PropsForm = BrivavanProps;

	public partial class BrivavanProps : ChannelPropsForm1
	{
		#region Service constants

		public static string ServiceName = "Brivavan";
		public static string MenuName = "Brivavan Streaming Cloud";
		public static System.Drawing.Bitmap ServiceIcon = Brivavan.Properties.Resources.menu_icon_brivavan;

		#endregion

		#region Accessors

		/// <summary>override getter</summary>
		public override Guid _serviceId { get { return new Guid("3B449F99-7156-4CA6-A297-51E4D07F225C"); } }

		/// <summary>Unique id for saving profile-specific settings. Overrides the service id.</summary>
		public string ProfileId {
			get {
				// The id is the service id alone when no BrivavanAuth exists, and the service id
				// plus the stream name once it does, since string concatenation treats null as
				// empty.
				return this.ServiceId + (auth != null ? Channel.StreamName : null);
			}
		}

		/// <summary>combines userName with serviceId, which we don't want, as it might cause confusion</summary>
		internal string ProfileIdOld{ get{ return this.ServiceId + UserName; }}

		#endregion

		#region Attributes

		/// <summary>Authentication class, deals with token authentication logic</summary>
		internal BrivavanAuth auth;

		/// <summary>the vec is cached here when the VEC form launches</summary>
		private VideoEncodingConfig custVec;

		#endregion

		#region Constructor
		public BrivavanProps()
		{
			InitializeComponent();
			// The usage mode is checked after InitializeComponent so the designer never creates a
			// BrivavanAuth or rewires btnAuthorize; DesignMode is still false in a constructor.
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) {
				return;
			}
			InitializeCustomUIElements();
			
			this._serviceName = ServiceName;

			// The same BrivavanAuth instance is assigned to both StreamAuth and auth, so base-class
			// authentication and this form act on one shared state.
			this.StreamAuth = this.auth = new BrivavanAuth(this);
		}

		#endregion

		#region helpers

		/// <summary>
		/// Convenience wrapper for base.GetLocalizedText method. Takes StringKey argument
		/// </summary>
		internal string GetLocalizedText(StringKey key)
		{
			return this.GetLocalizedText(key.Value);
		}

		/// <summary>simplified error message box</summary>
		internal void ShowError(StringKey key)
		{
			var txt = GetLocalizedText(key);
			frmMessageBox.Show(txt, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>simplified error message box</summary>
		internal void ShowError(string message)
		{
			frmMessageBox.Show(message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		#endregion



		#region override functions

		protected override void OnLoad(EventArgs e)
		{
			// programmaticChange stays true from load until the form is shown, so any port check
			// or auth refresh in that window runs without the error prompts meant for user
			// actions.
			programmaticChange = true;
			base.OnLoad(e);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			programmaticChange = false;
		}


		/// <summary>
		/// Sets the flash user agent
		/// </summary>
		protected override string FlashUserAgent{ get{ return "FMLE/3.0"; } }


		protected override void SetChannelToUi()
		{

			auth.LoadTokenCredentials();


			try {
				// check for port 443
				bool isPort443Open = true;

				// During load the port check is posted with BeginInvoke and its result is ignored,
				// so isPort443Open stays true and base.SetChannelToUi still runs.
				if (programmaticChange) {
					//base.FetchChannelsOnUsernameInput can pop up 8080 port messages in certain conditions
					//within this framework, delaying causes the message to popup in the correct scenario
					this.BeginInvoke((MethodInvoker) (() => base.CheckPort443(true)));
				}
				else {
					isPort443Open = base.CheckPort443(true);
				}

				if ( ! isPort443Open) {
					return;
				}

				// finished
				base.SetChannelToUi();
			}
			catch (Exception ex) {
				// authentication problems occurred like token deremission bc of inactivity exceedance,
				// clear the token in this case, so new authentication is possible
				auth.Deauthorize();
				// Any exception clears the saved token first so the user can authorize again, then
				// shows the message.
				ShowError(ex.Message);
			}
			finally {
				// The authorize button and transcoder text are refreshed on every path, including
				// the early return when the port is closed.
				this.RefreshUIAuthorizedState();
			}
		}

		private void LoadSettings()
		{
			RefreshUIAuthorizedState();
		}


		/// <summary> Check if port 443 open. Used externally before authentication takes place. Launches a prompt to fix. </summary>
		/// <returns><c>true</c>, if port 443 open, <c>false</c> otherwise.</returns>
		/// <param name="showPromptIfClosed">If set to <c>true</c> show prompt if closed.</param>
		internal bool CheckPort443Internal(bool showPromptIfClosed)
		{
			return base.CheckPort443(showPromptIfClosed);
		}


		protected override bool OnBeforeValidate()
		{
			// can be used to verify settings before save

			// check if used port is open
			bool isPort443Open = this.CheckPort443(true);
			
			// port okay?
			if (isPort443Open) {
				// don't allow saving without successful authorization / token
				if (string.IsNullOrEmpty(txtTranscoder.Text)) {
					// An empty transcoder field means RefreshUIAuthorizedState never filled it, so
					// saving is blocked and focus moves to the authorize button.
					ShowError(StringKey.msgAuthorizeRequired);
					btnAuthorize.Focus();
					return false;
				}

				// also check whether we are still logged in, which could be changed by a different action, and we want to fail validation
				if ( ! auth.CheckAuthorizationState()) {
					// The state is checked again here because the token may have expired or been
					// revoked after the dialog opened.
					btnAuthorize.Focus();
					return false;
				}
			}

			return isPort443Open;
		}

		protected override bool ChannelIsValid2()
		{
			// return false if stream name or server empty
			return !(string.IsNullOrWhiteSpace(Channel.RtmpUrl) || string.IsNullOrWhiteSpace(Channel.StreamName));
		}


		protected override void Save()
		{
			base.Save();
			// base.Save runs first, and this name then replaces whatever name it set, e.g.
			// "Brivavan - MyShow (1234)".
			Channel.Name = string.Format("{0} - {1} ({2})", ServiceName, auth.Channelname, auth.ChannelId);
			// windowstitle = servicename - channelname (channelid)
			auth.SaveProfileData();
		}


		/// <summary>
		/// Overrides the Channel.DisplayName. This is what’s shown in XSplit’s stream menu.
		/// </summary>
		/// <param name="menuName">Menu name</param>
		/// <param name="channel">Channel</param>
		/// <param name="escapeAmpersand">If set to <c>true</c> escape ampersand.</param>
		public static void SetChannelDisplayName (String menuName, Channel channel, bool escapeAmpersand)
	 	{
			// menuName and escapeAmpersand are ignored, so the menu shows Channel.Name exactly as
			// Save built it.
			channel.DisplayName = channel.Name;
		}
		#endregion


		#region custom functions

		/// <summary>
		/// Extend showing of this form to handle further custon UI elements
		/// </summary>
		private void InitializeCustomUIElements()
		{
			//Other buttons
			SetDefaultButtonBehavior(btnAuthorize);

		}


		/// <summary>
		/// Sets the default button behavior that SDK already have.
		/// Can be used with buttons that need to have the same
		/// behaviors as the OK and Cancel button and defaults too
		/// </summary>
		/// <param name="button">Button</param>
		private void SetDefaultButtonBehavior(Control button)
		{

			button.BackgroundImage = SplitMediaLabs.Xsplit.AddinFramework.Properties.Resources.button_bg;

			button.MouseDown += lbl_MouseDown;
			button.Leave += lbl_Leave;
			button.MouseHover += lbl_MouseHover;
			button.MouseLeave += lbl_MouseLeave;
			button.MouseUp += lbl_MouseUp;
			button.Paint += lbl_Paint;

			//Replace the click (if exist) then add new handler
			RemoveClickEvent(button as Button);

			//Call the Authorize method 
			button.Click += new System.EventHandler(btnAuthorize_Click);
		}




		/// <summary>
		/// Removes the click event of a button and remove it from the memory
		/// </summary>
		/// <param name="b">The button to remove the event from</param>
		private void RemoveClickEvent(Button b)
		{
			// Reflection reads the private static EventClick key (ClickEvent under Mono) and the
			// protected Events list of Control, because Click handlers cannot be removed from
			// outside without a reference to them.
			object key = (typeof(Control)
				.GetField("EventClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
				?? typeof(Control).GetField("ClickEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
				.GetValue(b);
			EventHandlerList events = (EventHandlerList)b.GetType()
				.GetProperty("Events", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(b, null);
			events.RemoveHandler(key, events[key]);
		}

		private void btnAuthorize_Click(object sender, EventArgs e)
		{
			ToggleAuthorization();
		}

		private void ToggleAuthorization()
		{
			var wasAuthenticated = auth.HasSavedAuthentication;

			// toggle authenticated state
			auth.ToggleAuthentication();

			// The UI refreshes only when toggling actually changed the saved state, e.g. not when
			// the user cancels authorization.
			if (wasAuthenticated != auth.HasSavedAuthentication) {
				// change in state
				RefreshUIAuthorizedState();
			}
		}

		/// <summary>
		/// Change UI authorization elements
		/// </summary>
		private void RefreshUIAuthorizedState()
		{
			ShowMessageException ex;
			bool authenticated;
			
			if (auth.HasSavedAuthentication) {
				// A failed check with a null exception leaves the token in place; only a reported
				// error deauthorizes.
				authenticated = auth.AuthenticateUser(out ex);
				if (!authenticated && ex != null) {
					// deauthorize
					if (! programmaticChange) {
						ShowError(ex.Message);
					}
					auth.Deauthorize();
				}
			}
			
			if (auth.HasSavedAuthentication) {
				txtTranscoder.Text = auth.Channelname;
				btnAuthorize.Text = GetLocalizedText(StringKey.lblDeauthorize);
			}
			else {
				txtTranscoder.Text = GetLocalizedText(StringKey.lblClickAuthorize);
				btnAuthorize.Enabled = true;
				btnAuthorize.Text = GetLocalizedText(StringKey.lblAuthorize);
			}
		}

		internal void WriteToDebugView(string msg)
		{
			Utils.WriteToDebugView(msg);
		}

		#endregion



		protected override bool UseKbitAudioRate { get { return true; } }

		protected override void OnVideoEncodingConfigBeforeShowDialog(VideoEncodingConfig vec)
		{
			base.OnVideoEncodingConfigBeforeShowDialog(vec);
			vec.AfterInitFields = OnAfterInitFields;
			custVec = vec;
		}
		void OnAfterInitFields(bool reset)
		{
			// Only on reset are both buffer fields set to max bitrate times the multiplier, so a
			// user-edited buffer survives reopening the encoder dialog.
			if (reset)
				custVec.numBuffer.Value = custVec.numBuffer2.Value = numMaxBitrate2.Value * this.MaxBitrateToBufferSizeMultiplier;
		}

		public override IStreamStat CreateStreamMonitor(string channelName)
		{
			return new BrivavanMonitor(this);
		}

		public override string ProfileId2{ get{
			return base.ProfileId + this.Channel.StreamName;
		} }
	}
}
