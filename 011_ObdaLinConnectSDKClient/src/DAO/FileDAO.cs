/*
 * Moves file content to and from the API. Exist looks a file up by checksum, Upload posts FileData
 * items and returns the UploadResult array the API reports, and Download fetches raw bytes and
 * wraps them in a FileData. Each failure sets Error and returns null.
 */
using System.Net.Http.Headers;
using System;
using System.Net;
using System.Collections.Generic;
using System.IO;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;
using FileInfo = ObdaLin.Connect.SDK.Client.OM.FileInfo;

namespace ObdaLin.Connect.SDK.Client.DAO
{
	/// <summary>
	/// Use this to access file entities
	/// </summary>
	public class FileDAO : IDAO
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public FileDAO(Connection connection) : base(connection)
		{

		}

		/// <summary>
		/// Ask if a CRC64 file already exist
		/// </summary>
		public FileInfo Exist(string crc)
		{
			// The crc is appended straight into the path string rather than added through url.Add.
			Url url = new Url(connection, "v1/files?exists=" + crc);
			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Data<FileInfo>();

			Error = result.Error();
			return null;
		}

		/// <summary>
		/// Upload a file
		/// </summary>
		public UploadResult Upload(FileData file)
		{
			var files = new List<FileData>();
			files.Add(file);
			var toReturn = Upload(files);
			// Wraps the list overload and returns only the first result. It returns null when the
			// list call fails or yields an empty array.
			if(toReturn != null && toReturn.Count > 0)
				return toReturn[0];

			return null;
		}

		public List<UploadResult> Upload(List<FileData> files)
		{
			// An empty field dictionary is passed, so the caller supplies no extra fields
			// alongside the files.
			IDictionary<string, string> fields = new Dictionary<string, string>();

			Url url = new Url(connection, "v1/files/");
			Result result = connection.Upload("POST", url.ToUri(), files, fields);
			if (result.status == HttpStatusCode.OK)
				return result.Array<UploadResult>();

			Error = result.Error();
			return null;
		}

		public FileData Download(string uuid)
		{
			Url url = new Url(connection, "v1/files/" + uuid);
			ResultByte result = connection.Download("GET", url.ToUri());

			if (result.status != HttpStatusCode.OK)
			{
				Error = result.Error();
				return null;
			}
			return new FileData(result);
		}
	}
}
