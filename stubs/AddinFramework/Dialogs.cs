// Stand-in for the broadcaster's add-in framework: the host's message box and its encoder
// settings dialog, plain Windows Forms dialogs here.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SplitMediaLabs.Xsplit.AddinFramework
{
	/// <summary>The host's message box: the text in lblMessage, a button for each answer.</summary>
	public class frmMessageBox : Form
	{
		private frmMessageBox(string text, string caption, MessageBoxButtons buttons)
		{
			Text = caption;
			ClientSize = new Size(380, 150);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			foreach (DialogResult answer in Answers(buttons))
			{
				pnlButtons.Controls.Add(new Button { Name = "btn" + answer, Text = answer.ToString(), DialogResult = answer });
			}
			Controls.Add(new Label { Name = "lblMessage", Text = text, Dock = DockStyle.Fill, Padding = new Padding(12) });
			Controls.Add(pnlButtons);
		}

		private static DialogResult[] Answers(MessageBoxButtons buttons)
		{
			switch (buttons)
			{
				case MessageBoxButtons.OKCancel: return new[] { DialogResult.Cancel, DialogResult.OK };
				case MessageBoxButtons.YesNo: return new[] { DialogResult.No, DialogResult.Yes };
				case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Cancel, DialogResult.No, DialogResult.Yes };
				case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Cancel, DialogResult.Retry };
				case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Ignore, DialogResult.Retry, DialogResult.Abort };
				default: return new[] { DialogResult.OK };
			}
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			using (frmMessageBox box = new frmMessageBox(text, caption, buttons))
			{
				return box.ShowDialog();
			}
		}
	}

	/// <summary>
	/// The host's encoder settings dialog, with the buffer fields that add-ins adjust. It calls
	/// AfterInitFields(false) once its fields are set, and AfterInitFields(true) after Reset.
	/// </summary>
	public class VideoEncodingConfig : Form
	{
		public NumericUpDown numBuffer = new NumericUpDown { Name = "numBuffer", Maximum = 1000000, Location = new Point(130, 12) };
		public NumericUpDown numBuffer2 = new NumericUpDown { Name = "numBuffer2", Maximum = 1000000, Location = new Point(130, 40) };
		public Action<bool> AfterInitFields;

		public VideoEncodingConfig()
		{
			Text = "Video Encoding";
			ClientSize = new Size(300, 110);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			Button btnReset = new Button { Name = "btnReset", Text = "Reset", Location = new Point(12, 76) };
			btnReset.Click += delegate
			{
				numBuffer.Value = numBuffer2.Value = 0;
				if (AfterInitFields != null)
				{
					AfterInitFields(true);
				}
			};
			Controls.AddRange(new Control[] {
				new Label { Text = "Buffer (kbit)", Location = new Point(12, 14) }, numBuffer,
				new Label { Text = "Buffer 2 (kbit)", Location = new Point(12, 42) }, numBuffer2, btnReset,
				new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(130, 76) },
				new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(212, 76) } });
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (AfterInitFields != null)
			{
				AfterInitFields(false);
			}
		}
	}
}
