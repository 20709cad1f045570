using System;
using System.Net;
using System.Collections.Generic;
using System.Globalization;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;
using Newtonsoft.Json.Linq;

namespace ObdaLin.Connect.SDK.Client.DAO
{
	/// <summary>
	/// Use this to access document entities
	/// </summary>
	public class DocumentDAO : IDAO
	{
		#region SEARCHE PARAMETERS

		/// <summary>
		/// Different query object on document listing
		/// </summary>
		public class ListDocumentQuery
		{
			public string acc_journal;
			public string acc_period;
			public string acc_period_date;
			public string order_field;
			public string order_direction;

			public string name;
			public string filename;

			public Nullable<Int32> acc_doc_nr;
			public Nullable<Int32> folder_id;
			public Nullable<Int32> status;
			public Nullable<Int32> type;
			public Nullable<Int32> dep_status;
			public Nullable<int> source;
			public Nullable<Int32> invoice_type;
			public Nullable<Int32> payment_status;

			public Nullable<Int32> page;
			public Nullable<Int32> journal_id;
			public Nullable<Int32> per_page;

			public Nullable<bool> minimal;
			public Nullable<bool> unread;
			public Nullable<bool> starred;
			public Nullable<bool> has_task;
			public Nullable<bool> has_conversation;
			public Nullable<bool> trash;

			[Obsolete]
			public Nullable<Int32> cursor;

			[Obsolete]
			public Nullable<Int32> limit;

			[Obsolete]
			public Nullable<Int32> previous;
		}

		/// <summary>
		/// Different query object on filed search
		/// </summary>
		public class SearchDocumentQuery
		{
			public string q;
			public string vat;
			public string acc_third_code;
			public string upload_date_start;
			public string upload_date_end;
			public string invoice_date_start;
			public string invoice_date_end;
			public string invoice_due_date_start;
			public string invoice_due_date_end;
			public string order_field;
			public string order_direction;

			public Nullable<Int32> status;
			public Nullable<Int32> type;
			public Nullable<Int32> acc_doc_nr;
			public Nullable<Int32> acc_doc_date;
			public Nullable<Int32> per_page;
			public Nullable<Int32> folder_id;

			public Nullable<bool> unread;
			public Nullable<bool> starred;
			public Nullable<bool> has_conversation;
			public Nullable<bool> has_task;

			public Nullable<float> amount;
		}
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public DocumentDAO(Connection connection) : base(connection) { }

		/// <summary>
		/// Get all documents of type or search
		/// </summary>
		/// <remarks>This is the lighter query</remarks>
		public Array<Document> List(Int32 type, Nullable<Int32> folderId, Int32 page, Int32 perPage, bool isMinimal = false)
		{
			// isMinimal is always sent, true or false.
			Url url = new Url(connection, "v1/documents");
			url.Add("type", type);
			url.Add("folder_id", folderId);
			url.Add("minimal", isMinimal);
			url.Add("page", page);
			url.Add("per_page", perPage);

			// Query to api
			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Array<Document>();

			Error = result.Error();
			return null;
		}

		/// <summary>
		/// Get all documents
		/// </summary>
		/// <remarks>Use string query, you need to escape yourself.</remarks>
		public Array<Document> List(string acc_journal, string acc_period, string acc_period_date, Nullable<Int32> acc_doc_nr,
			string orderField = "", string orderDirection = "", Nullable<Int32> cursor = null, Nullable<Int32> limit = null)
		{
			// Create Request
			Url url = new Url(connection, "v1/documents");
			url.Add("acc_journal", acc_journal);
			url.Add("acc_period", acc_period);
			url.Add("acc_period_date", acc_period_date);
			url.Add("acc_doc_nr", acc_doc_nr);
			url.Add("order_field", orderField);
			url.Add("order_direction", orderDirection);
			// cursor and limit match the members marked Obsolete on ListDocumentQuery.
			url.Add("cursor", cursor);
			url.Add("limit", limit);

			// Query to api
			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Array<Document>();

			Error = result.Error();
			return null;
		}

		/// <summary>
		/// Get all documents
		/// </summary>
		public Array<Document> List(ListDocumentQuery searchParam)
		{
			return List<Document>(searchParam);
		}

        /// <summary>
        /// Get all documents
        /// </summary>
        public Array<DocumentLightweight> ListLight(ListDocumentQuery searchParam)
        {
            return List<DocumentLightweight>(searchParam);
        }

