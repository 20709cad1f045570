/*
 * Tracking-reason category: a FolderCategory whose constructors both fix IType to "6", plus a
 * CloneObject that copies the listed category fields into a new instance.
 */
namespace Obdalin.CYTELIO.OM
{
    public class TrackingReason : FolderCategory
    {
        public const string CategoryType = "6";

        public TrackingReason()
        {
            this.IType = CategoryType;
        }

        /// <summary>
        /// new TrackingReason() binds to the public parameterless constructor, so this one runs
        /// only when a ResultState is passed; it calls BeginBinding before setting IType.
        /// </summary>
        internal TrackingReason(ResultState state = ResultState.None)
        {
            this.BeginBinding(state);
            this.IType = CategoryType;
        }
        public TrackingReason CloneObject()
        {
            return new TrackingReason()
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
