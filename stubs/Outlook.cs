// Stand-in for Outlook and Office: the Outlook application and its mail items, with only the
// members that MailMan and the host example use.
using System;
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
	public enum OlItemType
	{
		olMailItem = 0
	}

	public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);

	public class Application
	{
		private readonly Explorer _explorer = new Explorer();

		public event ApplicationEvents_11_ItemSendEventHandler ItemSend;

		public Explorer ActiveExplorer()
		{
			return _explorer;
		}

		public object CreateItem(OlItemType ItemType)
		{
			return new MailItem(this);
		}

		/// <summary>
		/// Raises ItemSend; true when a handler cancelled the send.
		/// </summary>
		internal bool RaiseItemSend(object item)
		{
			bool cancel = false;
			if(ItemSend != null)
				ItemSend(item, ref cancel);
			return cancel;
		}
	}

	public class Explorer
	{
		public CommandBars CommandBars { get; } = new CommandBars();
	}

	public class MailItem
	{
		private readonly Application _application;

		internal MailItem(Application application)
		{
			_application = application;
		}

		public string To { get; set; } = string.Empty;
		public string CC { get; set; } = string.Empty;
		public string BCC { get; set; } = string.Empty;
		public string Subject { get; set; } = string.Empty;
		public string Body { get; set; } = string.Empty;
		// Outlook's value for no deferred delivery.
		public DateTime DeferredDeliveryTime { get; set; } = new DateTime(4501, 1, 1);
		public bool Sent { get; private set; }

		/// <summary>
		/// A recipient for each address written in To, CC and BCC.
		/// </summary>
		public Recipients Recipients
		{
			get
			{
				Recipients recipients = new Recipients();
				foreach(string address in (To + ";" + CC + ";" + BCC).Split(';', ','))
					if(address.Trim().Length > 0)
						recipients.Add(new Recipient { Address = address.Trim() });
				return recipients;
			}
		}

		/// <summary>
		/// The mail is sent unless an ItemSend handler cancels it.
		/// </summary>
		public void Send()
		{
			Sent = !_application.RaiseItemSend(this);
		}
	}

	public class Recipients : ArrayList
	{
	}

	public class Recipient
	{
		public string Address { get; set; }
	}
}
