/*
 * Ticket-type category: a FolderCategory whose constructors both fix IType to "3", plus a
 * CloneObject that copies the listed category fields into a new instance.
 */
namespace Obdalin.CYTELIO.OM
{
    public class TicketType : FolderCategory
    {
        public const string CategoryType = "3";

        public TicketType()
        {
            this.IType = CategoryType;
        }

        /// <summary>
        /// new TicketType() binds to the public parameterless constructor, so this one runs only
        /// with an explicit ResultState; it calls BeginBinding before setting IType.
        /// </summary>
        internal TicketType(ResultState state = ResultState.None)
        {
            this.BeginBinding(state);
            this.IType = CategoryType;
        }
        public TicketType CloneObject()
        {
            return new TicketType()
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
