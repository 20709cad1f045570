using System;

using Obdalin;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM
{
	/// <summary>
	/// Represents a AssetCategory
	/// </summary>
	/// <remarks>
	/// Generated file object class for ASSETCATEGORY
	/// </remarks>
	public class AssetCategory : FolderCategory
	{
		/// <summary>
		/// Fixed type code "T" set by both constructors for every AssetCategory.
		/// </summary>
		public const string CategoryType = "T";

		/// <summary>
		/// ctor for the AssetCategory object
		/// </summary>
		public AssetCategory()
            : base()
		{
            IType = AssetCategory.CategoryType;
		}		

        /// <summary>
		/// ctor for the AssetCategory
		/// </summary>
		internal  AssetCategory(ResultState state = ResultState.None)
            : base()
        {
            // Binding starts before IType is set, so the type code is assigned under the given
            // binding state.
            BeginBinding(state);
            IType = CategoryType;
        }


		#region Duplication

		/// <summary>
		/// Clone this object
		/// </summary>
		public AssetCategory CloneObject()
		{
			// Field-by-field copy of the base category values, including Id and Version, so the
			// clone refers to the same record.
			return new AssetCategory
			{
				//Copy base properties
				Id = Id,
				Version = Version,
				Modified = Modified,
				ModifiedBy = ModifiedBy,
				Created = Created,
				CreatedBy = CreatedBy,
				Folder_Id = Folder_Id,
				IType = IType,
				Code = Code,
				Name = Name,
				IsHidden = IsHidden,
				MemoType = MemoType,
				Memo = Memo,
				Order = Order,
				BackColor = BackColor,
				ForeColor = ForeColor,
				SubType = SubType,
			};
		}


		#endregion Duplication


	}
}
