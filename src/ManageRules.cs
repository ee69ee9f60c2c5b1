/*
 * Edits the rule list in memory. Load fills the list box from the stored rules, and selecting a
 * rule copies it into the text boxes. Add/Update and Remove change only the list, and OK writes
 * the whole list back, so Cancel discards every change.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MailManAddin
{
	/// <summary>
	/// Lists the stored rules by name and lets the user add, update and remove them.
	/// </summary>
	public class ManageRules : Form
	{
		#region Private Variables

		private ListBox lstRules;
		private Label lblName, lblDomains, lblKeywords;
		private TextBox txtName, txtDomains, txtKeywords;
		private Button btnAdd, btnRemove, btnOK, btnCancel;

		#endregion

		#region Constructor

		public ManageRules()
		{
			InitializeComponent();
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// btnAdd is the AcceptButton, so Enter adds or updates a rule instead of closing the
		/// dialog, which closes only through OK or Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			lstRules = new ListBox();
			lblName = new Label();
			txtName = new TextBox();
			lblDomains = new Label();
			txtDomains = new TextBox();
			lblKeywords = new Label();
			txtKeywords = new TextBox();
			btnAdd = new Button();
			btnRemove = new Button();
			btnOK = new Button();
			btnCancel = new Button();
			SuspendLayout();

			lstRules.DisplayMember = "Name";
			lstRules.Location = new Point(12, 12);
			lstRules.Size = new Size(160, 186);
			lstRules.SelectedIndexChanged += new EventHandler(lstRules_SelectedIndexChanged);

			lblName.AutoSize = true;
			lblName.Location = new Point(184, 12);
			lblName.Text = "&Name:";

			txtName.Location = new Point(184, 28);
			txtName.Size = new Size(220, 20);

			lblDomains.AutoSize = true;
			lblDomains.Location = new Point(184, 56);
			lblDomains.Text = "&Domains (comma-separated):";

			txtDomains.Location = new Point(184, 72);
			txtDomains.Size = new Size(220, 20);

			lblKeywords.AutoSize = true;
			lblKeywords.Location = new Point(184, 100);
			lblKeywords.Text = "&Keywords (comma-separated):";

			txtKeywords.Location = new Point(184, 116);
			txtKeywords.Size = new Size(220, 20);

			btnAdd.FlatStyle = FlatStyle.System;
			btnAdd.Location = new Point(184, 148);
			btnAdd.Text = "&Add/Update";
			btnAdd.Click += new EventHandler(btnAdd_Click);

			btnRemove.FlatStyle = FlatStyle.System;
			btnRemove.Location = new Point(265, 148);
			btnRemove.Text = "&Remove";
			btnRemove.Click += new EventHandler(btnRemove_Click);

			btnOK.DialogResult = DialogResult.OK;
			btnOK.FlatStyle = FlatStyle.System;
			btnOK.Location = new Point(248, 210);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(btnOK_Click);

			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.FlatStyle = FlatStyle.System;
			btnCancel.Location = new Point(329, 210);
			btnCancel.Text = "&Cancel";

			AcceptButton = btnAdd;
			CancelButton = btnCancel;
			ClientSize = new Size(416, 245);
			Controls.AddRange(new Control[] {
				lstRules, lblName, txtName, lblDomains, txtDomains,
				lblKeywords, txtKeywords, btnAdd, btnRemove, btnOK, btnCancel});
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Manage Rules";
			Load += new EventHandler(ManageRules_Load);
			ResumeLayout(false);
		}
		#endregion

		#region Event Handlers

		private void ManageRules_Load(object sender, EventArgs e)
		{
			lstRules.Items.AddRange(RuleConfiguration.Load().ToArray());
		}

		/// <summary>
		/// Shows the selected rule in the text boxes
		/// </summary>
		private void lstRules_SelectedIndexChanged(object sender, EventArgs e)
		{
			Rule rule = lstRules.SelectedItem as Rule;
			if(rule == null)
				return;
			txtName.Text = rule.Name;
			// Joining with ", " round-trips through SplitList, which trims the entries back off.
			txtDomains.Text = string.Join(", ", rule.Domains);
			txtKeywords.Text = string.Join(", ", rule.Keywords);
		}

		/// <summary>
		/// Stores the text boxes as a rule, replacing the rule of the same name
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			if(txtName.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, "Enter a name for the rule.", "Manage Rules");
				return;
			}

			Rule rule = new Rule();
			rule.Name = txtName.Text.Trim();
			rule.Domains = SplitList(txtDomains.Text);
			rule.Keywords = SplitList(txtKeywords.Text);

			// FindStringExact compares the displayed Name ignoring case, so "partners" replaces
			// "Partners" in place rather than adding a second rule.
			int index = lstRules.FindStringExact(rule.Name);
			if(index < 0)
				lstRules.Items.Add(rule);
			else
				lstRules.Items[index] = rule;
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			if(lstRules.SelectedIndex >= 0)
				lstRules.Items.RemoveAt(lstRules.SelectedIndex);
		}

		/// <summary>
		/// Saves the list; the OK button's DialogResult closes the dialog
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			RuleConfiguration.Save(new ArrayList(lstRules.Items));
		}

		#endregion

		/// <summary>
		/// The comma-separated entries of the text, trimmed, blank ones left out
		/// </summary>
		private static string[] SplitList(string text)
		{
			// For example, "example.com, , b.org" gives ["example.com", "b.org"], and empty text
			// gives an empty array.
			return text.Split(',').Select(entry => entry.Trim()).Where(entry => entry.Length > 0).ToArray();
		}
	}
}
