/*
 * Modal, read-only summary of a mail that a rule matched. Send or Enter returns DialogResult.OK
 * and lets the mail go, while Cancel or Escape returns DialogResult.Cancel and stops it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MailManAddin
{
	/// <summary>
	/// Tells which rule a mail breaks, and which domains and keywords broke it, and asks whether
	/// to send it.
	/// </summary>
	public class ConfirmMail : Form
	{
		#region Public Variables

		public Label lblError;
		public TextBox txtReciever, txtSubject, txtAddressDomains, txtKeywords;

		#endregion

		#region Private Variables

		private Label lblReciever, lblSubject, lblAddressDomains, lblKeywords;
		private Button btnSend, btnCancel;

		#endregion

		#region Constructor

		public ConfirmMail()
		{
			InitializeComponent();
		}

		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			lblError = new Label();
			lblReciever = new Label();
			txtReciever = new TextBox();
			lblSubject = new Label();
			txtSubject = new TextBox();
			lblAddressDomains = new Label();
			txtAddressDomains = new TextBox();
			lblKeywords = new Label();
			txtKeywords = new TextBox();
			btnSend = new Button();
			btnCancel = new Button();
			SuspendLayout();

			lblError.AutoSize = true;
			lblError.Location = new Point(12, 12);
			lblError.Text = "This mail breaks the rule: ";

			lblReciever.AutoSize = true;
			lblReciever.Location = new Point(12, 40);
			lblReciever.Text = "To:";

			txtReciever.Location = new Point(128, 37);
			txtReciever.ReadOnly = true;
			txtReciever.Size = new Size(260, 20);

			lblSubject.AutoSize = true;
			lblSubject.Location = new Point(12, 66);
			lblSubject.Text = "Subject:";

			txtSubject.Location = new Point(128, 63);
			txtSubject.ReadOnly = true;
			txtSubject.Size = new Size(260, 20);

			lblAddressDomains.AutoSize = true;
			lblAddressDomains.Location = new Point(12, 92);
			lblAddressDomains.Text = "Matched domains:";

			txtAddressDomains.Location = new Point(128, 89);
			txtAddressDomains.ReadOnly = true;
			txtAddressDomains.Size = new Size(260, 20);

			lblKeywords.AutoSize = true;
			lblKeywords.Location = new Point(12, 118);
			lblKeywords.Text = "Matched keywords:";

			txtKeywords.Location = new Point(128, 115);
			txtKeywords.ReadOnly = true;
			txtKeywords.Size = new Size(260, 20);

			btnSend.DialogResult = DialogResult.OK;
			btnSend.FlatStyle = FlatStyle.System;
			btnSend.Location = new Point(232, 150);
			btnSend.Text = "&Send";

			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.FlatStyle = FlatStyle.System;
			btnCancel.Location = new Point(313, 150);
			btnCancel.Text = "&Cancel";

			AcceptButton = btnSend;
			CancelButton = btnCancel;
			ClientSize = new Size(400, 185);
			Controls.AddRange(new Control[] {
				lblError, lblReciever, txtReciever, lblSubject, txtSubject,
				lblAddressDomains, txtAddressDomains, lblKeywords, txtKeywords,
				btnSend, btnCancel});
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Confirm Mail";
			ResumeLayout(false);
		}
		#endregion
	}
}
