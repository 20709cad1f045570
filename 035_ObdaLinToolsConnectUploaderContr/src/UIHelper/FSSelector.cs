using System;
using System.Windows.Forms;

namespace ObdaLin.Library.DP.UIHelper.Tools
{
    public static class FSSelector
    {
        /// <summary>
        /// Asks for a local folder; returns the folder given when the user cancels.
        /// </summary>
        public static String GetFolder(IWin32Window owner, String path, String description)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog { Description = description, SelectedPath = path })
            {
                return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.SelectedPath : path;
            }
        }
    }
}
