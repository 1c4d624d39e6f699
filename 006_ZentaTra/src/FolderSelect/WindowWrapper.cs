using System.Windows.Forms;

namespace FolderSelect
{
    /// <summary>
    /// Provides a wrapper for the window that will own the <see cref="FolderSelectDialog"/>. This should be used instead of automatically passing in a window handle so that the calling code then has the option of opening a .NET file dialog.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        /// <summary>
        /// The handle is stored as given and is never checked, closed or released here.
        /// </summary>
        private nint _hwnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="WindowWrapper"/> class based on a given window handle.
        /// </summary>
        /// <param name="handle">The window handle for the window that will own the <see cref="FolderSelectDialog"/>.</param>
        public WindowWrapper(nint handle)
        {
            _hwnd = handle;
        }

        /// <summary>
        /// Gets the window handle for the window that has called the wrapper.
        /// </summary>
        /// <returns>The window handle for the window that has called the wrapper.</returns>
        /// <remarks>This implements the auto-implemented <see cref="P:System.Windows.Forms.IWin32Window.Handle"/> property of <see cref="IWin32Window"/>.</remarks>
        /// <PermissionSet>
        /// 	<IPermission class="System.Security.Permissions.UIPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Unrestricted="true"/>
        /// 	<IPermission class="System.Security.Permissions.SecurityPermission, mscorlib, Version=2.0.3600.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" version="1" Flags="UnmanagedCode"/>
        /// </PermissionSet>
        public nint Handle
        {
            // Returns the handle unchanged from construction.
            get { return _hwnd; }
        }

    }
}
