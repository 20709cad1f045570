using System.Windows.Forms;

namespace WindowsFormsApplication1
{
  /// <summary>The message box of the API's own errors (no owner window).</summary>
  internal static class MessageBoxEx
  {
    public static DialogResult Show(string strText)
    {
      return MessageBox.Show(strText);
    }
  }
}
