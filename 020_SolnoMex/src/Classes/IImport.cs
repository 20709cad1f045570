using System.Runtime.InteropServices;

namespace SolnoMex.Classes
{
    /// <summary>
    /// COM interface of Import. The object carries no members of its own yet; ImportProcess does the work.
    /// </summary>
    [Guid("0f3b6b0e-52a4-4c63-9a43-2a7b9f1f6c11")]
    [ComVisible(true)]
    public interface IImport
    {
    }
}
