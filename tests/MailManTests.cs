/*
 * Connects the add-in to a fresh application for each test and steers its modal dialogs with timed
 * steps. Every test starts from a deleted registry key, an empty rule file and an empty log.
 * Parallel runs are off because those stores and Application.OpenForms are shared. Click and Send
 * arm Answer before the action that opens a dialog, because that action blocks until the dialog
 * closes.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Extensibility;
using Microsoft.Office.Core;
using Microsoft.Win32;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MailManAddin.Tests
{
	/// <summary>
	/// Runs the add-in as Outlook does, on the stand-in, each dialog answered by the test.
	/// </summary>
	public class MailManTests : IDisposable
	{
		private readonly Outlook.Application _application = new Outlook.Application();
		private CommandBarControls _menu;
		private Timer _pending;

		public MailManTests()
		{
			// The false argument skips the error when the key is absent.
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\MailMan", false);
			RuleConfiguration.Save(new ArrayList());
			Logger.ClearLog();
		}

		public void Dispose() => _pending?.Dispose();

		/// <summary>
		/// Calls OnStartupComplete only in startup mode, as Outlook does, and caches the MailMan
		/// popup's controls for Click and Send.
		/// </summary>
		private CommandBarControls Start(ext_ConnectMode connectMode = ext_ConnectMode.ext_cm_Startup)
		{
			Array custom = null;
			Connect connect = new Connect();
			connect.OnConnection(_application, connectMode, null, ref custom);
			if(connectMode == ext_ConnectMode.ext_cm_Startup)
				connect.OnStartupComplete(ref custom);
			return _menu = ((CommandBarPopup)_application.ActiveExplorer().CommandBars.ActiveMenuBar.Controls["MailMan"]).Controls;
		}

		/// <summary>
		/// Each step in turn acts on the dialog on top, 200 ms after the step before it.
		/// </summary>
		private void Answer(Action<Form>[] steps)
		{
			_pending?.Dispose();
			if(steps.Length == 0)
				return;
			// A Windows Forms timer ticks on the message loop, which an open modal dialog keeps
			// running, so each tick fires while that dialog is open.
			Timer timer = _pending = new Timer { Interval = 200 };
			timer.Tick += delegate
			{
				// Answer disposes this timer, the pending one, before it starts the next.
				Answer(steps.Skip(1).ToArray());
				// The next step must be armed first, because this step may open another modal
				// dialog, such as a message box, and block until the next step closes it. The
				// newest open form is taken as the one on top, message boxes included.
				steps[0](Application.OpenForms[Application.OpenForms.Count - 1]);
			};
			timer.Start();
		}

		private void Click(string caption, params Action<Form>[] steps)
		{
			Answer(steps);
			((CommandBarButton)(_menu ?? Start())[caption]).Execute();
		}

		private Outlook.MailItem Send(string to, string body, params Action<Form>[] steps)
		{
			Outlook.MailItem mail = (Outlook.MailItem)_application.CreateItem(Outlook.OlItemType.olMailItem);
			mail.To = to;
			mail.Subject = "Report";
			mail.Body = body;
			if(_menu == null)
				Start();
			Answer(steps);
			mail.Send();
			return mail;
		}

		/// <summary>
		/// Reads a private field by name. GetField returns null for a name the form lacks, so the
		/// call then fails.
		/// </summary>
		private static T Field<T>(Form form, string name) =>
			(T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

		/// <summary>
		/// The deferred time was set at send, before now, so with 5 minutes it must lie between
		/// now+4 and now+5 minutes.
		/// </summary>
		private static void AssertDeferred(Outlook.MailItem mail, int minutes) =>
			Assert.InRange(mail.DeferredDeliveryTime, DateTime.Now.AddMinutes(minutes - 1), DateTime.Now.AddMinutes(minutes));

		[Theory]
		[InlineData(ext_ConnectMode.ext_cm_Startup)]
		[InlineData(ext_ConnectMode.ext_cm_AfterStartup)]
		public void StartAddsMenuAndChecksSentMail(ext_ConnectMode connectMode)
		{
			// This is saved before Start. With no rules stored, the mail goes without a dialog but
			// is still deferred 5 minutes.
			new UserSetting { DelayTimer = 5 }.Save();
			Assert.Equal(new[] { "Manage Rules...", "View Log...", "Settings...", "Register...", "About..." },
				Start(connectMode).Cast<CommandBarControl>().Select(control => control.Caption));
			AssertDeferred(Send("bob@example.com", "hello"), 5);
		}

		[Fact]
		public void ViewLogListsAndClearsEntries()
		{
			Logger.WriteLog("Send", "bob@example.com", "Report", "Partners");
			ListView list = null;
			string row = null;
			Click("View Log...", form =>
			{
				list = Field<ListView>(form, "lvLogs");
				// Columns 2 and 5 hold the action and the rule name, giving "SendPartners".
				row = list.Items[0].SubItems[2].Text + list.Items[0].SubItems[5].Text;
				Field<Button>(form, "btnClear").PerformClick();
				form.Close();
			});
			Assert.Equal("SendPartners", row);
			Assert.Empty(list.Items);
			Assert.Empty(Logger.GetLog());
		}

		[Fact]
		public void MatchingMailAsksThenSendsOrCancelsAndLogs()
		{
			new UserSetting { DelayTimer = 5 }.Save();
			RuleConfiguration.Save(new ArrayList { new Rule { Name = "Partners", Domains = new[] { "example.com" }, Keywords = new[] { "secret" } } });
			ConfirmMail shown = null;

			// The domain matches despite its case, and the dialog shows the rule's own spelling,
			// "example.com". Accepting sends the mail, deferred 5 minutes.
			Outlook.MailItem mail = Send("bob@Example.com", "hello", form => (shown = (ConfirmMail)form).AcceptButton.PerformClick());
			Assert.Equal("This mail breaks the rule: Partners", shown.lblError.Text);
			Assert.Equal("example.com", shown.txtAddressDomains.Text);
			Assert.True(mail.Sent);
			AssertDeferred(mail, 5);

			// Only the keyword matches here, and "Secret" in the body is reported as the rule's
			// "secret". Cancelling leaves Sent false and logs Cancel.
			Assert.False(Send("ann@other.org", "the Secret plan", form => (shown = (ConfirmMail)form).CancelButton.PerformClick()).Sent);
			Assert.Equal("secret", shown.txtKeywords.Text);
			Assert.Equal(new[] { "Send", "Cancel" }, Logger.GetLog().Select(line => line.Split('\t')[2]));
			// Log lines are tab-separated, with the subject and the rule name last.
			Assert.EndsWith("\tReport\tPartners", Logger.GetLog()[1]);

			// No match and no delay: not deferred. Logger off: no entry. Rule checker off: no dialog.
			new UserSetting { DelayTimer = 0 }.Save();
			Assert.Equal(new DateTime(4501, 1, 1), Send("bob@other.org", "hello").DeferredDeliveryTime);
			// Each new UserSetting reads the stored values first and its initializer overrides
			// only the named ones, so DelayTimer stays 0 here and the logger stays off in the last
			// save below.
			new UserSetting { EnabledLogger = false }.Save();
			Send("bob@example.com", "hello", form => form.AcceptButton.PerformClick());
			Assert.Equal(2, Logger.GetLog().Length);
			// A null body still reaches the dialog through the domain match.
			Assert.False(Send("bob@example.com", null, form => form.CancelButton.PerformClick()).Sent);
			new UserSetting { EnabledRuleChecker = false, DelayTimer = 2 }.Save();
			// With the checker off no dialog opens, so the close step never runs and Dispose stops
			// its timer, while the delay of 2 still applies.
			AssertDeferred(Send("bob@example.com", "hello", form => form.Close()), 2);
		}

		[Fact]
		public void ManageRulesStoresOnOkOnly()
		{
			string refusal = null;
			Click("Manage Rules...", form =>
			{
				// Add with no name shows a message box captioned "Manage Rules". The next step
				// reads and closes it, and the third finds the rule form on top again with the
				// domains still typed.
				Field<TextBox>(form, "txtDomains").Text = "example.com, , b.org";
				Field<Button>(form, "btnAdd").PerformClick();
			}, box => { refusal = box.Text; box.Close(); }, form =>
			{
				Field<TextBox>(form, "txtName").Text = "Partners";
				Field<Button>(form, "btnAdd").PerformClick();
				Field<Button>(form, "btnOK").PerformClick();
			});
			Assert.Equal("Manage Rules", refusal);
			Assert.Equal(new[] { "example.com", "b.org" }, RuleConfiguration.Load().Cast<Rule>().Single().Domains);

			Click("Manage Rules...", form =>
			{
				Field<TextBox>(form, "txtName").Text = "Other";
				Field<Button>(form, "btnAdd").PerformClick();
				// Cancel closes without btnOK_Click, so "Other" is never saved.
				form.CancelButton.PerformClick();
			});
			Assert.Single(RuleConfiguration.Load());
		}

		[Fact]
		public void SettingsOkStoresValues()
		{
			Click("Settings...", form =>
			{
				Field<NumericUpDown>(form, "numDelay").Value = 7;
				Field<CheckBox>(form, "chkLogger").Checked = false;
				form.AcceptButton.PerformClick();
			});
			UserSetting setting = new UserSetting();
			// The rule checker reads true because the key was deleted and the form saved the
			// default unchanged.
			Assert.Equal(new object[] { true, false, 7 }, new object[] { setting.EnabledRuleChecker, setting.EnabledLogger, setting.DelayTimer });
		}

		[Fact]
		public void RuleMatchesIgnoringCaseAndSkipsBlankEntries()
		{
			Rule rule = new Rule { Domains = new[] { "Example.com", "", "b.org" }, Keywords = new[] { "Secret", " ", "plan" } };
			// The trailing space yields an empty token, which cannot match because blank domains
			// are skipped. Matches keep the rule's order and spelling.
			Assert.Equal("Example.com, b.org", rule.MatchDomain("example.COM c.net b.org "));
			Assert.Equal(string.Empty, rule.MatchDomain("c.net "));
			Assert.Equal("Secret, plan", rule.MatchKeyword("the secret PLAN"));
			Assert.Equal(string.Empty, rule.MatchKeyword("hello there"));
		}

		[Fact]
		public void RegisterRefusesKeysAndStoresNothing()
		{
			Form opened = null;
			string empty = null, refused = null;
			// A name alone gives "Missing Field", and adding a key then gives "Registration
			// Failed" because the check refuses it. The last step closes the form.
			Click("Register...",
				form => { Field<TextBox>(opened = form, "txtUserName").Text = "Ann"; form.AcceptButton.PerformClick(); },
				box => { empty = box.Text; box.Close(); },
				form => { Field<TextBox>(form, "txtLicenseKey").Text = "1234-5678"; form.AcceptButton.PerformClick(); },
				box => { refused = box.Text; box.Close(); },
				form => form.Close());
			Assert.IsType<Register>(opened);
			Assert.Equal(new[] { "Missing Field", "Registration Failed" }, new[] { empty, refused });
			// Save never ran, so the key deleted in the constructor is still absent.
			Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\MailMan"));
		}

		[Fact]
		public void AboutShowsVersion()
		{
			string version = null;
			Click("About...", form => { version = Field<Label>(form, "lblVersion").Text; form.Close(); });
			Assert.Equal("Version " + typeof(Connect).Assembly.GetName().Version, version);
		}
	}
}
