/*
 * Borderless dialog that asks for a connection code, the short token, and checks it before closing
 * with OK. Sign In runs ValidateInput under a wait cursor. The trimmed text must be non-empty, and
 * then the caller's CheckCredentialsDelegate decides. Only a true result sets DialogResult.OK and
 * closes the dialog; otherwise it stays open for another try. Cancel closes with
 * DialogResult.Cancel. The owner props supply the icon, localized text and error messages, and a
 * cButton skin is attached to both buttons at construction and detached on dispose.
 */
using RCM;
using SplitMediaLabs.Xsplit.AddinFramework;
using SplitMediaLabs.Xsplit.AddinFramework.Classes;
using SplitMediaLabs.Xsplit.AddinFramework.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brivavan
{
    internal class AuthPopup : Form
    {
        /// <summary>
        /// Left offset of the logo picture box, read by InitializeComponent.
        /// </summary>
        private const int PictureBoxX = 21;

        /// <summary>
        /// Stays null in designer instances, since the constructor returns before assigning it.
        /// </summary>
        private BrivavanProps ParentProps;
        private CheckCredentialsDelegate ValidationCallback;

        private cButton _cButtonSkin;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;
        private XSplit.ControlLibrary.BorderlessTextField txtShortToken;
        private System.Windows.Forms.Label lblShortToken;
        private System.Windows.Forms.PictureBox pbBottomBorder;
        private System.Windows.Forms.PictureBox pbTopBorder;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.GroupBox grpMain;
        private System.Windows.Forms.Panel pnlCancel;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel pnlContinue;
        private System.Windows.Forms.Button btnAuthorize;
        private System.Windows.Forms.ToolTip toolTip1;

        public AuthPopup(BrivavanProps parentProps, CheckCredentialsDelegate validationCallback)
        {
            this.InitializeComponent();

            // In the designer there are no parent props or callback, so setup stops after the
            // controls are built. DesignMode is still false in a constructor, so the designer is
            // told by the usage mode.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            this.ParentProps = parentProps;
            this.ValidationCallback = validationCallback;

            this.Icon = this.ParentProps.Icon;
            this.Text = this.ParentProps.GetLocalizedText(StringKey.titleAuthPopup);
            this.ParentProps.LocalizeControls(this.Controls);
            // Enter triggers Sign In, while Escape maps to btnCancel through the CancelButton set
            // in InitializeComponent.
            this.AcceptButton = this.btnAuthorize;
            this.DialogResult = DialogResult.None;

            this.ApplyButtonTheme();
        }

        private bool ValidateInput()
        {
            // The inputs stay locked while the callback runs synchronously on the UI thread. The
            // finally block unlocks them even if the callback throws, and the exception still
            // reaches the click handler.
            this.EnableControls(false);
            try
            {
                bool isValid = true;

                // Check Authenticate Form
                this.txtShortToken.Text = txtShortToken.Text.Trim();
                // Whitespace-only input trims to empty and shows the empty-token error without
                // calling the callback; e.g. "  " becomes "" and the result is false.
                if (string.IsNullOrEmpty(this.txtShortToken.Text))
                {
                    this.ParentProps.ShowError(StringKey.msgShortTokenEmpty);
                    isValid = false;
                }
                if (isValid)
                {
                    // The callback's bool becomes the result; an exception from it skips the OK
                    // path entirely.
                    isValid = this.ValidationCallback.Invoke(this.txtShortToken.Text);
                }

                return isValid;
            }
            finally
            {
                this.EnableControls(true);
            }
        }

        private void EnableControls(bool enable)
        {
            this.txtShortToken.ReadOnly = !(enable);
            this.btnCancel.Enabled = enable;
            this.btnAuthorize.Enabled = enable;
        }

        private void ApplyButtonTheme()
        {
            // The skin is tied to the form's window, and reading Handle here forces that window
            // handle to be created.
            this._cButtonSkin = new cButton(this.Handle);
            this._cButtonSkin.PushbuttonGraphic = SplitMediaLabs.Xsplit.AddinFramework.Properties.Resources.command_button;
            this._cButtonSkin.Add(this.btnAuthorize.Handle);
            this._cButtonSkin.Add(this.btnCancel.Handle);
        }

        private void RemoveButtonTheme()
        {
            // Guards designer instances, where ApplyButtonTheme never ran, and a repeated Dispose,
            // after the field was cleared.
            if (this._cButtonSkin == null) 
            { 
                return; 
            }

            this._cButtonSkin.Remove(this.btnAuthorize.Handle);
            this._cButtonSkin.Remove(this.btnCancel.Handle);
            this._cButtonSkin.PushbuttonGraphic = null;
            this._cButtonSkin.Dispose();
            this._cButtonSkin = null;
        }

        #region Events

        private void btnContinue_Click(object sender, EventArgs e)
        {
            // Skips the action while validation has the buttons disabled.
            if(this.btnAuthorize.Enabled)
            {
                using (new WaitCursor())
                {
                    if (ValidateInput())
                    {
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The finalizer passes false: its controls may be gone already, so only the base runs.
            if (!disposing)
            {
                base.Dispose(disposing);
                return;
            }

            // Detaches the skin while the button handles still exist; base.Dispose destroys them
            // afterwards.
            this.RemoveButtonTheme();

            // remove events subscription
            this.btnCancel.Click -= new System.EventHandler(this.btnCancel_Click);
            this.btnAuthorize.Click -= new System.EventHandler(this.btnContinue_Click);

            // dispose all images in controls
            this.pictureBox1.Image?.Dispose();
            this.pictureBox1.Image = null;
            this.pbBottomBorder.Image?.Dispose();
            this.pbBottomBorder.Image = null;
            this.pbTopBorder.Image?.Dispose();
            this.pbTopBorder.Image = null;


            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer Code

        /// <summary>
        /// Designer layout for a 389x132 borderless form stacked as top border, side-bordered main
        /// panel and bottom border; pixels in lime are drawn transparent.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbBottomBorder = new System.Windows.Forms.PictureBox();
            this.pbTopBorder = new System.Windows.Forms.PictureBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.grpMain = new System.Windows.Forms.GroupBox();
            this.txtShortToken = new XSplit.ControlLibrary.BorderlessTextField();
            this.lblShortToken = new System.Windows.Forms.Label();
            this.pnlCancel = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlContinue = new System.Windows.Forms.Panel();
            this.btnAuthorize = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pbBottomBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopBorder)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.grpMain.SuspendLayout();
            this.pnlCancel.SuspendLayout();
            this.pnlContinue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pbBottomBorder
            // 
            this.pbBottomBorder.Image = global::Brivavan.Properties.Resources.BigBorderBottom;
            this.pbBottomBorder.Location = new System.Drawing.Point(0, 119);
            this.pbBottomBorder.Name = "pbBottomBorder";
            this.pbBottomBorder.Size = new System.Drawing.Size(389, 13);
            this.pbBottomBorder.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbBottomBorder.TabIndex = 0;
            this.pbBottomBorder.TabStop = false;
            // 
            // pbTopBorder
            // 
            this.pbTopBorder.Image = global::Brivavan.Properties.Resources.BigBorderTop;
            this.pbTopBorder.Location = new System.Drawing.Point(0, 0);
            this.pbTopBorder.Name = "pbTopBorder";
            this.pbTopBorder.Size = new System.Drawing.Size(389, 13);
            this.pbTopBorder.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbTopBorder.TabIndex = 1;
            this.pbTopBorder.TabStop = false;
            // 
            // pnlMain
            // 
            this.pnlMain.BackgroundImage = global::Brivavan.Properties.Resources.BigBorderSide;
            this.pnlMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlMain.Controls.Add(this.grpMain);
            this.pnlMain.Controls.Add(this.pnlCancel);
            this.pnlMain.Controls.Add(this.pnlContinue);
            this.pnlMain.Controls.Add(this.pictureBox1);
            this.pnlMain.Location = new System.Drawing.Point(0, 12);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(389, 108);
            this.pnlMain.TabIndex = 0;
            // 
            // grpMain
            // 
            this.grpMain.BackColor = System.Drawing.Color.Transparent;
            this.grpMain.Controls.Add(this.txtShortToken);
            this.grpMain.Controls.Add(this.lblShortToken);
            this.grpMain.Location = new System.Drawing.Point(83, 7);
            this.grpMain.Name = "grpMain";
            this.grpMain.Size = new System.Drawing.Size(284, 57);
            this.grpMain.TabIndex = 0;
            this.grpMain.TabStop = false;
            // 
            // txtShortToken
            // 
            this.txtShortToken.BackColor = System.Drawing.SystemColors.Window;
            this.txtShortToken.Location = new System.Drawing.Point(126, 16);
            this.txtShortToken.Name = "txtShortToken";
            this.txtShortToken.PasswordChar = '\0';
            this.txtShortToken.ReadOnly = false;
            this.txtShortToken.Size = new System.Drawing.Size(149, 20);
            this.txtShortToken.TabIndex = 3;
            // 
            // lblShortToken
            // 
            this.lblShortToken.BackColor = System.Drawing.Color.Black;
            this.lblShortToken.ForeColor = System.Drawing.Color.White;
            this.lblShortToken.Location = new System.Drawing.Point(6, 16);
            this.lblShortToken.Name = "lblShortToken";
            this.lblShortToken.Size = new System.Drawing.Size(112, 21);
            this.lblShortToken.TabIndex = 2;
            this.lblShortToken.Text = "Connection Code";
            this.lblShortToken.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlCancel
            // 
            this.pnlCancel.BackColor = System.Drawing.Color.Transparent;
            this.pnlCancel.Controls.Add(this.btnCancel);
            this.pnlCancel.Location = new System.Drawing.Point(308, 78);
            this.pnlCancel.Name = "pnlCancel";
            this.pnlCancel.Size = new System.Drawing.Size(59, 23);
            this.pnlCancel.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.ForeColor = System.Drawing.Color.White;
            this.btnCancel.Location = new System.Drawing.Point(0, 0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(59, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlContinue
            // 
            this.pnlContinue.BackColor = System.Drawing.Color.Transparent;
            this.pnlContinue.Controls.Add(this.btnAuthorize);
            this.pnlContinue.Location = new System.Drawing.Point(208, 78);
            this.pnlContinue.Name = "pnlContinue";
            this.pnlContinue.Size = new System.Drawing.Size(91, 23);
            this.pnlContinue.TabIndex = 2;
            // 
            // btnAuthorize
            // 
            this.btnAuthorize.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnAuthorize.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAuthorize.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(89)))), ((int)(((byte)(89)))));
            this.btnAuthorize.FlatAppearance.BorderSize = 0;
            this.btnAuthorize.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnAuthorize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnAuthorize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAuthorize.ForeColor = System.Drawing.Color.White;
            this.btnAuthorize.Location = new System.Drawing.Point(0, 0);
            this.btnAuthorize.Name = "btnAuthorize";
            this.btnAuthorize.Size = new System.Drawing.Size(91, 23);
            this.btnAuthorize.TabIndex = 0;
            this.btnAuthorize.Text = "Sign In";
            this.btnAuthorize.UseVisualStyleBackColor = false;
            this.btnAuthorize.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::Brivavan.Properties.Resources.logo_brivavan_authorize;
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(Brivavan.AuthPopup.PictureBoxX, 22);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(56, 34);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // AuthPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(389, 132);
            this.Controls.Add(this.pbBottomBorder);
            this.Controls.Add(this.pbTopBorder);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AuthPopup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Brivavan Streaming Cloud Account Authorization";
            this.TransparencyKey = System.Drawing.Color.Lime;
            ((System.ComponentModel.ISupportInitialize)(this.pbBottomBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopBorder)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.grpMain.ResumeLayout(false);
            this.pnlCancel.ResumeLayout(false);
            this.pnlContinue.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
