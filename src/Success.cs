/*
 * Modal confirmation that shows the registered user name, appended to the label's fixed prefix
 * after InitializeComponent has set it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MailManAddin
{
	/// <summary>
	/// Tells the user to whom MailMan is registered.
	/// </summary>
	public class Success : Form
	{
		#region Private Variables

		private Label lblMessage;
		private Button btnOK;

		#endregion

		#region Constructor

		public Success(string userName)
		{
			InitializeComponent();
			lblMessage.Text += userName;
		}

		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			lblMessage = new Label();
			btnOK = new Button();
			SuspendLayout();

			lblMessage.AutoSize = true;
			lblMessage.Location = new Point(12, 12);
			lblMessage.Text = "MailMan is registered to ";

			btnOK.DialogResult = DialogResult.OK;
			btnOK.FlatStyle = FlatStyle.System;
			btnOK.Location = new Point(173, 44);
			btnOK.Text = "OK";

			AcceptButton = btnOK;
			ClientSize = new Size(260, 79);
			Controls.AddRange(new Control[] {lblMessage, btnOK});
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Registered";
			ResumeLayout(false);
		}
		#endregion
	}
}
