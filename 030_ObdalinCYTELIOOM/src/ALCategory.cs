using System;
using System.Collections.Generic;

using Obdalin;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Accounting;

namespace Obdalin.CYTELIO.OM
{
	/// <summary>
	/// Represents a ALCategory
	/// </summary>
	/// <remarks>
	/// Generated file object class for ALCATEGORY
	/// </remarks>
	public class ALCategory : FolderCategory
	{
		/// <summary>
		/// Fixed type code written to IType by both constructors; every ALCategory carries "A".
		/// </summary>
		public const string CategoryType = "A";

		#region members

		#region member private variables

		//By default no variable list are loaded unless the user explicitly requests them
		private IList<Obdalin.CYTELIO.OM.Accounting.ALAccount> _aLAccounts;

		#endregion member private variables

		#endregion members

		/// <summary>
		/// ctor for the ALCategory object
		/// </summary>
		public ALCategory()
            : base()
		{
            IType = ALCategory.CategoryType;
		}		

        /// <summary>
		/// ctor for the ALCategory
		/// </summary>
		internal  ALCategory(ResultState state = ResultState.None)
            : base()
        {
            // Binding starts before IType is set, so the type code is assigned while the object is
            // in the given binding state.
            BeginBinding(state);
            IType = CategoryType;
        }
		

        /*********************************************************************/
        /* Public properties : those values match the value and the caption  */
        /* of the related attribut columns of the object in the database     */
        /*********************************************************************/

		[MetaInfo(PropertyName = "ALAccounts", IsList = true, PropertyType = "ALAccount", ReferenceColumn = "ALCategory_Id", ColumnId = "Id")]
		[DbIgnore]
		public virtual IList<Obdalin.CYTELIO.OM.Accounting.ALAccount> ALAccounts
		{
			get
			{
				// The list is loaded on first read, keyed by the ALCategory_Id column on ALAccount
				// matching this category's Id, and the result is kept in _aLAccounts for later
				// reads.
				return BindList<Obdalin.CYTELIO.OM.Accounting.ALAccount>(ref _aLAccounts, Obdalin.CYTELIO.OM.Accounting.ALAccount.Names.ALCategory_Id, Id);
			}
			// Assigning a list goes through SetList, so later reads return that list.
			set { SetList<IList<Obdalin.CYTELIO.OM.Accounting.ALAccount>>(ref _aLAccounts, value); }
		}
		/*********************************************************************/
		/* Containts all the names of the properties                         */
		/* used to avoid writing strings directly.                           */
		/*********************************************************************/
		new public class Names : FolderCategory.Names
		{
			/// <summary>
			/// Must match the ALAccounts property name, which the MetaInfo attribute also uses.
			/// </summary>
			public static string ALAccounts { get { return "ALAccounts"; } }

			public Names()
				: base()
			{ }
		}


		#region Duplication

		/// <summary>
		/// Clone this object
		/// </summary>
		public ALCategory CloneObject()
		{
			// Only the scalar fields are copied; ALAccounts is left unset, so the clone loads its
			// own account list on first access.
			return new ALCategory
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
