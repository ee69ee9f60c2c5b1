/*
 * Settings form that loads the stored values into its controls when constructed and writes them
 * back only when OK is clicked. Cancel closes without saving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MailManAddin
{
	/// <summary>
	/// Lets the user turn the rule checker and the logger on or off and set the send delay.
	/// </summary>
	public class Setting : Form
	{
		#region Private Variables

		/// <summary>
		/// Loaded once at construction, so Save writes back the user name and licence key it read,
		/// unchanged, alongside the edited values.
		/// </summary>
		private UserSetting _setting = new UserSetting();
		private CheckBox chkRuleChecker, chkLogger;
		private Label lblDelay;
		private NumericUpDown numDelay;
		private Button btnOK, btnCancel;

		#endregion

		#region Constructor

		public Setting()
		{
			InitializeComponent();
			chkRuleChecker.Checked = _setting.EnabledRuleChecker;
			chkLogger.Checked = _setting.EnabledLogger;
			numDelay.Value = _setting.DelayTimer;
		}

		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			chkRuleChecker = new CheckBox();
			chkLogger = new CheckBox();
			lblDelay = new Label();
			numDelay = new NumericUpDown();
			btnOK = new Button();
			btnCancel = new Button();
			SuspendLayout();

			chkRuleChecker.AutoSize = true;
			chkRuleChecker.Location = new Point(12, 12);
			chkRuleChecker.Text = "Enable &rule checker";

			chkLogger.AutoSize = true;
			chkLogger.Location = new Point(12, 38);
			chkLogger.Text = "Enable &logger";

			lblDelay.AutoSize = true;
			lblDelay.Location = new Point(12, 70);
			lblDelay.Text = "Send &delay (minutes):";

			numDelay.Location = new Point(140, 68);
			numDelay.Size = new Size(60, 20);

			btnOK.DialogResult = DialogResult.OK;
			btnOK.FlatStyle = FlatStyle.System;
			btnOK.Location = new Point(44, 104);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(btnOK_Click);

			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.FlatStyle = FlatStyle.System;
			btnCancel.Location = new Point(125, 104);
			btnCancel.Text = "&Cancel";

			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(212, 139);
			Controls.AddRange(new Control[] {
				chkRuleChecker, chkLogger, lblDelay, numDelay, btnOK, btnCancel});
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Settings";
			ResumeLayout(false);
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Saves the settings; the OK button's DialogResult closes the dialog
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			_setting.EnabledRuleChecker = chkRuleChecker.Checked;
			_setting.EnabledLogger = chkLogger.Checked;
			// numDelay keeps its default range of 0 to 100 with no decimals, so the cast loses
			// nothing.
			_setting.DelayTimer = (int)numDelay.Value;
			_setting.Save();
		}

		#endregion
	}
}
