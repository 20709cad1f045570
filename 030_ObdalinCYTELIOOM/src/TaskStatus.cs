/*
 * Specialises FolderCategory for task statuses by stamping IType with the CategoryType code "K" in
 * both constructors, and CloneObject copies every listed FolderCategory member into a new
 * instance. Although System.Threading.Tasks is imported, TaskStatus inside this namespace refers
 * to this class.
 */
using System;
using System.Threading.Tasks;

namespace Obdalin.CYTELIO.OM
{
    public class TaskStatus : FolderCategory
    {
        public const string CategoryType = "K";
        public TaskStatus()
        {
            IType = CategoryType;
        }

        /// <summary>
        /// A plain new TaskStatus() binds to the public parameterless constructor, since C# prefers
        /// the overload that needs no default argument. Only an explicit ResultState reaches this
        /// one, which calls BeginBinding first and then sets IType.
        /// </summary>
        internal TaskStatus(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = CategoryType;
        }

        public TaskStatus CloneObject()
        {
            return new TaskStatus
            {
                Id = Id
                ,
                Version = Version
                ,
                Modified = Modified
                ,
                ModifiedBy = ModifiedBy
                ,
                Created = Created
                ,
                CreatedBy = CreatedBy
                ,
                Folder_Id = Folder_Id
                ,
                IType = IType
                ,
                Code = Code
                ,
                Name = Name
                ,
                IsHidden = IsHidden
                ,
                MemoType = MemoType
                ,
                Memo = Memo
                ,
                Order = Order
                ,
                BackColor = BackColor
                ,
                ForeColor = ForeColor
                ,
                SubType = SubType
            };
        }
    }
}
