/*
 * ContractType is a FolderCategory whose constructors stamp IType with its own category tag;
 * CloneObject copies the inherited fields into a new ContractType.
 */
using System;

namespace Obdalin.CYTELIO.OM
{
    public class ContractType : FolderCategory
    {
        /// <summary>
        /// Tag "V" separates these categories from ContractStatus, which uses "W".
        /// </summary>
        public const string CategoryType = "V";

        public ContractType()
        {
            IType = CategoryType;
        }

        /// <summary>
        /// BeginBinding(state) runs first and IType is assigned after it. The state parameter
        /// defaults to None.
        /// </summary>
        internal ContractType(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            IType = CategoryType;
        }

        /// <summary>
        /// The new modifier hides the base CloneObject, so a call through a FolderCategory
        /// reference does not reach this one. The clone's IType is set to "V" by the constructor,
        /// then replaced by the copied value.
        /// </summary>
        public new ContractType CloneObject()
        {
            return new ContractType()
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
