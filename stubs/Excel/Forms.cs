// Stand-in for the VBA forms controls (Microsoft.Vbe.Interop.Forms), because the Office VBA runtime
// cannot be had here. The host's UserForm hands these controls to the engine as progress
// callbacks and list targets; they keep what is written to them.
using System.Collections.Generic;

namespace Microsoft.Vbe.Interop.Forms
{
    public class TextBox
    {
        /// <summary>Every text written, in order (the engine reports progress through Text).</summary>
        public readonly List<string> History = new List<string>();
        string m_Text = "";
        public string Text { get => m_Text; set { m_Text = value; History.Add(value); } }
        public object Value { get => Text; set => Text = value?.ToString(); }
    }

    public class ComboBox
    {
        public readonly List<string> Items = new List<string>();
        public void AddItem(object pvargItem = null, object pvargIndex = null)
        {
            if (pvargIndex == null) Items.Add(pvargItem?.ToString());
            else Items.Insert(System.Convert.ToInt32(pvargIndex), pvargItem?.ToString());
        }
        public void Clear() { Items.Clear(); }
        public int ListCount => Items.Count;
        public string Text { get; set; } = "";
        public object Value { get => Text; set => Text = value?.ToString(); }
    }
}

namespace Microsoft.Vbe.Interop
{
    /// <summary>The VBA project namespace; the engine imports it but uses none of its types.</summary>
    internal static class NamespaceAnchor { }
}
