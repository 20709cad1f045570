/*
 * Per-file result that FileDAO.Upload parses from a successful upload response.
 */
using System;

namespace ObdaLin.Connect.SDK.Client.OM
{
	public class UploadResult
	{
		public string file_uuid;
		public string hash;
		public Nullable<Int32> pdf_page_count;
		public Nullable<bool> pdf_will_be_split;
	}
}
