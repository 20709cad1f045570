/*
 * Describes the new-format company XML for XmlSerializer: a Companies root holding repeated firm
 * elements, each with flat text fields, three wrapped lists (warnings, RSZ entries, Balans years)
 * and a nested Paymentinfo block.
 */
using System.Xml.Serialization;

namespace LinkToCW
{
	/// <summary>
	/// Root of the company file in the new format (Score, JurForm...), as refreshCompanyData reads it.
	/// </summary>
	[XmlRoot("Companies")]
	public class Companies
	{
		[XmlElement("firm")]
		public CompaniesFirm[] firm { get; set; }
	}

	public class CompaniesFirm
	{
		/// <summary>
		/// Every field is a string, so numbers, dates and flags arrive exactly as written and no
		/// value format can make deserialization fail; an element missing from a firm leaves its
		/// property null.
		/// </summary>
		public string Vat { get; set; }
		public string Name { get; set; }
		public string JurFormID { get; set; }
		public string JurForm { get; set; }
		public string Street { get; set; }
		public string Nr { get; set; }
		public string PostalCode { get; set; }
		public string City { get; set; }
		public string CountryCode { get; set; }
		public string Score { get; set; }
		public string State { get; set; }
		public string StateInfo { get; set; }
		public string VATenabled { get; set; }
		public string StartDate { get; set; }
		public string LatestChangeDate { get; set; }
		public string Report { get; set; }
		public string CreditLimit { get; set; }
		public string CreditLimitInfo { get; set; }

		/// <summary>
		/// XmlArrayItem means a Warnings wrapper element holding one Warning element per entry, the
		/// same shape as RSZs/RSZ and Balans/Year below.
		/// </summary>
		[XmlArrayItem("Warning")]
		public CompaniesFirmWarning[] Warnings { get; set; }

		[XmlArrayItem("RSZ")]
		public CompaniesFirmRSZsRSZ[] RSZs { get; set; }

		[XmlArrayItem("Year")]
		public CompaniesFirmBalansYear[] Balans { get; set; }

		public CompaniesFirmPaymentinfo Paymentinfo { get; set; }
	}

	public class CompaniesFirmWarning
	{
		/// <summary>
		/// XmlText binds the element's text content, so &lt;Warning&gt;text&lt;/Warning&gt; gives
		/// Value "text".
		/// </summary>
		[XmlText]
		public string Value { get; set; }
	}

	public class CompaniesFirmRSZsRSZ
	{
		public string rszDate { get; set; }
		public string rszText { get; set; }
	}

	public class CompaniesFirmBalansYear
	{
		/// <summary>
		/// Read from an attribute of the Year element, not from a child element.
		/// </summary>
		[XmlAttribute]
		public string value { get; set; }
		public string CloseDate { get; set; }
		public string Rub10_15 { get; set; }
		public string Rub70 { get; set; }
		public string Rub9800 { get; set; }
		public string Rub9904 { get; set; }
		public string Rub9086 { get; set; }
	}

	public class CompaniesFirmPaymentinfo
	{
		public string PaymentinfoURL { get; set; }
		public string PaymentinfoWarning { get; set; }
		public CompaniesFirmPaymentinfoPaymentinfoPerc PaymentinfoPerc { get; set; }
	}

	public class CompaniesFirmPaymentinfoPaymentinfoPerc
	{
		public string Perc_0_30 { get; set; }
		public string Perc_30_60 { get; set; }
		public string Perc_60_90 { get; set; }
		public string Perc_90_120 { get; set; }
		public string Perc_120_160 { get; set; }
		public string Perc_160plus { get; set; }
	}
}
