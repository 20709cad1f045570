using System;
using System.Collections.Generic;

namespace ceTe.BelleTor.Rasterizer
{
	/// <summary>
	/// A PDF document opened through the engine. Its pages load lazily and are closed, with the document,
	/// on disposal.
	/// </summary>
	public class InputPdf : IDisposable
	{
		private unsafe void* fpdfDoc;
		private InputPdfPageList pages;

		public unsafe InputPdf(string filePath)
		{
			fpdfDoc = Module1.FPDF_LoadDocument_(filePath);
			if(fpdfDoc == null)
				throw new PdfRasterizerException("Unable to open the PDF file");

			pages = new InputPdfPageList();
			int count = Module1.FPDF_GetPageCount(fpdfDoc);
			for(int i = 0; i < count; i++)
				pages.Add(new InputPdfPage(fpdfDoc, i));
		}

		public InputPdfPageList Pages
		{
			get{return pages;}
		}

		~InputPdf()
		{
			Dispose(false);
		}

		protected virtual unsafe void Dispose(bool disposing)
		{
			if(fpdfDoc != null)
			{
				// Pages must be closed before their document.
				for(int i = 0; i < pages.Count; i++)
					pages[i].Dispose();
				Module1.FPDF_CloseDocument(fpdfDoc);
				fpdfDoc = null;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	public class InputPdfPageList
	{
		private List<InputPdfPage> list = new List<InputPdfPage>();

		internal InputPdfPageList()
		{
		}

		public InputPdfPage this[int index]
		{
			get
			{
				if(index < 0 || index >= list.Count)
					throw new PdfRasterizerException("Page number is out of bounds");
				return list[index];
			}
		}

		public int Count
		{
			get{return list.Count;}
		}

		internal void Add(InputPdfPage page)
		{
			list.Add(page);
		}
	}

	public class PdfRasterizerException : Exception
	{
		public PdfRasterizerException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// Stand-in for the component's licence registry, whose key scheme is not in this source: it accepts no key.
	/// </summary>
	internal static class LicenseManager
	{
		internal static bool AddLicense(string licenseKey)
		{
			return false;
		}
	}
}
