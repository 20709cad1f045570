/*
 * Bank account data: name, IBAN, BIC and an optional total_payment.
 */
namespace ObdaLin.Connect.SDK.Client.OM
{
	public class BankAccount : IOM
	{
		public string name;
		public string iban;
		public string bic;
		public int? total_payment;
	}
}
