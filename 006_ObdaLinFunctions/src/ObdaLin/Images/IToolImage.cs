using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ObdaLin.Images
{
    /// <summary>
    /// COM contract of ToolImage: thumbnails of images and PDFs.
    /// </summary>
    [ComVisible(true), Guid("3f6b2d4e-8a1c-4d5e-9b7f-2c0e1a6d4b93")]
    public interface IToolImage
    {
        void Dispose();

        Image GetThumbnail(string strFileToOpen, Size sizeImg);

        string LastError { get; set; }

        int ErrorCode { get; set; }
    }
}
