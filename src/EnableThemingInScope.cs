using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MailManAddin
{
	/// <summary>
	/// On Windows with themes present, activates Common Controls 6 for the scope of a using
	/// block, so that the dialogs created inside it draw with the system theme. Elsewhere it
	/// does nothing: Mono on Linux reports themes present but has no CreateActCtx.
	/// </summary>
	public class EnableThemingInScope : IDisposable
	{
		#region Private Members

		private IntPtr _actCtx = IntPtr.Zero;
		private IntPtr _cookie = IntPtr.Zero;

		#endregion

		#region Constructor

		public EnableThemingInScope(bool enable)
		{
			if(!enable || Environment.OSVersion.Platform != PlatformID.Win32NT || !OSFeature.Feature.IsPresent(OSFeature.Themes))
				return;

			// System.Windows.Forms.dll holds the manifest that asks for Common Controls 6, as
			// resource 101.
			ACTCTX actCtx = new ACTCTX();
			actCtx.cbSize = Marshal.SizeOf(typeof(ACTCTX));
			actCtx.dwFlags = ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID | ACTCTX_FLAG_RESOURCE_NAME_VALID;
			actCtx.lpSource = typeof(Form).Assembly.Location;
			actCtx.lpAssemblyDirectory = Path.GetDirectoryName(actCtx.lpSource);
			actCtx.lpResourceName = (IntPtr)101;

			_actCtx = CreateActCtx(ref actCtx);
			if(_actCtx == (IntPtr)(-1))
				_actCtx = IntPtr.Zero;
			else if(!ActivateActCtx(_actCtx, out _cookie))
				_cookie = IntPtr.Zero;
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			if(_cookie != IntPtr.Zero)
				DeactivateActCtx(0, _cookie);
			if(_actCtx != IntPtr.Zero)
				ReleaseActCtx(_actCtx);
			_cookie = _actCtx = IntPtr.Zero;
		}

		#endregion

		#region Kernel32

		private const int ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID = 0x004;
		private const int ACTCTX_FLAG_RESOURCE_NAME_VALID = 0x008;

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct ACTCTX
		{
			public int cbSize;
			public int dwFlags;
			public string lpSource;
			public ushort wProcessorArchitecture;
			public ushort wLangId;
			public string lpAssemblyDirectory;
			public IntPtr lpResourceName;
			public string lpApplicationName;
			public IntPtr hModule;
		}

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr CreateActCtx(ref ACTCTX actctx);

		[DllImport("kernel32.dll")]
		private static extern bool ActivateActCtx(IntPtr hActCtx, out IntPtr lpCookie);

		[DllImport("kernel32.dll")]
		private static extern bool DeactivateActCtx(int dwFlags, IntPtr lpCookie);

		[DllImport("kernel32.dll")]
		private static extern void ReleaseActCtx(IntPtr hActCtx);

		#endregion
	}
}
