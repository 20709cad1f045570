using System.Net;
using System.Collections.Generic;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;

namespace ObdaLin.Connect.SDK.Client.DAO
{
	/// <summary>
	/// Allow you to get dashboard stats
	/// </summary>
	public class DashboardDAO : IDAO
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public DashboardDAO(Connection connection) : base(connection) { }

		/// <summary>
		/// Get dashboard stats
		/// </summary>
		public Dashboard Get()
		{
			// Reads with Value rather than Data, so the dashboard is taken from a different part
			// of the response than single entities.
			Url url = new Url(connection, "v2/dashboard");
			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Value<Dashboard>();

			Error = result.Error();
			return null;
		}

		/// <summary>
		/// Allow you to upload a file directly to your dashboard
		/// </summary>
		public bool Create(FileData fileData)
		{
			// The upload call takes a list, so the single file is wrapped in one.
			List<FileData> files = new List<FileData>() { fileData };
			Url url = new Url(connection, "v1/dashboard");
			Result result = connection.Upload("POST", url.ToUri(), files);
			if (result.status == HttpStatusCode.OK)
				return true;

			Error = result.Error();
			return false;
		}
	}
}
