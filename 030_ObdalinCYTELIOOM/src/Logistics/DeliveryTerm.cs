/*
 * Declares the string keys that DeliveryTerm's properties and metadata use to name themselves.
 * Localized and NameLocalized are included even though neither has a stored field.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
	public partial class DeliveryTerm :
		BaseOM,
		IHasCode,
		IHasId
	{
		public partial class Names
		{
			/// <summary>
			/// These values are passed to SetProperty and to the localization and sub-code lookups,
			/// so renaming one changes the key those calls receive.
			/// </summary>
			public static string Id => "Id";
			public static string Version => "Version";
			public static string Modified => "Modified";
			public static string ModifiedBy => "ModifiedBy";
			public static string Created => "Created";
			public static string CreatedBy => "CreatedBy";
			public static string Folder_Id => "Folder_Id";
			public static string Code => "Code";
			public static string Name => "Name";
			public static string Incoterm => "Incoterm";
			public static string InvoicedItem => "InvoicedItem";
			public static string Folder => "Folder";
			public static string Suppliers => "Suppliers";
			public static string Localized => "Localized";
			public static string NameLocalized => "NameLocalized";
		}
	}
}
