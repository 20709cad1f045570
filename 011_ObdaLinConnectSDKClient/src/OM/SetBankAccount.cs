/*
 * Bank account changes: every field, including is_visible, is left out of the JSON when null, so
 * only the fields that were set are sent.
 */
using Newtonsoft.Json;

namespace ObdaLin.Connect.SDK.Client.OM
{
	public class SetBankAccount
	{
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string name;
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string iban;
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public string bic;
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public int? total_payment;
		[JsonProperty(NullValueHandling = NullValueHandling.Ignore)] public bool? is_visible;
	}
}
