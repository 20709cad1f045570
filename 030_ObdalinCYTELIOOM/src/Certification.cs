/*
 * Specializes FolderCategory for certifications: both constructors set IType to the CategoryType
 * constant, and CloneObject copies the inherited folder-category values into a new instance, in
 * the same shape as CashHeaderCategory but with its own type code.
 */
using System;
using Obdalin.CYTELIO.OM;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Class : Certification
    /// </summary>
    public class Certification : FolderCategory
    {
        /// <summary>
        /// Type code that both constructors write into IType; it is public so other code can
        /// compare against it.
        /// </summary>
        public const string CategoryType = "H";
        #region Constructors
        public Certification()
        {
            IType = CategoryType;
        }
        #endregion

        /// <summary>
        /// Calls BeginBinding with the supplied state, None by default, and only then sets IType.
        /// </summary>
        internal Certification(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = CategoryType;
        }

        /// <summary>
        /// Returns a Full clone copy of this object
        /// </summary>
        /// <returns>New Object</returns>
        public Certification CloneObject()
        {
            // Copies through the setters after the parameterless constructor has set IType, so the
            // copied IType replaces the constructor's value.
            return new Certification()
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
