/*
 * Modal About box for the add-in's assembly. The constructor appends that assembly's version to
 * the "Version " text, and it can only do so after InitializeComponent has created the label.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MailManAddin
{
	/// <summary>
	/// Shows MailMan's name and the version of its assembly.
	/// </summary>
	public class About : Form
	{
		#region Private Variables

		private Label lblName, lblVersion;
		private Button btnOK;

		#endregion

		#region Constructor

		public About()
		{
			InitializeComponent();
			lblVersion.Text += Assembly.GetExecutingAssembly().GetName().Version;
		}

		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			lblName = new Label();
			lblVersion = new Label();
			btnOK = new Button();
			SuspendLayout();

			lblName.AutoSize = true;
			lblName.Location = new Point(12, 12);
			lblName.Text = "MailMan";

			lblVersion.AutoSize = true;
			lblVersion.Location = new Point(12, 36);
			lblVersion.Text = "Version ";

			btnOK.DialogResult = DialogResult.OK;
			btnOK.FlatStyle = FlatStyle.System;
			btnOK.Location = new Point(133, 68);
			btnOK.Text = "OK";

			AcceptButton = btnOK;
			ClientSize = new Size(220, 103);
			Controls.AddRange(new Control[] {lblName, lblVersion, btnOK});
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "About MailMan";
			ResumeLayout(false);
		}
		#endregion
	}
}
