/*
 * Describes task data as a Json.NET serialization shape, including an optional array of
 * missing-invoice entries. Every field is marked to be ignored when null, so serializing it emits
 * only the fields a caller set. The nullable types still let an explicit false or 0 be sent.
 */
using Newtonsoft.Json;
using System;

namespace ObdaLin.Connect.SDK.Client.OM
{
	public class SetTask
	{
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string name;

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string description;

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public string date;

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Nullable<int> status;

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Nullable<int> assigned_to;

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Nullable<int> document_id;

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Nullable<bool> notify;

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public Nullable<bool> reply_to_module_accountant;

		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
		public SetMissingInvoice[] missing_invoices;

		/// <summary>
		/// The nested entry type follows the same null-ignoring rule, so each element of
		/// missing_invoices carries only its set fields.
		/// </summary>
		public class SetMissingInvoice
		{
			[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
			public string name;

			[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
			public string date;

			[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
			public string currency;

			[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
			public string journal;

			[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
			public string comment;

			[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
			public int? amount;

			[JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
			public bool? amount_in_cents;
		}
	}
}
