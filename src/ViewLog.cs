/*
 * Shows the mail log in a modal six-column list view and lets the user export or clear it. On
 * load, each line from Logger.GetLog is split on tabs into one row; Save File As hands the chosen
 * path to Logger.WriteLogAsFile; Clear Log empties the stored log and the list; Cancel closes the
 * form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MailManAddin
{
	public class ViewLog : System.Windows.Forms.Form
	{
		#region Private Variables

		/// <summary>
		/// These six columns take, in this order, the tab-separated fields of each log line.
		/// </summary>
		private System.Windows.Forms.ColumnHeader colDate;
		private System.Windows.Forms.ColumnHeader colTime;
		private System.Windows.Forms.ColumnHeader colUser;
		private System.Windows.Forms.ColumnHeader colReciever;
		private System.Windows.Forms.ColumnHeader colSubject;
		private System.Windows.Forms.ColumnHeader colMatchedRules;
		private System.Windows.Forms.Button btnSaveAs;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ListView lvLogs;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructor

		public ViewLog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		#region Override Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvLogs = new System.Windows.Forms.ListView();
			this.colDate = new System.Windows.Forms.ColumnHeader();
			this.colTime = new System.Windows.Forms.ColumnHeader();
			this.colUser = new System.Windows.Forms.ColumnHeader();
			this.colReciever = new System.Windows.Forms.ColumnHeader();
			this.colSubject = new System.Windows.Forms.ColumnHeader();
			this.colMatchedRules = new System.Windows.Forms.ColumnHeader();
			this.btnSaveAs = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvLogs
			// 
			this.lvLogs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colDate,
																					  this.colTime,
																					  this.colUser,
																					  this.colReciever,
																					  this.colSubject,
																					  this.colMatchedRules});
			this.lvLogs.FullRowSelect = true;
			this.lvLogs.GridLines = true;
			this.lvLogs.Location = new System.Drawing.Point(12, 12);
			this.lvLogs.Name = "lvLogs";
			this.lvLogs.Size = new System.Drawing.Size(552, 344);
			this.lvLogs.TabIndex = 0;
			this.lvLogs.View = System.Windows.Forms.View.Details;
			// 
			// colDate
			// 
			this.colDate.Text = "Date";
			this.colDate.Width = 70;
			// 
			// colTime
			// 
			this.colTime.Text = "Time";
			this.colTime.Width = 70;
			// 
			// colUser
			// 
			this.colUser.Text = "User Sent Mail";
			this.colUser.Width = 100;
			// 
			// colReciever
			// 
			this.colReciever.Text = "To";
			this.colReciever.Width = 100;
			// 
			// colSubject
			// 
			this.colSubject.Text = "Subject";
			this.colSubject.Width = 120;
			// 
			// colMatchedRules
			// 
			this.colMatchedRules.Text = "Matched Rule(s)";
			this.colMatchedRules.Width = 90;
			// 
			// btnSaveAs
			// 
			this.btnSaveAs.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSaveAs.Location = new System.Drawing.Point(136, 372);
			this.btnSaveAs.Name = "btnSaveAs";
			this.btnSaveAs.Size = new System.Drawing.Size(96, 23);
			this.btnSaveAs.TabIndex = 1;
			this.btnSaveAs.Text = "&Save File As...";
			this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
			// 
			// btnClear
			// 
			this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClear.Location = new System.Drawing.Point(252, 372);
			this.btnClear.Name = "btnClear";
			this.btnClear.TabIndex = 2;
			this.btnClear.Text = "Clear &Log";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(344, 372);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ViewLog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(576, 406);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnSaveAs);
			this.Controls.Add(this.lvLogs);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ViewLog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "View Log";
			this.Load += new System.EventHandler(this.ViewLog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Event Handler for the <Save File As...> button
		/// </summary>
		private void btnSaveAs_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.SaveFileDialog saveFileDialog = new SaveFileDialog();
			// Any result other than OK leaves the log unwritten.
			if(saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				Logger.WriteLogAsFile(saveFileDialog.FileName);
		}

		/// <summary>
		/// Event handler for the <Clear Log> button
		/// </summary>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
			// The stored log is cleared before the rows are removed, so the list shows the
			// now-empty log without a reload.
			Logger.ClearLog();
			lvLogs.Items.Clear();
		}

		/// <summary>
		/// Event handler for the <Cancel> button
		/// Closes the dialog
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Escape reaches this too, since btnCancel is the form's CancelButton.
			Close();
		}

		/// <summary>
		/// Event handler for the form load. Loads the log into the listview
		/// </summary>
		private void ViewLog_Load(object sender, System.EventArgs e)
		{
			//Get the log from the Logger class
			string[] rgsLog = Logger.GetLog();
			string[] rgsField;
			//Loop the log line by line and put it ineto the listview
			foreach(string sLog in rgsLog)
			{
				// Each field fills the next column, e.g. "a\tb\tc" puts "a" under Date, "b" under
				// Time and "c" under User Sent Mail, with the rest blank.
				rgsField = sLog.Split("\t".ToCharArray());
				lvLogs.Items.Add(new ListViewItem(rgsField));
			}
		}

		#endregion

		
	}
}
