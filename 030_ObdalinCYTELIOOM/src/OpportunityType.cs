/*
 * OpportunityType is a FolderCategory whose category code is the string "2". Each constructor
 * assigns it to IType. The internal one calls BeginBinding with the given state, which defaults to
 * ResultState.None, before that assignment.
 */
using System;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object OM used by the service layer 
    /// Represents a OpportunityType
    /// </summary>
    public class OpportunityType : FolderCategory
    {

        public const string CategoryType = "2"; 
        #region Constructor
        public OpportunityType()
            : base()
        {
            IType = CategoryType;
        }
        internal OpportunityType(ResultState state = ResultState.None)
            : base()
        {
            BeginBinding(state);
            IType = CategoryType;
        }
        #endregion
        /// <summary>
        /// Copies every listed column, including IType, into a new instance. The copied IType
        /// replaces the "2" that the public constructor set.
        /// </summary>
        public OpportunityType CloneObject()
        {
            return new OpportunityType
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
