namespace ElteLix.Administrator.ContextViews
{
  using System;
  using System.Windows.Forms;
  using System.Security.Permissions;
  using Microsoft.Win32;

  public partial class WindowWrapper : IWin32Window
  {
    private IntPtr windowHandle;

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="windowHandle">main window handle for the managed application</param>
    public WindowWrapper(IntPtr windowHandle)
    {
      this.windowHandle = windowHandle;
    }
    #endregion

    /// <summary>
    /// Gets the handle to the window represented by the implementer.
    /// </summary>
    /// <returns>A handle to the window represented by the implementer.</returns>
    /// <exception cref="System.Security.SecurityException">The immediate caller does not have infrastructure permission.
    /// </exception>
    public IntPtr Handle
    {
      get { return this.IWin32WindowHandleGet(); }
    }

    private IntPtr IWin32WindowHandleGet()
    {
      return this.windowHandle;
    }
  }
}
