namespace Brivavan
{
	partial class BrivavanProps
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (pictureBox1.Image != null) {
				pictureBox1.Image.Dispose();
				pictureBox1.Image = null;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			lblTranscoder = new System.Windows.Forms.Label();
			btnAuthorize = new System.Windows.Forms.Button();
			this.lblTranscoderDetails = new System.Windows.Forms.Label();
			this.txtTranscoder = new XSplit.ControlLibrary.BorderlessTextField();
			this.grpChannelCustom.SuspendLayout();
			this.grpChannel.SuspendLayout();
			this.grpVideoEncoding.SuspendLayout();
			this.grpAudioEncoding.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.pnlBwTest.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).BeginInit();
			this.pnlNConfigure.SuspendLayout();
			this.pnlNExtra.SuspendLayout();
			this.pnlNBuffer.SuspendLayout();
			this.pnlNResolution.SuspendLayout();
			this.pnlNPreset.SuspendLayout();
			this.pnlNMaxKeyint.SuspendLayout();
			this.pnlNQuality.SuspendLayout();
			this.pnlStrictCBR.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate2)).BeginInit();
			this.flpStreamDelay.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numStreamDelay)).BeginInit();
			this.pnlNFPS.SuspendLayout();
			this.grpNetworkConnection.SuspendLayout();
			this.flpMultitrack.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbMultitrack)).BeginInit();
			this.SuspendLayout();
			// 
			// grpChannelCustom
			// 
			this.grpChannelCustom.Location = new System.Drawing.Point(71, 11);
			this.grpChannelCustom.Margin = new System.Windows.Forms.Padding(4);
			this.grpChannelCustom.Padding = new System.Windows.Forms.Padding(4);
			// 
			// cboFlashUserAgent2
			// 
			this.cboFlashUserAgent2.Margin = new System.Windows.Forms.Padding(2);
			// 
			// lblIngest
			// 
			this.lblIngest.Visible = false;
			// 
			// cboIngest
			// 
			this.cboIngest.Margin = new System.Windows.Forms.Padding(4);
			this.cboIngest.Size = new System.Drawing.Size(350, 21);
			this.cboIngest.TabStop = false;
			this.cboIngest.Visible = false;
			// 
			// grpChannel
			// 
			this.grpChannel.Controls.Add(this.txtTranscoder);
			this.grpChannel.Controls.Add(this.lblTranscoderDetails);
			this.grpChannel.Controls.Add(this.btnAuthorize);
			this.grpChannel.Controls.Add(this.lblTranscoder);
			this.grpChannel.Location = new System.Drawing.Point(71, 16);
			this.grpChannel.Margin = new System.Windows.Forms.Padding(5);
			this.grpChannel.Padding = new System.Windows.Forms.Padding(5);
			this.grpChannel.Size = new System.Drawing.Size(519, 42);
			this.grpChannel.Controls.SetChildIndex(this.pnlBwTest, 0);
			this.grpChannel.Controls.SetChildIndex(this.txtPassword, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblIngest, 0);
			this.grpChannel.Controls.SetChildIndex(this.cboIngest, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblLiveUsername, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblStreamChannel, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblLivePassword, 0);
			this.grpChannel.Controls.SetChildIndex(this.cboStreamChannel, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblChannel, 0);
			this.grpChannel.Controls.SetChildIndex(this.txtUsername, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblTranscoder, 0);
			this.grpChannel.Controls.SetChildIndex(this.btnAuthorize, 0);
			this.grpChannel.Controls.SetChildIndex(this.lblTranscoderDetails, 0);
			this.grpChannel.Controls.SetChildIndex(this.txtTranscoder, 0);
			// 
			// chkRecordStream
			// 
			this.chkRecordStream.Location = new System.Drawing.Point(68, 244);
			this.chkRecordStream.Margin = new System.Windows.Forms.Padding(5);
			this.chkRecordStream.Size = new System.Drawing.Size(112, 17);
			this.chkRecordStream.Text = "chkRecordStream";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(515, 345);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(5);
			this.btnCancel.TabIndex = 11;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(434, 345);
			this.btnOK.Margin = new System.Windows.Forms.Padding(5);
			this.btnOK.TabIndex = 10;
			// 
			// lblStreamChannel
			// 
			this.lblStreamChannel.Visible = false;
			// 
			// txtUsername
			// 
			this.txtUsername.Visible = false;
			// 
			// txtPassword
			// 
			this.txtPassword.Visible = false;
			// 
			// lblLivePassword
			// 
			this.lblLivePassword.Visible = false;
			// 
			// cboStreamChannel
			// 
			this.cboStreamChannel.Margin = new System.Windows.Forms.Padding(2);
			this.cboStreamChannel.Visible = false;
			// 
			// grpVideoEncoding
			// 
			this.grpVideoEncoding.Location = new System.Drawing.Point(71, 64);
			this.grpVideoEncoding.Margin = new System.Windows.Forms.Padding(5);
			this.grpVideoEncoding.Padding = new System.Windows.Forms.Padding(5);
			this.grpVideoEncoding.Size = new System.Drawing.Size(519, 71);
			// 
			// grpAudioEncoding
			// 
			this.grpAudioEncoding.Location = new System.Drawing.Point(71, 139);
			this.grpAudioEncoding.Margin = new System.Windows.Forms.Padding(5);
			this.grpAudioEncoding.Padding = new System.Windows.Forms.Padding(5);
			this.grpAudioEncoding.Size = new System.Drawing.Size(519, 46);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::Brivavan.Properties.Resources.logo_brivavan;
			this.pictureBox1.Location = new System.Drawing.Point(2, 12);
			this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
			this.pictureBox1.Size = new System.Drawing.Size(63, 50);
			// 
			// lnkSignUpHere
			// 
			this.lnkSignUpHere.LinkArea = new System.Windows.Forms.LinkArea(0, 13);
			this.lnkSignUpHere.Location = new System.Drawing.Point(71, 323);
			this.lnkSignUpHere.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.lnkSignUpHere.Size = new System.Drawing.Size(79, 13);
			this.lnkSignUpHere.Tag = "https://signup.example/streaming";
			this.lnkSignUpHere.Text = "lnkSignUpHere";
			// 
			// pnlBwTest
			// 
			this.pnlBwTest.Location = new System.Drawing.Point(424, 19);
			this.pnlBwTest.Visible = false;
			// 
			// lblTestBW
			// 
			this.lblTestBW.Visible = false;
			// 
			// txtnumBitrate
			// 
			this.txtnumBitrate.Margin = new System.Windows.Forms.Padding(4);
			// 
			// cboMode
			// 
			this.cboMode.Margin = new System.Windows.Forms.Padding(2);
			// 
			// cboAudioCodec
			// 
			this.cboAudioCodec.Margin = new System.Windows.Forms.Padding(2);
			// 
			// cboAudioBitrate
			// 
			this.cboAudioBitrate.Margin = new System.Windows.Forms.Padding(2);
			// 
			// cboAudioFormat
			// 
			this.cboAudioFormat.Margin = new System.Windows.Forms.Padding(2);
			// 
			// pnlMainBorder
			// 
			this.pnlMainBorder.Margin = new System.Windows.Forms.Padding(5);
			this.pnlMainBorder.Size = new System.Drawing.Size(525, 230);
			// 
			// numMaxBitrate
			// 
			this.numMaxBitrate.Margin = new System.Windows.Forms.Padding(5);
			// 
			// lblChannel
			// 
			this.lblChannel.Visible = false;
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(478, 244);
			this.lblVersion.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			// 
			// numMaxBitrate2
			// 
			this.numMaxBitrate2.Margin = new System.Windows.Forms.Padding(5);
			// 
			// flpStreamDelay
			// 
			this.flpStreamDelay.Location = new System.Drawing.Point(65, 286);
			this.flpStreamDelay.Margin = new System.Windows.Forms.Padding(5);
			// 
			// lblStreamDelay
			// 
			this.lblStreamDelay.ForeColor = System.Drawing.Color.White;
			// 
			// grpNetworkConnection
			// 
			this.grpNetworkConnection.Location = new System.Drawing.Point(71, 191);
			this.grpNetworkConnection.Margin = new System.Windows.Forms.Padding(5);
			this.grpNetworkConnection.Padding = new System.Windows.Forms.Padding(5);
			// 
			// cboAdapter
			// 
			this.cboAdapter.Margin = new System.Windows.Forms.Padding(2);
			// 
			// btnDeleteChannel
			// 
			this.btnDeleteChannel.Location = new System.Drawing.Point(70, 345);
			this.btnDeleteChannel.Margin = new System.Windows.Forms.Padding(2);
			this.btnDeleteChannel.TabIndex = 9;
			// 
			// flpMultitrack
			// 
			this.flpMultitrack.Location = new System.Drawing.Point(87, 265);
			// 
			// lblTranscoder
			// 
			this.lblTranscoder.BackColor = System.Drawing.Color.Black;
			this.lblTranscoder.ForeColor = System.Drawing.Color.White;
			this.lblTranscoder.Location = new System.Drawing.Point(5, 19);
			this.lblTranscoder.Name = "lblTranscoder";
			this.lblTranscoder.Size = new System.Drawing.Size(66, 20);
			this.lblTranscoder.TabIndex = 0;
			this.lblTranscoder.Text = "lblTranscoder";
			this.lblTranscoder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnAuthorize
			// 
			this.btnAuthorize.ForeColor = System.Drawing.Color.White;
			this.btnAuthorize.Location = new System.Drawing.Point(424, 19);
			this.btnAuthorize.Name = "btnAuthorize";
			this.btnAuthorize.Size = new System.Drawing.Size(91, 20);
			this.btnAuthorize.TabIndex = 0;
			this.btnAuthorize.Text = "Authorize";
			// 
			// lblTranscoderDetails
			// 
			this.lblTranscoderDetails.AutoSize = true;
			this.lblTranscoderDetails.Location = new System.Drawing.Point(5, 1);
			this.lblTranscoderDetails.Name = "lblTranscoderDetails";
			this.lblTranscoderDetails.Size = new System.Drawing.Size(96, 13);
			this.lblTranscoderDetails.TabIndex = 0;
			this.lblTranscoderDetails.Text = "Transcoder Details";
			// 
			// txtTranscoder
			// 
			this.txtTranscoder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.txtTranscoder.BackColor = System.Drawing.SystemColors.Window;
			this.txtTranscoder.Enabled = false;
			this.txtTranscoder.Location = new System.Drawing.Point(71, 19);
			this.txtTranscoder.Margin = new System.Windows.Forms.Padding(4);
			this.txtTranscoder.Name = "txtTranscoder";
			this.txtTranscoder.PasswordChar = '\0';
			this.txtTranscoder.ReadOnly = true;
			this.txtTranscoder.Size = new System.Drawing.Size(350, 20);
			this.txtTranscoder.TabIndex = 0;
			// 
			// BrivavanProps
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(602, 386);
			this.FetchChannelsOnUsernameInput = false;
			this.Location = new System.Drawing.Point(0, 0);
			this.Margin = new System.Windows.Forms.Padding(5);
			this.Name = "BrivavanProps";
			this.RequiresLogin = true;
			this.SelectFlashUserAgent = false;
			this.SignUpLinkText = "lnkSignUpHere";
			this.SignUpLinkUrl = "https://signup.example/streaming";
			this.Text = "Brivavan Streaming Cloud Properties";
			this.grpChannelCustom.ResumeLayout(false);
			this.grpChannelCustom.PerformLayout();
			this.grpChannel.ResumeLayout(false);
			this.grpChannel.PerformLayout();
			this.grpVideoEncoding.ResumeLayout(false);
			this.grpVideoEncoding.PerformLayout();
			this.grpAudioEncoding.ResumeLayout(false);
			this.grpAudioEncoding.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.pnlBwTest.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate)).EndInit();
			this.pnlNConfigure.ResumeLayout(false);
			this.pnlNExtra.ResumeLayout(false);
			this.pnlNExtra.PerformLayout();
			this.pnlNBuffer.ResumeLayout(false);
			this.pnlNBuffer.PerformLayout();
			this.pnlNResolution.ResumeLayout(false);
			this.pnlNResolution.PerformLayout();
			this.pnlNPreset.ResumeLayout(false);
			this.pnlNPreset.PerformLayout();
			this.pnlNMaxKeyint.ResumeLayout(false);
			this.pnlNMaxKeyint.PerformLayout();
			this.pnlNQuality.ResumeLayout(false);
			this.pnlNQuality.PerformLayout();
			this.pnlStrictCBR.ResumeLayout(false);
			this.pnlStrictCBR.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMaxBitrate2)).EndInit();
			this.flpStreamDelay.ResumeLayout(false);
			this.flpStreamDelay.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numStreamDelay)).EndInit();
			this.pnlNFPS.ResumeLayout(false);
			this.pnlNFPS.PerformLayout();
			this.grpNetworkConnection.ResumeLayout(false);
			this.grpNetworkConnection.PerformLayout();
			this.flpMultitrack.ResumeLayout(false);
			this.flpMultitrack.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbMultitrack)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		protected System.Windows.Forms.Label lblTranscoder;
		protected System.Windows.Forms.Button btnAuthorize;
		private System.Windows.Forms.Label lblTranscoderDetails;
		private XSplit.ControlLibrary.BorderlessTextField txtTranscoder;
	}
}
