/*
 * Builds one ordered page list from one or more PDF inputs and renders those pages either to one
 * encoded image per page or to a single multi-page TIFF. The constructors and Append overloads
 * turn a 1-based start page and a count into 0-based indexes, and they add one PdfRasterizerPage
 * per index. Every page created from the same input shares that InputPdf. Inputs opened here from
 * a file path go into disposables so that Dispose releases them, while an InputPdf passed in by
 * the caller is never added and stays the caller's to dispose. Every render follows the same path:
 * DrawBitmap, then HandleBitmap for color conversion, then a GDI+ encoder.
 */
using System;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections;

namespace ceTe.BelleTor.Rasterizer
{
	public class PdfRasterizer : IDisposable
	{
		
		private PdfRasterizerPageList pages;
		/// <summary>
		/// Holds only the InputPdf objects this instance opened from file paths; dispose() releases
		/// them and then sets this field to null.
		/// </summary>
		private ArrayList disposables;

		public PdfRasterizer(InputPdf inputPdf, int startPageNumber, int pageCount)
		{
			this.pages = new PdfRasterizerPageList();

			// The range is converted to 0-based: startPageNumber 3 with pageCount 2 gives i = 2
			// and count = 4, so indexes 2 and 3 (pages 3 and 4) are added; a pageCount of zero or
			// less adds nothing.
			int i = startPageNumber - 1;
			int count = pageCount + startPageNumber - 1;

			while(i < count)
			{
				PdfRasterizerPage page = new PdfRasterizerPage(inputPdf, i);

				pages.Add(page);

				i = i + 1;
			}
			// Stays empty because the caller owns inputPdf.
			this.disposables = new ArrayList();
		}

		public PdfRasterizer(string filePath, int startPageNumber, int pageCount)
		{
			InputPdf inputPdf = new InputPdf(filePath);
			this.pages = new PdfRasterizerPageList();

			int i = startPageNumber - 1;
			int count = pageCount + startPageNumber - 1;

			while(i < count)
			{
				PdfRasterizerPage page = new PdfRasterizerPage(inputPdf, i);

				pages.Add(page);

				i = i + 1;
			}

			this.disposables = new ArrayList();
			// This InputPdf was opened here, so the rasterizer owns it and disposes it in
			// dispose().
			this.disposables.Add(inputPdf);
		}

		public PdfRasterizer(InputPdf inputPdf)
		{
			this.pages = new PdfRasterizerPageList();

			// Every page of the document is added, from index 0 to Count - 1.
			int pagesCount = inputPdf.Pages.Count;
			int i=0;
			while(i < pagesCount)
			{
				PdfRasterizerPage page = new PdfRasterizerPage(inputPdf, i);

				pages.Add(page);

				i = i + 1;
			}
			this.disposables = new ArrayList();
		}

		public PdfRasterizer(string filePath)
		{
			InputPdf inputPdf = new InputPdf(filePath);
			this.pages = new PdfRasterizerPageList();

			int pagesCount = inputPdf.Pages.Count;
			int i=0;
			while(i < pagesCount)
			{
				PdfRasterizerPage page = new PdfRasterizerPage(inputPdf, i);

				pages.Add(page);

				i = i + 1;
			}

			this.disposables = new ArrayList();
			this.disposables.Add(inputPdf);
		}

		public static bool AddLicense(string licenseKey)
		{
			return LicenseManager.AddLicense(licenseKey);
		}

		/// <summary>
		/// New pages go after the ones already in the list, and the caller keeps ownership of
		/// inputPdf.
		/// </summary>
		public void Append(InputPdf inputPdf, int startPageNumber, int pageCount)
		{
			int i = startPageNumber - 1;
			int count = pageCount + startPageNumber - 1;

			while(i < count)
			{
				PdfRasterizerPage page = new PdfRasterizerPage(inputPdf, i);

				pages.Add(page);

				i = i + 1;
			}

		}

