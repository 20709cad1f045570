using System.Windows.Controls;

namespace WbLinkInterfaceNet8.Model
{
    /// <summary>
    /// A node of the older window's resolution tree; Key is the node's path ("SIGACFWARNING/ACC_MISS"),
    /// Header its text (the error code on leaves).
    /// </summary>
    public class ResolutionTreeViewCustom : TreeViewItem
    {
        public string Key { get; set; }
    }
}
