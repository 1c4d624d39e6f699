using System;
using System.Windows;

namespace Obraro
{
  public static class TestStartUp
  {
    /// <summary>
    /// Nothing happens until the window's content has rendered. The window is shown here, and
    /// only the last callback is kept.
    /// </summary>
    public static void Start(Action callBack)
    {
      w = new Window();
      _callBack = callBack;
      w.ContentRendered += w_ContentRendered;
      w.Show();
    }

    private static Window w;
    private static Action _callBack;
    private static void w_ContentRendered(object sender, EventArgs e)
    {
      if(_callBack != null)
      {
        _callBack();
      }
    }
  }
}