		public void Append(string filePath, int startPageNumber, int pageCount)
		{
			InputPdf inputPdf = new InputPdf(filePath);

			int i = startPageNumber - 1;
			int count = pageCount + startPageNumber - 1;

			while(i < count)
			{
				PdfRasterizerPage page = new PdfRasterizerPage(inputPdf, i);

				pages.Add(page);

				i = i + 1;
			}

			// disposables is null after Dispose, so this overload must run before Dispose.
			disposables.Add(inputPdf);
			
		}

		public void Append(InputPdf inputPdf)
		{
			int pagesCount = inputPdf.Pages.Count;
			int i = 0;
			while(i < pagesCount)
			{
				PdfRasterizerPage page = new PdfRasterizerPage(inputPdf, i);

				pages.Add(page);

				i = i + 1;
			}
		}


		public void Append(string filePath)
		{
			InputPdf inputPdf = new InputPdf(filePath);

			int pagesCount = inputPdf.Pages.Count;
			int i=0;
			while(i < pagesCount)
			{
				PdfRasterizerPage page = new PdfRasterizerPage(inputPdf, i);

				pages.Add(page);

				i = i + 1;
			}
			disposables.Add(inputPdf);
		}

		#region Properties

		public PdfRasterizerPageList Pages
		{
			get{return pages;}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Returns one encoded image per page, and results[i] matches Pages[i].
		/// </summary>
		public byte[][] Draw(ImageFormat imageFormat, ImageSize imageSize)
		{
			byte[][] results = new byte[pages.Count][];

			int i = 0;
			int count = pages.Count;

			while(i < count)
			{
				
				Bitmap image = 
					pages[i].DrawBitmap(imageFormat.GdiPixelFormat, imageFormat.FPDFImageType, imageSize, imageFormat.AntiAliasing);
				
				// HandleBitmap may return the same bitmap or a converted one; the conversion paths
				// dispose the original, so only the returned reference may be used.
				image = PdfRasterizerPage.HandleBitmap(image, imageFormat, imageSize);
				
				MemoryStream stream = new MemoryStream();

				// The encoder is looked up by the format's MIME type and gets the format's own
				// encoder parameters.
				image.Save(stream, imageFormat.GetEncoderInfo(imageFormat.MimeType), imageFormat.GetParameterDictionary());

				// The stream contents are copied into an exact-size array; the int cast caps one
				// page's encoded size at int.MaxValue bytes.
				results[i] = new byte[(int) stream.Length];

				stream.Seek(0, SeekOrigin.Begin);
				stream.Read(results[i], 0, results[i].Length);
				stream.Close();

				if(image != null)
				{
					image.Dispose();
				}
				i = i + 1;
				count = pages.Count;
			}

			return results;
		}

		/// <summary>
		/// The first page is saved with MultiFrame and becomes the container, later pages are
		/// attached with SaveAdd, and a Flush SaveAdd ends the file. If GDI+ throws
		/// NotImplementedException, the remaining pages are written by TiffPageWriter instead.
		/// </summary>
		public void DrawToMultiPageTiff(Stream stream, TiffImageFormat tiffImageFormat, ImageSize imageSize)
		{
			System.Drawing.Image image = null;
			// Used only where GDI+ has no SaveAdd (libgdiplus): pages are then appended by TiffPageWriter.
			long begin = stream.CanSeek ? stream.Position : 0;
			// Built up front but used only after saveAddMissing becomes true.
			TiffPageWriter pageWriter = new TiffPageWriter(stream, begin);
			// Once set, this stays true for every later page and also skips the final flush.
			bool saveAddMissing = false;
			
			int i=0;
			int count = pages.Count;

			while(i < count)
			{
				Bitmap rasterTiff = 
					pages[i].DrawBitmap(tiffImageFormat.GdiPixelFormat, tiffImageFormat.FPDFImageType, imageSize, tiffImageFormat.AntiAliasing);


				rasterTiff = PdfRasterizerPage.HandleBitmap(rasterTiff, tiffImageFormat, imageSize);

				int j = 0;
				// The save or append runs once for each page-dimension frame that the rendered
				// bitmap reports.
				int frameCount = rasterTiff.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);
				while(j < frameCount)
				{
					
				
					// The first page's bitmap is kept in image as the multi-frame target, so it is
					// not disposed at the end of its iteration.
					if(i == 0)
					{
						image = rasterTiff;
						System.Drawing.Imaging.EncoderParameters parameters = tiffImageFormat.GetEncoderParameters(System.Drawing.Imaging.EncoderValue.MultiFrame);
						try
						{
							rasterTiff.Save(stream, System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders()[3], parameters);
						}
						catch(NotImplementedException)
						{
							// libgdiplus writes no indexed TIFF: this page and the later ones go through TiffPageWriter.
							byte[] first = TiffPageWriter.Encode(rasterTiff, tiffImageFormat);
							stream.SetLength(begin);   // drop the header GDI+ wrote before it gave up
							stream.Write(first, 0, first.Length);
							// From here on, later pages skip SaveAdd and go to pageWriter.
							saveAddMissing = true;
						}
					}
					else
					{
						// FrameDimensionPage makes SaveAdd append rasterTiff as a new frame of
						// image.
						System.Drawing.Imaging.EncoderParameters paramList = tiffImageFormat.GetEncoderParameters(System.Drawing.Imaging.EncoderValue.FrameDimensionPage);
						try
						{
							if(!saveAddMissing)
								image.SaveAdd(rasterTiff, paramList);
						}
						catch(NotImplementedException)
						{
							// The first failure switches this page and all later pages to
							// pageWriter, which adds the current page right below.
							saveAddMissing = true;
						}
						if(saveAddMissing)
							pageWriter.Add(rasterTiff, tiffImageFormat);
					}

					j = j + 1;
					frameCount = rasterTiff.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);
				}

				// Only pages after the first are disposed here; the first lives on as image until
				// the flush.
				if(i != 0)
				{
					rasterTiff.Dispose();
				}

				i = i + 1;
				count = pages.Count;
			}

