/*
 * Drives the add-in as Outlook would: connects it at startup, prints the MailMan menu's captions,
 * then reads lines until "quit" or end of input and disconnects it. A "send " line sends a mail
 * through the add-in's send handling, and any other line clicks the menu button with that caption.
 */
using System;
using Extensibility;
using MailManAddin;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace MailManHost
{
	/// <summary>
	/// Plays Outlook's part: loads the add-in as Outlook does at startup and reads commands.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			Outlook.Application application = new Outlook.Application();
			Connect connect = new Connect();
			Array custom = new object[0];
			connect.OnConnection(application, ext_ConnectMode.ext_cm_Startup, null, ref custom);
			connect.OnStartupComplete(ref custom);

			CommandBarPopup menu = (CommandBarPopup)application.ActiveExplorer().CommandBars.ActiveMenuBar.Controls["MailMan"];
			foreach(CommandBarControl control in menu.Controls)
				Console.WriteLine(control.Caption);

			string line;
			while((line = Console.ReadLine()) != null && line != "quit")
			{
				if(line.StartsWith("send "))
				{
					// Appending "||" guarantees three fields, so "x|Hi" gives To "x", Subject "Hi"
					// and an empty Body. With "a|b|c|d", Body is "c" and the text after the third
					// pipe is dropped.
					string[] fields = (line.Substring(5) + "||").Split('|');
					Outlook.MailItem mail = (Outlook.MailItem)application.CreateItem(Outlook.OlItemType.olMailItem);
					mail.To = fields[0];
					mail.Subject = fields[1];
					mail.Body = fields[2];
					mail.Send();
					Console.WriteLine((mail.Sent ? "sent" : "cancelled") + ", deferred delivery time " + mail.DeferredDeliveryTime);
				}
				else if(menu.Controls[line] is CommandBarButton button)
					button.Execute();
				else
					Console.WriteLine("Unknown command.");
			}

			connect.OnBeginShutdown(ref custom);
			connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
		}
	}
}
