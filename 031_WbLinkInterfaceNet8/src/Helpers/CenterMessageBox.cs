using System.Windows;

namespace WbLinkInterfaceNet8.Helpers
{
    /// <summary>
    /// Message boxes centred on their owner window (the main window when none is given).
    /// </summary>
    internal static class CenterMessageBox
    {
        public static MessageBoxResult ShowMessage(string text)
        {
            return ShowMessage(null, text, "", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
        }

        public static MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return ShowMessage(null, text, caption, button, icon, MessageBoxResult.None);
        }

        public static MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return ShowMessage(null, text, caption, button, icon, defaultResult);
        }

        public static MessageBoxResult ShowMessage(Window owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult = MessageBoxResult.None)
        {
            owner ??= Application.Current?.MainWindow;
            // A window that is not shown yet (the main window while it is being built) cannot own the box.
            if (owner == null || !owner.IsLoaded)
                return MessageBox.Show(text, caption ?? "", button, icon, defaultResult);
            return MessageBox.Show(owner, text, caption ?? "", button, icon, defaultResult);
        }
    }
}
