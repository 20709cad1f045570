using System.Drawing;
using System.Windows.Forms;
using stdole;

namespace LinkToCW
{
	/// <summary>
	/// Turns a .NET image into an OLE picture for COM clients, through the conversion AxHost offers its subclasses.
	/// </summary>
	internal class PictureDispConverter : AxHost
	{
		private PictureDispConverter() : base("")
		{
		}

		public static IPictureDisp ToIPictureDisp(Image image)
		{
			return (IPictureDisp)GetIPictureDispFromPicture(image);
		}
	}
}
