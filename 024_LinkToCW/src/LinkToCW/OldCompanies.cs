/*
 * Describes the old-format company XML for XmlSerializer: a Companies root with a publication
 * count and repeated firm elements, each carrying flat text fields (several of them in NL and FR
 * variants), two warning lists and groups of publications.
 */
using System.Xml.Serialization;

namespace LinkToCW
{
	/// <summary>
	/// Root of the company file in the old format (JurVormID, NL/FR pairs, publications), as refreshCompanyData reads it.
	/// </summary>
	[XmlRoot("Companies")]
	public class OldCompanies
	{
		/// <summary>
		/// A child element of the root beside the firm elements, held as text like every other
		/// value here.
		/// </summary>
		public string TotalPublicationsCount { get; set; }

		/// <summary>
		/// Both root classes map to the element name Companies, so a serializer for either type
		/// accepts either file; elements it has no property for are skipped and their properties
		/// stay null, so the root name alone cannot tell the formats apart.
		/// </summary>
		[XmlElement("firm")]
		public OldCompaniesFirm[] firm { get; set; }
	}

	public class OldCompaniesFirm
	{
		public string Vat { get; set; }
		public string Name { get; set; }
		public string NameNL { get; set; }
		public string NameFR { get; set; }
		public string Mode { get; set; }
		public string ModeID { get; set; }
		public string JurVormID { get; set; }
		public string JurVormNL { get; set; }
		public string JurVormFR { get; set; }
		public string Street { get; set; }
		public string StreetNL { get; set; }
		public string StreetFR { get; set; }
		public string Nr { get; set; }
		public string PostalCode { get; set; }
		public string City { get; set; }
		public string CityNL { get; set; }
		public string CityFR { get; set; }
		public string Barometer { get; set; }
		public string NACE { get; set; }
		public string Turnover { get; set; }
		public string Margin { get; set; }
		public string Result { get; set; }
		public string Employees { get; set; }
		public string RegisteredContractor { get; set; }
		public string AnnualAccount { get; set; }
		public string JrcaNL { get; set; }
		public string JrcaFR { get; set; }
		public string ReportNL { get; set; }
		public string ReportFR { get; set; }
		public string State { get; set; }
		public string VATenabled { get; set; }
		public string StartupDate { get; set; }
		public string AddressChangeDate { get; set; }
		public string FailedChangeDate { get; set; }
		public string LatestChangeDate { get; set; }

		/// <summary>
		/// Both warning lists use the item name Warning but come from separate wrapper elements,
		/// Warnings_NL and Warnings_FR.
		/// </summary>
		[XmlArrayItem("Warning")]
		public OldCompaniesFirmWarning[] Warnings_NL { get; set; }

		[XmlArrayItem("Warning")]
		public OldCompaniesFirmWarning[] Warnings_FR { get; set; }

		/// <summary>
		/// Unlike the wrapped arrays, each Publications element repeats directly inside the firm
		/// and holds its own repeated Publication elements, so the result is an array of groups.
		/// </summary>
		[XmlElement("Publications")]
		public OldCompaniesFirmPublications[] Publications { get; set; }
	}

	public class OldCompaniesFirmWarning
	{
		[XmlText]
		public string Value { get; set; }
	}

	public class OldCompaniesFirmPublications
	{
		[XmlElement("Publication")]
		public OldCompaniesFirmPublicationsPublication[] Publication { get; set; }
	}

	public class OldCompaniesFirmPublicationsPublication
	{
		public string PubID { get; set; }
		public string PubType { get; set; }
		public string PubDate { get; set; }
		public string PubText { get; set; }
		public string PubLang { get; set; }
		public string PDFNr { get; set; }
		public string PDF_URL { get; set; }
		public string JRCA_URL { get; set; }
		public string RFT_URL { get; set; }
	}
}
