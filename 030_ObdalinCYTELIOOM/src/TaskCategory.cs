/*
 * Specialises FolderCategory for task categories by stamping IType with the CategoryType code "Q"
 * in both constructors. CloneObject copies every listed FolderCategory member, including IType,
 * into a fresh instance.
 */
using System;

namespace Obdalin.CYTELIO.OM
{
    public class TaskCategory : FolderCategory
    {
        public const string CategoryType = "Q";
        public TaskCategory()
        {
            IType = CategoryType;
        }

        /// <summary>
        /// Within the assembly, new TaskCategory() still picks the public parameterless
        /// constructor, because C# prefers an overload that needs no default arguments. Only a call
        /// with an explicit ResultState reaches this one, which runs BeginBinding before setting
        /// IType.
        /// </summary>
        internal TaskCategory(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = CategoryType;
        }

        public TaskCategory CloneObject()
        {
            return new TaskCategory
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
