/*
 * Small borderless yes/no dialog asking whether to stop the transcoder once streaming has ended.
 * Each answer has a button and a label docked in the same panel, and both route to one handler
 * that sets DialogResult.Yes or No and closes. The icon comes from the embedded logo bitmap, and a
 * cButton skin themes the two buttons. Designer instances skip both. On dispose the skin is
 * removed before the border images are freed.
 */
using RCM;
using SplitMediaLabs.Xsplit.AddinFramework.Properties;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brivavan
{
    public class EndBroadcastPrompt : Form
    {
        private cButton _cButtonSkin;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Protected, so subclasses can reach the prompt label.
        /// </summary>
        protected System.Windows.Forms.Label lblPrompt;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.PictureBox pbTopBorder;
        private System.Windows.Forms.PictureBox pbBottomBorder;
        private System.Windows.Forms.Panel pnlYes;
        private System.Windows.Forms.Label lblYes;
        private System.Windows.Forms.Panel pnlNo;
        private System.Windows.Forms.Label lblNo;
        private System.Windows.Forms.Button btnYes;
        private System.Windows.Forms.Button btnNo;

        public EndBroadcastPrompt()
        {
            this.InitializeComponent();

            // Designer instances skip the icon and the button skin. DesignMode is still false in a
            // constructor, so the designer is told by the usage mode.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }
            // Builds the icon from the embedded logo bitmap through a native icon handle.
            this.Icon = Icon.FromHandle(Brivavan.Properties.Resources.logo_brivavan.GetHicon());
            this.ApplyButtonTheme();
        }

        private void lblYes_Click(object sender, System.EventArgs e)
        {
            // On a modal form, setting DialogResult already ends the dialog; Close also covers a
            // form opened with Show.
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void lblNo_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        private void ApplyButtonTheme()
        {
            // Reading Handle makes sure the form's window exists so the skin can attach to it.
            this._cButtonSkin = new cButton(this.Handle);
            this._cButtonSkin.PushbuttonGraphic = SplitMediaLabs.Xsplit.AddinFramework.Properties.Resources.command_button;
            this._cButtonSkin.Add(this.btnYes.Handle);
            this._cButtonSkin.Add(this.btnNo.Handle);
        }

        private void RemoveButtonTheme()
        {
            if (this._cButtonSkin == null) 
            { 
                return; 
            }

            this._cButtonSkin.Remove(this.btnYes.Handle);
            this._cButtonSkin.Remove(this.btnNo.Handle);
            this._cButtonSkin.PushbuttonGraphic = null;
            this._cButtonSkin.Dispose();
            this._cButtonSkin = null;
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The finalizer passes false: its controls may be gone already, so only the base runs.
            if (!disposing)
            {
                base.Dispose(disposing);
                return;
            }

            // Detaches the skin while the button handles still exist, before base.Dispose destroys
            // them.
            this.RemoveButtonTheme();

            // dispose all images in controls
            this.pbBottomBorder.Image?.Dispose();
            this.pbBottomBorder.Image = null;
            this.pbTopBorder.Image?.Dispose();
            this.pbTopBorder.Image = null;

            if (disposing && (components != null))
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer Code

        /// <summary>
        /// Designer layout for a 208x132 borderless form made of top border, main panel and bottom
        /// border; pixels in lime are drawn transparent.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbBottomBorder = new System.Windows.Forms.PictureBox();
            this.pbTopBorder = new System.Windows.Forms.PictureBox();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlYes = new System.Windows.Forms.Panel();
            this.btnYes = new System.Windows.Forms.Button();
            this.lblYes = new System.Windows.Forms.Label();
            this.pnlNo = new System.Windows.Forms.Panel();
            this.btnNo = new System.Windows.Forms.Button();
            this.lblNo = new System.Windows.Forms.Label();
            this.lblPrompt = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbBottomBorder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopBorder)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.pnlYes.SuspendLayout();
            this.pnlNo.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbBottomBorder
            // 
            this.pbBottomBorder.Image = global::Brivavan.Properties.Resources.SmallBorderBottom;
            this.pbBottomBorder.Location = new System.Drawing.Point(0, 119);
            this.pbBottomBorder.Name = "pbBottomBorder";
            this.pbBottomBorder.Size = new System.Drawing.Size(208, 13);
            this.pbBottomBorder.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbBottomBorder.TabIndex = 0;
            this.pbBottomBorder.TabStop = false;
            // 
            // pbTopBorder
            // 
            this.pbTopBorder.Image = global::Brivavan.Properties.Resources.SmallBorderTop;
            this.pbTopBorder.Location = new System.Drawing.Point(0, 1);
            this.pbTopBorder.Name = "pbTopBorder";
            this.pbTopBorder.Size = new System.Drawing.Size(208, 13);
            this.pbTopBorder.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbTopBorder.TabIndex = 1;
            this.pbTopBorder.TabStop = false;
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            this.pnlMain.BackgroundImage = global::Brivavan.Properties.Resources.SmallBorderSide;
            this.pnlMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlMain.Controls.Add(this.pnlYes);
            this.pnlMain.Controls.Add(this.pnlNo);
            this.pnlMain.Controls.Add(this.lblPrompt);
            this.pnlMain.Location = new System.Drawing.Point(0, 12);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(208, 108);
            this.pnlMain.TabIndex = 2;
            // 
            // pnlYes
            // 
            this.pnlYes.Controls.Add(this.btnYes);
            this.pnlYes.Controls.Add(this.lblYes);
            this.pnlYes.Location = new System.Drawing.Point(42, 74);
            this.pnlYes.Name = "pnlYes";
            this.pnlYes.Size = new System.Drawing.Size(52, 23);
            this.pnlYes.TabIndex = 0;
            // 
            // btnYes
            // 
            this.btnYes.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnYes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnYes.FlatAppearance.BorderSize = 0;
            this.btnYes.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnYes.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnYes.Location = new System.Drawing.Point(0, 0);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(52, 23);
            this.btnYes.TabIndex = 0;
            this.btnYes.Text = "Yes";
            this.btnYes.UseVisualStyleBackColor = false;
            this.btnYes.Click += new System.EventHandler(this.lblYes_Click);
            // 
            // lblYes
            // 
            this.lblYes.BackColor = System.Drawing.Color.Transparent;
            this.lblYes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblYes.ForeColor = System.Drawing.Color.White;
            this.lblYes.Location = new System.Drawing.Point(0, 0);
            this.lblYes.Name = "lblYes";
            this.lblYes.Size = new System.Drawing.Size(52, 23);
            this.lblYes.TabIndex = 1;
            this.lblYes.Text = "Yes";
            this.lblYes.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblYes.Click += new System.EventHandler(this.lblYes_Click);
            // 
            // pnlNo
            // 
            this.pnlNo.Controls.Add(this.btnNo);
            this.pnlNo.Controls.Add(this.lblNo);
            this.pnlNo.Location = new System.Drawing.Point(115, 74);
            this.pnlNo.Name = "pnlNo";
            this.pnlNo.Size = new System.Drawing.Size(50, 23);
            this.pnlNo.TabIndex = 1;
            // 
            // btnNo
            // 
            this.btnNo.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.btnNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnNo.FlatAppearance.BorderSize = 0;
            this.btnNo.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnNo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnNo.Location = new System.Drawing.Point(0, 0);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(50, 23);
            this.btnNo.TabIndex = 1;
            this.btnNo.Text = "No";
            this.btnNo.UseVisualStyleBackColor = false;
            this.btnNo.Click += new System.EventHandler(this.lblNo_Click);
            // 
            // lblNo
            // 
            this.lblNo.BackColor = System.Drawing.Color.Transparent;
            this.lblNo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNo.ForeColor = System.Drawing.Color.White;
            this.lblNo.Location = new System.Drawing.Point(0, 0);
            this.lblNo.Name = "lblNo";
            this.lblNo.Size = new System.Drawing.Size(50, 23);
            this.lblNo.TabIndex = 2;
            this.lblNo.Text = "No";
            this.lblNo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblNo.Click += new System.EventHandler(this.lblNo_Click);
            // 
            // lblPrompt
            // 
            this.lblPrompt.BackColor = System.Drawing.Color.Transparent;
            this.lblPrompt.ForeColor = System.Drawing.Color.White;
            this.lblPrompt.Location = new System.Drawing.Point(12, 3);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(184, 69);
            this.lblPrompt.TabIndex = 6;
            this.lblPrompt.Text = "You have stopped streaming to Brivavan. Would you like to stop your transcoder as well?";
            this.lblPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // EndBroadcastPrompt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(208, 132);
            this.Controls.Add(this.pbBottomBorder);
            this.Controls.Add(this.pbTopBorder);
            this.Controls.Add(this.pnlMain);
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EndBroadcastPrompt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Stop Live Stream";
            this.TransparencyKey = System.Drawing.Color.Lime;
            ((System.ComponentModel.ISupportInitialize)(this.pbBottomBorder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbTopBorder)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlYes.ResumeLayout(false);
            this.pnlNo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
