/*
 * MaritalStatus is a FolderCategory tagged with the category code "M". Both constructors assign
 * that code to IType. The internal constructor calls BeginBinding with the given state, which
 * defaults to ResultState.None, before assigning IType.
 */
using System;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object OM used by the service layer 
    /// Represents a MaritalStatus
    /// </summary>
    public class MaritalStatus : FolderCategory
    {

        public const string CategoryType = "M"; 
        #region Constructor
        public MaritalStatus()
            : base()
        {
            IType = CategoryType;
        }
        internal MaritalStatus(ResultState state = ResultState.None)
            : base()
        {
            BeginBinding(state);
            IType = CategoryType;
        }
        #endregion
        /// <summary>
        /// Copies every listed column, including IType, into a new instance made through the public
        /// constructor. The copied IType replaces the "M" set by that constructor.
        /// </summary>
        public MaritalStatus CloneObject()
        {
            return new MaritalStatus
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
