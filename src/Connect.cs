using System;
using System.Resources;
using System.Collections;
using System.Windows.Forms;
using Extensibility;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Diagnostics;

namespace MailManAddin
{
	//
	// The GUID below is the managed CLSID for the add-in.
	//
	[GuidAttribute("880A4A7C-6795-4318-B666-016DF9F5160F"), ProgIdAttribute("MailManAddin.Connect")]
	public partial class Connect : Extensibility.IDTExtensibility2
	{
		public Connect()
		{
		}

		#region Private Members

		/// <summary>
		/// Set in OnConnection and cleared in OnDisconnection.
		/// </summary>
		private Outlook.Application _applicationObject = null;
		private object _addInInstance = null;
		
		private CommandBarPopup ctlMenu = null;
		private CommandBarButton mnuManageRules = null;
		private CommandBarButton mnuViewLog = null;
		private CommandBarButton mnuSetting = null;
		private CommandBarButton mnuRegister = null;
		private CommandBarButton mnuAbout = null;

		private Process _currentProcess = null;

		#endregion

		#region IDTExtensibility2 Members

		/// <summary>
		/// When the add-in loads after Outlook has started, the host does not raise
		/// OnStartupComplete, so it is called here to run the same setup. At startup the host
		/// raises it itself.
		/// </summary>
		public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref System.Array custom)
		{
			this._applicationObject = (Outlook.Application)application;
			this._addInInstance = addInInst;

			//Don't initialize here, initialization is done in OnStartupComplete
			if(connectMode != ext_ConnectMode.ext_cm_Startup)
				OnStartupComplete(ref custom);
		}

		/// <summary>
		/// On host shutdown the host has already raised OnBeginShutdown. For any other unload it is
		/// called here, so it runs once either way.
		/// </summary>
		public void OnDisconnection(ext_DisconnectMode disconnectMode, ref System.Array custom)
		{
			//No need for OnBeginShutdown handler when ext_dm_HostShutdown shutdown
			if(disconnectMode != ext_DisconnectMode.ext_dm_HostShutdown)
				OnBeginShutdown(ref custom);

			_applicationObject = null;
			if(_currentProcess != null)
				_currentProcess.Kill();
		}
				
		/// <summary>
		/// Outlook passes items when the OnConnection event fires for previously loaded COM add-ins, as
		/// well as when the OnAddInsUpdate event fires and new COM add-ins are loaded. No items are passed
		/// when the COM add-in is loaded during Outlook startup.
		/// </summary>
		public void OnAddInsUpdate(ref System.Array custom)
		{
		}
		
		public void OnBeginShutdown(ref System.Array custom)
		{
		}

		/// <summary>
		/// Adds the MailMan menu to the active explorer's menu bar and starts checking sent mail.
		/// </summary>
		public void OnStartupComplete(ref System.Array custom)
		{
			CommandBarControls menuBar = _applicationObject.ActiveExplorer().CommandBars.ActiveMenuBar.Controls;
			ctlMenu = (CommandBarPopup)menuBar.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true);
			ctlMenu.Caption = "MailMan";

			CommandBarButton NewButton() => (CommandBarButton)ctlMenu.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
			AddSubButton(mnuManageRules = NewButton(), "Manage Rules...", false, mnuManageRules_Click);
			AddSubButton(mnuViewLog = NewButton(), "View Log...", false, mnuViewLog_Click);
			AddSubButton(mnuSetting = NewButton(), "Settings...", false, mnuSetting_Click);
			AddSubButton(mnuRegister = NewButton(), new UserSetting().IsValidLicense ? "Registered" : "Register...", true, mnuRegister_Click);
			AddSubButton(mnuAbout = NewButton(), "About...", false, mnuAbout_Click);

