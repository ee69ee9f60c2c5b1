/*
 * Modal registration form. Register trims both inputs and rejects blanks first. Only when the
 * licence check accepts them does it save them and close with DialogResult.OK; otherwise it shows
 * a message and stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MailManAddin
{
	/// <summary>
	/// Asks for the user name and licence key, and stores them when the licence check accepts
	/// them.
	/// </summary>
	public class Register : Form
	{
		#region Private Variables

		private Label lblUserName, lblLicenseKey;
		private TextBox txtUserName, txtLicenseKey;
		private Button btnRegister, btnCancel;

		#endregion

		#region Constructor

		public Register()
		{
			InitializeComponent();
		}

		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			lblUserName = new Label();
			txtUserName = new TextBox();
			lblLicenseKey = new Label();
			txtLicenseKey = new TextBox();
			btnRegister = new Button();
			btnCancel = new Button();
			SuspendLayout();

			lblUserName.AutoSize = true;
			lblUserName.Location = new Point(12, 15);
			lblUserName.Text = "&User name:";

			txtUserName.Location = new Point(100, 12);
			txtUserName.Size = new Size(200, 20);

			lblLicenseKey.AutoSize = true;
			lblLicenseKey.Location = new Point(12, 41);
			lblLicenseKey.Text = "&Licence key:";

			txtLicenseKey.Location = new Point(100, 38);
			txtLicenseKey.Size = new Size(200, 20);

			btnRegister.FlatStyle = FlatStyle.System;
			btnRegister.Location = new Point(144, 74);
			btnRegister.Text = "&Register";
			btnRegister.Click += new EventHandler(btnRegister_Click);

			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.FlatStyle = FlatStyle.System;
			btnCancel.Location = new Point(225, 74);
			btnCancel.Text = "&Cancel";

			AcceptButton = btnRegister;
			CancelButton = btnCancel;
			ClientSize = new Size(312, 109);
			Controls.AddRange(new Control[] {
				lblUserName, txtUserName, lblLicenseKey, txtLicenseKey, btnRegister, btnCancel});
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Register MailMan";
			ResumeLayout(false);
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Stores the user name and key if the licence check accepts them, and closes
		/// </summary>
		private void btnRegister_Click(object sender, EventArgs e)
		{
			// The constructor loads the stored settings, so Save below keeps the rule checker,
			// logger and delay values while replacing the name and key.
			UserSetting setting = new UserSetting();
			setting.UserName = txtUserName.Text.Trim();
			setting.LicenseKey = txtLicenseKey.Text.Trim();

			if(setting.UserName.Length == 0 || setting.LicenseKey.Length == 0)
				MessageBox.Show(this, "Enter both your user name and your licence key.", "Missing Field");
			else if(!setting.IsValidLicense)
				MessageBox.Show(this, "The licence key is not valid for this user name.", "Registration Failed");
			else
			{
				setting.Save();
				// btnRegister has no DialogResult of its own, so setting it here is what closes
				// the modal dialog.
				DialogResult = DialogResult.OK;
			}
		}

		#endregion
	}
}