			System.Drawing.Imaging.EncoderParameters flushEncodeParam = new System.Drawing.Imaging.EncoderParameters(1);
			// The Flush save flag tells GDI+ that the multi-frame file is complete.
			flushEncodeParam.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)System.Drawing.Imaging.EncoderValue.Flush);
			try
			{
				if(!saveAddMissing)
					image.SaveAdd(flushEncodeParam);
			}
			catch(NotImplementedException)
			{
			}
			// The first page's bitmap is released only after the flush has finished the file.
			image.Dispose();
		}

		/// <summary>
		/// A fresh MemoryStream starts at position 0, so begin is 0 and the TIFF fills the whole
		/// buffer.
		/// </summary>
		public byte[] DrawToMultiPageTiff(TiffImageFormat tiffImageFormat, ImageSize imageSize)
		{
			MemoryStream stream = new MemoryStream();
			this.DrawToMultiPageTiff(stream, tiffImageFormat, imageSize);

			byte[] buffer = new byte[(int)stream.Length];

			stream.Seek(0, SeekOrigin.Begin);
			stream.Read(buffer, 0, buffer.Length);
			stream.Close();

			return buffer;
		}

		public void DrawToMultiPageTiff(string fileName, TiffImageFormat tiffImageFormat, ImageSize imageSize)
		{
			// FileMode.Create overwrites an existing file at this path.
			FileStream stream = new FileStream(fileName, FileMode.Create);
			this.DrawToMultiPageTiff(stream, tiffImageFormat, imageSize);
			stream.Flush();
			stream.Close();
		}

		#endregion

		#region IDisposable Members

		~PdfRasterizer()
		{
			Dispose();
		}

		/// <summary>
		/// Both branches run the same dispose(), so finalization and explicit disposal release the
		/// same owned inputs.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if(disposing)
			{
				this.dispose();
			}
			else
			{
				this.dispose();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the owned InputPdf objects are released; the page list is left as it is. Because
		/// disposables is set to null, a second call does nothing.
		/// </summary>
		private void dispose()
		{

			if(disposables != null)
			{
				foreach(object obj in disposables)
				{
					if(obj as IDisposable != null)
						((IDisposable) obj).Dispose();
				}

				if(disposables as IDisposable != null)
					((IDisposable)disposables).Dispose();

				disposables = null;
				
			}

		}

		#endregion

	}
}
