/*
 * Sends conversation requests to the API over the shared connection. Each method builds a Url
 * under v1/conversations, issues one request and, on HTTP 200, turns the response into the return
 * type. Any other status stores the parsed error in Error and yields null or false. None of these
 * methods clears Error first, so a value left from an earlier failure stays until it is
 * overwritten.
 */
using System;
using System.Net;
using System.Collections.Generic;
using ObdaLin.Connect.SDK.Client.OM;
using ObdaLin.Connect.SDK.Client.Tools;
using Newtonsoft.Json.Linq;

namespace ObdaLin.Connect.SDK.Client.DAO
{
	public class ConversationDAO : IDAO
	{
		/// <summary>
		/// Use this to access conversations entities
		/// </summary>
		public ConversationDAO(Connection connection) : base(connection) { }

		/// <summary>
		/// Get all conversations or filter
		/// </summary>
		public List<ConversationElement> List(
			int? senderId = null,
			int? documentId = null,
			string body = null)
		{
			Url url = new Url(connection, "v1/conversations");

			// Filters go out as query string parameters, and each one defaults to null when the
			// caller omits it.
			url.Add("sender_id", senderId);
			url.Add("document_id", documentId);
			url.Add("body", body);

			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Array<ConversationElement>();

			Error = result.Error();
			return null;
		}

		public ConversationMessages Get(
			int id)
		{
			Url url = new Url(connection, "v1/conversations/" + id.ToString());
			Result result = connection.Query("GET", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return result.Data<ConversationMessages>();

			Error = result.Error();
			return null;
		}

		public bool Update(int conversation_id, UpdateConversation updateConversation)
		{
			Url url = new Url(connection, "v1/conversations/" + conversation_id.ToString());

			// Unlike List, the update is sent as a JSON body built from the UpdateConversation
			// object's serialized properties.
			JObject jsonParams = JObject.FromObject(updateConversation);
			Result result = connection.Query("PUT", url.ToUri(), jsonParams);
			if (result.status == HttpStatusCode.OK)
				return true;
			else {
				Error = result.Error();
				return false;
			}
		}

		public ConversationMessages Create(CreateConversation createConversation)
		{
			Url url = new Url(connection, "v1/conversations/");
			JObject jsonParams = JObject.FromObject(createConversation);
			Result result = connection.Query("POST", url.ToUri(), jsonParams);
			// The new conversation is parsed with result.Data into ConversationMessages, the same
			// type Get returns.
			if(result.status == HttpStatusCode.OK)
				return result.Data<ConversationMessages>();
			else
			{
				Error = result.Error();
				return null;
			}
		}

		public bool Delete(int conversation_id)
		{
			Url url = new Url(connection, "v1/conversations/" + conversation_id.ToString());
			Result result = connection.Query("DELETE", url.ToUri());
			if (result.status == HttpStatusCode.OK)
				return true;
			else
			{
				Error = result.Error();
				return false;
			}
		}
	}
}
