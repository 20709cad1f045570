/*
 * Conversation summaries and message lists read from JSON, plus two request bodies for creating
 * and updating a conversation. In those request bodies, null optional fields are left out.
 */
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
	public class ConversationElement : IOM
	{
		public int? document_id;
		public string updated_at;
		public string subject;
		public bool unread;
		public int[] recipients;
	}

	/// <summary>
	/// Adds the message list, nested as a data array inside messages; data starts as an empty list.
	/// </summary>
	public class ConversationMessages : ConversationElement
	{
		public Messages messages;

		public class Message : IOM
		{
			public int sender_id;
			public string created_at;
			public string content;
		}

		public class Messages
		{
			public System.Collections.Generic.List<Message> data = new System.Collections.Generic.List<Message>();
		}
	}

	public class CreateConversation
    {
        public int[] recipients;
        public string subject;
        public string content;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]public int ? document_id;
        /// <summary>
        /// Left out of the request when null, rather than sent as false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public bool ? notify;
    }

    public class UpdateConversation
    {
        public string content;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int[]  recipients;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int ? document_id;
    }
}
