/*
 * ContractStatus is a FolderCategory whose constructors stamp IType with its own category tag;
 * CloneObject copies the inherited fields into a new ContractStatus.
 */
using System;

namespace Obdalin.CYTELIO.OM
{
    public class ContractStatus : FolderCategory
    {
        public const string CategoryType = "W";

        public ContractStatus()
        {
            IType = CategoryType;
        }

        /// <summary>
        /// Calls BeginBinding with the given state, which defaults to None, and sets IType only
        /// afterwards.
        /// </summary>
        internal ContractStatus(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = CategoryType;
        }

        /// <summary>
        /// The new modifier hides the base CloneObject, so a call through a FolderCategory
        /// reference runs the base version. Here the public constructor first sets IType to "W",
        /// then the initializer overwrites it with the copied IType.
        /// </summary>
        public new ContractStatus CloneObject()
        {
            return new ContractStatus()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                IType = IType,
                Code = Code,
                Name = Name,
                IsHidden = IsHidden,
                MemoType = this.MemoType,
                Memo = Memo,
                Order = Order,
                BackColor = BackColor,
                ForeColor = ForeColor,
                SubType = SubType
            };
        }
    }
}
