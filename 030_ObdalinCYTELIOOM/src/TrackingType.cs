/*
 * Tracking-type category: a FolderCategory whose constructors both fix IType to "7", plus a
 * CloneObject that copies the listed category fields into a new instance.
 */
namespace Obdalin.CYTELIO.OM
{
    public class TrackingType : FolderCategory
    {
        public const string CategoryType = "7";

        public TrackingType()
        {
            this.IType = CategoryType;
        }

        /// <summary>
        /// new TrackingType() binds to the public parameterless constructor, so this one runs only
        /// when a ResultState is passed; it calls BeginBinding before setting IType.
        /// </summary>
        internal TrackingType(ResultState state = ResultState.None)
        {
            this.BeginBinding(state);
            this.IType = CategoryType;
        }
        public TrackingType CloneObject()
        {
            return new TrackingType()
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
