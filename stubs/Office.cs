// Stand-in for Outlook and Office: the command bars that hold the add-in's menu, with only the
// members that MailMan and the host example use.
using System.Collections;

namespace Microsoft.Office.Core
{
	public enum MsoControlType
	{
		msoControlButton = 1,
		msoControlPopup = 10
	}

	public enum MsoButtonStyle
	{
		msoButtonIconAndCaption = 3
	}

	public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

	public class CommandBars
	{
		public CommandBar ActiveMenuBar { get; } = new CommandBar();
	}

	public class CommandBar
	{
		public CommandBarControls Controls { get; } = new CommandBarControls();
	}

	public class CommandBarControls : IEnumerable
	{
		private readonly ArrayList _controls = new ArrayList();

		public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			CommandBarControl control = (MsoControlType)Type == MsoControlType.msoControlPopup
				? (CommandBarControl)new CommandBarPopup() : new CommandBarButton();
			_controls.Add(control);
			return control;
		}

		/// <summary>
		/// The control with the given caption, or null.
		/// </summary>
		public CommandBarControl this[string caption]
		{
			get
			{
				foreach(CommandBarControl control in _controls)
					if(control.Caption == caption)
						return control;
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _controls.GetEnumerator();
		}
	}

	public class CommandBarControl
	{
		public string Caption { get; set; } = string.Empty;
		public bool BeginGroup { get; set; }
	}

	public class CommandBarPopup : CommandBarControl
	{
		public CommandBarControls Controls { get; } = new CommandBarControls();
	}

	public class CommandBarButton : CommandBarControl
	{
		public MsoButtonStyle Style { get; set; }
		public string OnAction { get; set; }
		public event _CommandBarButtonEvents_ClickEventHandler Click;

		/// <summary>
		/// Raises Click, as Office does when the user clicks the button.
		/// </summary>
		public void Execute()
		{
			bool cancelDefault = false;
			if(Click != null)
				Click(this, ref cancelDefault);
		}
	}
}
