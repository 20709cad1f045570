/*
 * Specializes FolderCategory for cash document categories by setting IType to the CategoryType
 * constant in both constructors. CloneObject copies the inherited folder-category values into a
 * new instance.
 */
using System;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Class : CashHeaderCategory
    /// </summary>
    public class CashHeaderCategory : FolderCategory
    {
        /// <summary>
        /// Public constant, so other code can compare IType against it without creating an
        /// instance.
        /// </summary>
        public const string CategoryType = "9";
        #region Constructors
        public CashHeaderCategory()
        {
            IType = CategoryType;
        }
        #endregion

        /// <summary>
        /// Starts binding with the given state, None by default, and sets IType only after
        /// BeginBinding has run.
        /// </summary>
        internal CashHeaderCategory(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = CategoryType;
        }

        /// <summary>
        /// Returns a Full clone copy of this object
        /// </summary>
        /// <returns>New Object</returns>
        public CashHeaderCategory CloneObject()
        {
            // The parameterless constructor sets IType first, then the initializer assigns the
            // source's IType over it.
            return new CashHeaderCategory()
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
    }
}
