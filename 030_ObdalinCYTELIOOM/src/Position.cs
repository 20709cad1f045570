/*
 * Folder category tagged with type code "O". Each constructor writes that code into IType, and
 * CloneObject makes a field-by-field copy through the public constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM
{
	public partial class Position : FolderCategory
	{
        #region Structuring

        #region Constants

        /// <summary>
        /// Holds the same literal that both constructors write into IType, so keep all three in
        /// step.
        /// </summary>
        public const string CategoryType = "O";

        #endregion
        #endregion

        #region Constructors
        public Position() 
        {
        	IType = "O";
        }
        internal Position(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = "O";
        }

        #endregion

        #region Methods

        public Position CloneObject()
        {
			// The copy is built with the parameterless constructor, so BeginBinding is skipped and
			// the copied IType overwrites the "O" set there.
			return new Position()
			{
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
				SubType = SubType
			};
        }
        #endregion
    }
}
