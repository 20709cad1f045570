/*
 * OpportunitySource is a FolderCategory tagged with the category code "X". Opportunity refers to
 * rows of this type through Source_Id. Both constructors set IType to the code. The internal one
 * calls BeginBinding with the given state, which defaults to ResultState.None, before doing so.
 */
using System;
namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Object OM used by the service layer 
    /// Represents a OpportunitySource
    /// </summary>
    public class OpportunitySource : FolderCategory
    {

        public const string CategoryType = "X"; 
        #region Constructor
        public OpportunitySource()
            : base()
        {
            IType = CategoryType;
        }
        internal OpportunitySource(ResultState state = ResultState.None)
            : base()
        {
            BeginBinding(state);
            IType = CategoryType;
        }
        #endregion
        /// <summary>
        /// Copies every listed column, including IType, into a new instance. The copied IType
        /// overwrites the "X" that the public constructor assigned.
        /// </summary>
        public OpportunitySource CloneObject()
        {
            return new OpportunitySource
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