		/// <summary>
		/// Get all documents
		/// </summary>
		public Array<T> List<T>(ListDocumentQuery searchParam) where T : BaseDocument
		{
			Url url = new Url(connection, "v1/documents");

			// Every public field of the query becomes a parameter named exactly as the field, so
			// renaming a field changes the name sent; null fields are skipped.
			foreach (var field in typeof(ListDocumentQuery).GetFields())
			{
				// searchParam must not be null, because GetValue on a null instance field throws
				// here.
				var value = field.GetValue(searchParam);
				// Values go through ToString, so booleans arrive as "True" or "False"; Search
				// formats its values, including the float amount, with the invariant culture.
				if (value != null)
					url.Add(field.Name, value.ToString());
			}

			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Array<T>();

			Error = result.Error();
			return null;
		}

		/// <summary>
		/// Search documents
		/// </summary>
		public Array<Document> Search(SearchDocumentQuery searchParam)
		{
			Url url = new Url(connection, "v1/documents/search");

			foreach(var field in typeof(SearchDocumentQuery).GetFields())
			{
				var value = field.GetValue(searchParam);
				if (value != null)
					url.Add(field.Name, Convert.ToString(value, CultureInfo.InvariantCulture));
			}

			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Array<Document>();

			Error = result.Error();
			return null;
		}

		/// <summary>
		/// Create a document with file_uuid
		/// </summary>
		public Document Create(Document document, bool notify = true, bool split = false)
		{
			// A null document returns null without calling the service, and Error is left as it
			// was.
			if (document == null)
				return null;

            JObject jsonParams = JObject.FromObject(document);

			// notify goes only when false, leaving the service default otherwise; split is always
			// sent.
			if (!notify)
				jsonParams.Add("notify", false);
			jsonParams.Add("split", split);

			Url url = new Url(connection, "v1/documents");
            Result result = connection.Query("POST", url.ToUri(), jsonParams);
            if (result.status == HttpStatusCode.OK)
                return result.Data<Document>();

            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Use this JOBJECT to send an update without becarefull of metadata and other
        /// </summary>
        public Document Update(Int32 id, JObject document)
        {
            // Error is cleared first so a value from an earlier call is not read as this call's
            // failure.
            Error = null;

            Url url = new Url(connection, "v1/documents/" + id.ToString());

            Result result = connection.Query("PUT", url.ToUri(), document);
            if (result.status == HttpStatusCode.OK)
                return result.Data<Document>();

            Error = result.Error();
            return null;
        }

        /// <summary>
        /// Sends the document without file_uuid, so this path never changes the stored file.
        /// </summary>
        public Document Update(Int32 id, Document document)
		{
			Error = null;

			Url url = new Url(connection, "v1/documents/" + id.ToString());

            JObject jsonParams = null;
            // If serialization fails the exception is swallowed and the request goes with a null
            // body.
            try
            {
                jsonParams = (JObject)JToken.FromObject(document);
                jsonParams.Remove("file_uuid");
            }
            catch { }

            Result result = connection.Query("PUT", url.ToUri(), jsonParams);
			if (result.status == HttpStatusCode.OK)
				return result.Data<Document>();

			Error = result.Error();
			return null;
		}

		/// <summary>
		/// Get full document
		/// </summary>
		public Document Get(Int32 id)
		{
			Url url = new Url(connection, "v1/documents/" + id.ToString());
			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Data<Document>();

			Error = result.Error();
			return null;
		}

		public bool Delete(Int32 id)
		{
			Url url = new Url(connection, "v1/documents/" + id.ToString());
			Result result = connection.Query("DELETE", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return true;

			Error = result.Error();
			return false;
		}

		/// <summary>
		/// Combine multiple documents together in one
		/// </summary>
		public bool Combine(Int32 id, Int32[] combineArray)
		{
			var combine = new Combine() {
				with = combineArray
			};

			// The id of the parent document goes in the path, the ids to merge into it in the
			// body.
			Url url = new Url(connection, String.Format("v1/documents/combine/{0}", id));
			Result result = connection.Query("PUT", url.ToUri(), combine);
			// 202 counts as success too, so the merge may still be in progress on return.
			if (result.status == HttpStatusCode.OK || result.status == HttpStatusCode.Accepted)
				return true;

			Error = result.Error();
			return false;
		}

		/// <summary>
		/// When several documents are combined on a parent document, it is absolutly possible to go back to the previous state.
		/// </summary>
		/// <returns>Return a list of id (string) per documents</returns>
		public Dictionary<String, Int32> Decombine(Int32 id)
		{
			// The DELETE on the combine route splits the parent again; the map returned links each
			// key to a document id.
			Url url = new Url(connection, String.Format("v1/documents/combine/{0}", id));
			Result result = connection.Query("DELETE", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Value<Dictionary<String, Int32>>();

			Error = result.Error();
			return null;
		}
	}
}
