/*
 * Holds the ordered pages that PdfRasterizer adds through the internal Add; public code can only
 * read Count and index into it. Dispose clears every slot and drops the list, after which Count
 * and the indexer throw NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ceTe.BelleTor.Rasterizer
{
	public class PdfRasterizerPageList : IDisposable
	{
		private List<PdfRasterizerPage> list;

		public PdfRasterizerPage this[int index]
		{
			get
			{
				// An index at or past Count raises PdfRasterizerException; a negative index
				// reaches List and throws ArgumentOutOfRangeException there.
				if(index < list.Count)
				{
					return list[index];
				}
				else
				{
					throw new PdfRasterizerException("Page number is out of bounds");
				}
				
			}
		}

		public int Count
		{
			get
			{
				return list.Count;
			}
		}

		#region IDisposable Members

		~PdfRasterizerPageList()
		{
			Dispose();
		}
		
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions()]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
			if(disposing)
			{
				this.dispose();
			}
			else
			{
				this.finalize();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void dispose()
		{
			int i;
			if(list != null)
			{
				i = 0;
				int count = list.Count;
				while(i < count)
				{
					// Only the references are cleared; the page objects themselves are not
					// disposed.
					list[i] = null;
					i = i + 1;
				}
			}

			list = null;
			
		}

		private void finalize()
		{

			if(list != null)
			{
				int i = 0;
				while(i < list.Count)
				{
					list[i] = null;
					i = i + 1;
				}
				list = null;
			}

		}
		#endregion
		
		internal PdfRasterizerPageList()
		{
			list = new List<PdfRasterizerPage>();
		}

		internal void Add(PdfRasterizerPage page)
		{
			list.Add(page);
		}
	}
}
