/*
 * Declares the string keys that DeliveryThird's properties, setters and metadata use: one per
 * stored field, plus the Folder and Third navigation properties.
 */
namespace Obdalin.CYTELIO.OM.Logistics
{
	public partial class DeliveryThird :
		BaseOM,
		IHasCode,
		IHasId
	{
		public partial class Names
		{
			public static string Id => "Id";
			public static string Version => "Version";
			public static string Modified => "Modified";
			public static string ModifiedBy => "ModifiedBy";
			public static string Created => "Created";
			public static string CreatedBy => "CreatedBy";
			public static string Folder_Id => "Folder_Id";
			public static string Third_Id => "Third_Id";
			public static string Code => "Code";
			public static string Folder => "Folder";
			public static string Third => "Third";
		}
	}
}
