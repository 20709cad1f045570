using System.Windows.Forms;
using Xunit;

namespace SolnoMex.Tests
{
    /// <summary>The clipboard (needs an X display: run under xvfb-run).</summary>
    public class ClipboardTests
    {
        [Fact]
        public void PutInClipBoard_replaces_the_clipboard_text_and_an_empty_value_clears_it()
        {
            var obdalin = new ObdalinObject64();

            obdalin.PutInClipBoard = "400100\tCustomer A\t1250,00";
            Assert.Equal("400100\tCustomer A\t1250,00", Clipboard.GetText());

            obdalin.PutInClipBoard = "";
            Assert.False(Clipboard.ContainsText());
        }
    }
}
