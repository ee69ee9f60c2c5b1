using System;
using Microsoft.Win32;

namespace MailManAddin
{
	/// <summary>
	/// The user's settings, kept in the registry under HKEY_CURRENT_USER\Software\MailMan.
	/// </summary>
	public class UserSetting
	{
		private const string KEY = @"Software\MailMan";

		#region Constructor

		public UserSetting()
		{
			using(RegistryKey key = Registry.CurrentUser.OpenSubKey(KEY))
			{
				if(key == null)
					return;
				EnabledRuleChecker = Convert.ToBoolean(key.GetValue("EnabledRuleChecker", true));
				EnabledLogger = Convert.ToBoolean(key.GetValue("EnabledLogger", true));
				DelayTimer = Convert.ToInt32(key.GetValue("DelayTimer", 0));
				UserName = (string)key.GetValue("UserName", string.Empty);
				LicenseKey = (string)key.GetValue("LicenseKey", string.Empty);
			}
		}

		#endregion

		#region Public Members

		public bool EnabledRuleChecker { get; set; } = true;
		public bool EnabledLogger { get; set; } = true;
		// Whole minutes that sent mail is held back.
		public int DelayTimer { get; set; }
		public string UserName { get; set; } = string.Empty;
		public string LicenseKey { get; set; } = string.Empty;

		/// <summary>
		/// Whether the licence check accepts the stored user name and key.
		/// </summary>
		public bool IsValidLicense
		{
			get { return LicenseServer.Validate(UserName, LicenseKey); }
		}

		public void Save()
		{
			using(RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
			{
				key.SetValue("EnabledRuleChecker", EnabledRuleChecker);
				key.SetValue("EnabledLogger", EnabledLogger);
				key.SetValue("DelayTimer", DelayTimer);
				key.SetValue("UserName", UserName);
				key.SetValue("LicenseKey", LicenseKey);
			}
		}

		#endregion
	}
}
