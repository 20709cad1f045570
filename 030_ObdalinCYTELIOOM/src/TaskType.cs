/*
 * Task-type category: a FolderCategory whose IType is set to the fixed code "L" by either
 * constructor, with a CloneObject that copies the listed category fields into a new instance.
 */
namespace Obdalin.CYTELIO.OM
{
    public class TaskType : FolderCategory
    {
        public const string CategoryType = "L";

        public TaskType()
        {
            this.IType = CategoryType;
        }

        /// <summary>
        /// A call with no arguments, such as new TaskType(), binds to the public parameterless
        /// constructor, so this one runs only when a ResultState is passed. It calls BeginBinding
        /// before IType is assigned.
        /// </summary>
        internal TaskType(ResultState state = ResultState.None)
        {
            this.BeginBinding(state);
            this.IType = CategoryType;
        }

        public TaskType CloneObject()
        {
            return new TaskType()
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
