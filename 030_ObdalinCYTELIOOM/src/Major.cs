/*
 * Major is a FolderCategory tagged with the category code "J". Both constructors assign that code
 * to IType, so every instance built either way carries it. The internal constructor first calls
 * BeginBinding with the given state, which defaults to ResultState.None, and only then sets IType.
 */
using System;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object OM used by the service layer 
    /// Represents a Major
    /// </summary>
    public class Major : FolderCategory
    {

        public const string CategoryType = "J"; 
        #region Constructor
        public Major()
            : base()
        {
            IType = CategoryType;
        }
        internal Major(ResultState state = ResultState.None)
            : base()
        {
            BeginBinding(state);
            IType = CategoryType;
        }
        #endregion
        /// <summary>
        /// The clone copies IType from the source after the constructor has set "J", so a clone
        /// keeps the source's IType even if it differs.
        /// </summary>
        public Major CloneObject()
        {
            return new Major
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                IType = this.IType,
                Code = this.Code,
                Name = this.Name,
                IsHidden = this.IsHidden,
                MemoType = this.MemoType,
                Memo = this.Memo,
                Order = this.Order,
                BackColor = this.BackColor,
                ForeColor = this.ForeColor,
                SubType = this.SubType
            };
        }
    }
}
