/*
 * Folder category tagged with type code "8". Each constructor writes that code into IType, and
 * CloneObject makes a field-by-field copy through the public constructor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM
{
	public partial class Profession : FolderCategory
	{
        #region Structuring

        #region Constants

        /// <summary>
        /// Holds the same literal that both constructors write into IType, so keep all three in
        /// step.
        /// </summary>
        public const string CategoryType = "8";

        #endregion
        #endregion

        #region Constructors
        public Profession() 
        {
        	IType = "8";
        }
        internal Profession(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = "8";
        }

        #endregion

        #region Methods

        public Profession CloneObject()
        {
			// The copy is built with the parameterless constructor, so BeginBinding is skipped and
			// the copied IType overwrites the "8" set there.
			return new Profession()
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
