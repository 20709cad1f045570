/*
 * Declares the P/Invoke entry points into the PDFium library and the flag values passed to them.
 * The library is initialised lazily by the first FPDF_LoadDocument_ call, so every document must
 * be opened through it. The other functions take the document, page and bitmap handles that
 * loading and creating return. Each handle is released with the matching close or destroy call.
 */
using System;
using System.Runtime.InteropServices;

namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>
	/// The native PDF engine: PDFium (libpdfium.so from the bblanchon.PDFium.Linux package, copied beside the
	/// assembly). The library is initialised once, before the first document is opened.
	/// </summary>
	internal static unsafe class Module1
	{
		private const string Engine = "pdfium";
		/// <summary>
		/// Read and written only under sync, so concurrent first opens run FPDF_InitLibrary once.
		/// </summary>
		private static bool initialized;
		private static readonly object sync = new object();

		internal const int FPDFBitmap_Gray = 1;
		internal const int FPDF_ANNOT = 0x01;
		/// <summary>
		/// Render flags that turn off smoothing of text, images and paths; they are OR-ed onto
		/// FPDF_ANNOT.
		/// </summary>
		internal const int FPDF_RENDER_NO_SMOOTHTEXT = 0x1000;
		internal const int FPDF_RENDER_NO_SMOOTHIMAGE = 0x2000;
		internal const int FPDF_RENDER_NO_SMOOTHPATH = 0x4000;

		[DllImport(Engine)]
		private static extern void FPDF_InitLibrary();

		/// <summary>
		/// Ansi marshalling passes the path as a narrow character string.
		/// </summary>
		[DllImport(Engine, CharSet = CharSet.Ansi)]
		private static extern void* FPDF_LoadDocument(string filePath, string password);

		internal static void* FPDF_LoadDocument_(string filePath)
		{
			lock(sync)
			{
				if(!initialized)
				{
					FPDF_InitLibrary();
					initialized = true;
				}
			}
			// Called outside the lock, because only initialisation needs serialising. A null
			// return means the file could not be opened, which callers check.
			return FPDF_LoadDocument(filePath, null);
		}

		[DllImport(Engine)]
		internal static extern void FPDF_CloseDocument(void* document);

		[DllImport(Engine)]
		internal static extern int FPDF_GetPageCount(void* document);

		[DllImport(Engine, EntryPoint = "FPDF_LoadPage")]
		internal static extern void* FPDF_LoadPage_(void* document, int pageIndex);

		[DllImport(Engine)]
		internal static extern void FPDF_ClosePage(void* page);

		[DllImport(Engine, EntryPoint = "FPDF_GetPageWidth")]
		internal static extern double FPDF_GetPageWidth_(void* page);

		[DllImport(Engine, EntryPoint = "FPDF_GetPageHeight")]
		internal static extern double FPDF_GetPageHeight_(void* page);

		[DllImport(Engine)]
		internal static extern void* FPDFBitmap_CreateEx(int width, int height, int format, void* firstScan, int stride);

		[DllImport(Engine)]
		internal static extern void FPDFBitmap_FillRect(void* bitmap, int left, int top, int width, int height, uint color);

		[DllImport(Engine)]
		internal static extern void FPDF_RenderPageBitmap(void* bitmap, void* page, int startX, int startY, int sizeX, int sizeY, int rotate, int flags);

		[DllImport(Engine)]
		internal static extern void FPDFBitmap_Destroy(void* bitmap);
	}
}