			_applicationObject.ItemSend += applicationObject_ItemSend;
		}

		#endregion

		#region CommandBarButton Clicks

		/// <summary>
		/// Method to add the submenu buttons for the MailMan command bar
		/// </summary>
		/// <param name="customButton">The sub menu button to be added</param>
		/// <param name="buttonName">The caption of the button</param>
		/// <param name="beginGroup">Whether to seperate the button from other buttons</param>
		/// <param name="handler">The handler for the button click</param>
		private void AddSubButton(CommandBarButton customButton, string buttonName, bool beginGroup, 
			Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler handler)
		{
			customButton.Style = Microsoft.Office.Core.MsoButtonStyle.msoButtonIconAndCaption;
			customButton.Caption = buttonName;
			customButton.BeginGroup = beginGroup;
			// The "!<ProgId>" form routes the click to this add-in, so it must match the
			// ProgIdAttribute on Connect.
			customButton.OnAction = "!<MailManAddin.Connect>";
			// The buttons are held in fields because a released button object stops raising Click.
			customButton.Click += handler;
		}

		/// <summary>
		/// Handler for the Manage Rules menu button
		/// </summary>
		private void mnuManageRules_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			// The form is created and shown modally inside the scope, so the scope stays active
			// until the dialog closes.
			using(new EnableThemingInScope(true))
			{
				ManageRules manageRules = new ManageRules();
				manageRules.ShowDialog();
			}
		}

		/// <summary>
		/// Handler for the Settings menu button
		/// </summary>
		private void mnuSetting_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			using(new EnableThemingInScope(true))
			{
				Setting setting = new Setting();
				setting.ShowDialog();
			}
		}

		/// <summary>
		/// Handler for the View Log menu button
		/// </summary>
		private void mnuViewLog_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			using(new EnableThemingInScope(true))
			{
				ViewLog log = new ViewLog();
				log.ShowDialog();
			}
		}

		/// <summary>
		/// Handler for the Register/Registered menu button
		/// </summary>
		private void mnuRegister_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			using(new EnableThemingInScope(true))
			{
				//Load the user settings to check whether there is a user registered
				UserSetting user = new UserSetting();

				//If there's a user registered, show the Success form
				//displaying registered user information
				if(user.IsValidLicense)
				{
					Success success = new Success(user.UserName);
					success.ShowDialog();
				}
				//Otherwise, show the registration form
				else
				{
					Register register = new Register();
					register.ShowDialog();
				}
			}

		}

		/// <summary>
		/// Handler for the About menu button
		/// </summary>
		private void mnuAbout_Click(CommandBarButton Ctrl, ref bool CancelDefault)
		{
			using(new EnableThemingInScope(true))
			{
				About about = new About();
				about.ShowDialog();
			}
		}

		#endregion

		/// <summary>
		/// The ItemSend event handler of the Outlook.Application object
		/// </summary>
		private void applicationObject_ItemSend(object item, ref bool CancelDefault)
		{
			//Check whether it is a mailitem
			Microsoft.Office.Interop.Outlook.MailItem mailItem = item as Microsoft.Office.Interop.Outlook.MailItem;

			//Only mail items are handled
			if(mailItem == null)
				return;

			//The action to log ("Send" or "Cancel")
			string sAction = string.Empty;

			//Get the recipients of the mail
			Microsoft.Office.Interop.Outlook.Recipients rcpts = mailItem.Recipients;
			//The domains of the recipients
			string sAddressDomains = string.Empty;

			//Loop through the recipients and get the e-mail addresses
			foreach(Microsoft.Office.Interop.Outlook.Recipient rcpt in rcpts)
			{
				//Split the email address using the @ sign
				//The domain is stored in [1] of the string array that returns
				//from the split 
				string [] data = rcpt.Address.Split(new Char [] {'@'});

				//Concatenate the domains
				if(data.Length > 1)
					sAddressDomains += data[1] + " ";
			}

			//If the item is a MailItem
			if(item != null)
			{
				//Get the user settings
				UserSetting setting = new UserSetting();

				//Check whether the rules checker is enabled
				if(setting.EnabledRuleChecker)
				{
					//Concatenate the subject and body of the mailitem, put it into sTotalText
					string sTotalText = (mailItem.Subject ?? string.Empty).Trim() + " " + (mailItem.Body ?? string.Empty).Trim();

					//Retrieve the rules
					ArrayList rgRules = RuleConfiguration.Load();

					//Loop through the rules
					foreach(Rule rule in rgRules)
					{
						//Get the address domain that matches the one that comes with the current rule
						string sMatchedAddressDomain = rule.MatchDomain(sAddressDomains);
						//Get the keyword that matches the one that comes with the current rule
						string sMatchedKeyword = rule.MatchKeyword(sTotalText);

						//If there is an address domain that matches, or a keyword that matches, display the dialog
						//This dialog just says which rule is broken, and shows which address domains broke the rule
						//and which keywords broke the rule
						if(sMatchedAddressDomain != string.Empty || sMatchedKeyword != string.Empty)
						{
							//Enable the theme that was applied to the system
							using(new EnableThemingInScope(true))
							{
								//Display the confirmation dialog
								ConfirmMail frmMail = new ConfirmMail();
								// TopMost keeps the confirmation above the Outlook window while
								// the send waits on it.
								frmMail.TopMost = true;
								frmMail.txtReciever.Text = mailItem.To + "; " + mailItem.CC + "; " + mailItem.BCC;
								frmMail.txtSubject.Text = mailItem.Subject;
								// This appends to the label's existing text rather than replacing
								// it.
								frmMail.lblError.Text += rule.Name;
								// Only the first matching rule is reported. The method returns
								// after it, so later rules are never checked.
								frmMail.txtAddressDomains.Text = sMatchedAddressDomain;
								frmMail.txtKeywords.Text = sMatchedKeyword;

								//If the user clicks OK, stop the dialog and continue to send the mail
								if(frmMail.ShowDialog()==DialogResult.OK)
								{
									//Sending delay, the send method of the application object is not offical API
									//and is somewhat unpredictable, to compensate for this, currently the way is to
									//just delay the send with some seconds to allow for other tasks to be handled

									//Set the delay setting to that of the one stored in the user setting
									mailItem.DeferredDeliveryTime = DateTime.Now.AddMinutes(setting.DelayTimer);
									// On confirm the delay is set even when DelayTimer is 0, which
									// means now. For example, DelayTimer 5 at 10:00 holds the mail
									// until 10:05. Mail that matches no rule is delayed only when
									// DelayTimer is above 0.
									sAction = "Send";
								}
								//Otherwise, stop the sending of the mail
								else
								{
									// Setting CancelDefault stops Outlook from sending the item.
									CancelDefault = true;
									sAction = "Cancel";
								}
							}

							//If Logger is enable, log the mail
							if(setting.EnabledLogger)
							{
								// Only mail that matched a rule is logged. The entry is written
								// after the dialog closes, with "Send" or "Cancel" and the name of
								// the first matching rule.
								Logger.WriteLog(sAction, 
									mailItem.To + "; " + mailItem.CC + "; " + mailItem.BCC, 
									mailItem.Subject, 
									rule.Name);		
							}

							//Stop processing
							return;
						}//If Match
					}//foreach
				}//If UserSetting

				//Set the delay setting to that of the one stored in the user setting
				if(setting.DelayTimer > 0)
					mailItem.DeferredDeliveryTime = DateTime.Now.AddMinutes(setting.DelayTimer);
			}	//If MailItem
		}
	}
}
