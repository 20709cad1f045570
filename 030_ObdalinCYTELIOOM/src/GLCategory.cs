/*
 * A FolderCategory whose IType is "G". Both constructors set that tag, and CloneObject copies
 * every listed field, IType included, into a new GLCategory.
 */
using System;
using System.ComponentModel;
namespace Obdalin.CYTELIO.OM
{
    public class GLCategory : FolderCategory
    {
        //Values
        public const string CategoryType = "G"; // GL Category Type

        public GLCategory() : base()
        {
            this.IType = CategoryType;
        }

        /// <summary>
        /// Runs only when a ResultState is passed, since new GLCategory() picks the parameterless
        /// overload; BeginBinding is called before the tag is set.
        /// </summary>
        internal GLCategory(ResultState state = ResultState.None) : base()
        {
            BeginBinding(state);
            this.IType = CategoryType;
        }

        /// <summary>
        /// The clone keeps the same Id and copies the current IType rather than resetting it.
        /// </summary>
        public GLCategory CloneObject()
        {
            return new GLCategory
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
