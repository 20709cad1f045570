/*
 * Specializes FolderCategory into a category whose IType is set to the constant "U" by both
 * constructors. CloneObject copies every inherited field into a new instance.
 */
namespace Obdalin.CYTELIO.OM
{
    public class PersonCategory:FolderCategory
    {
        public PersonCategory()
        {
            this.IType= CategoryType;
        }

        /// <summary>
        /// BeginBinding runs first with the given state, which defaults to ResultState.None. IType
        /// is set only after it has run.
        /// </summary>
        internal PersonCategory(ResultState state=ResultState.None)
        {
            BeginBinding(state);
            this.IType= CategoryType;
        }

        public PersonCategory CloneObject()
        {
            var obj = new PersonCategory();
            obj.Id = this.Id;
            obj.Version = this.Version;
            obj.Modified = this.Modified;
            obj.ModifiedBy = this.ModifiedBy;
            obj.Created = this.Created;
            obj.CreatedBy = this.CreatedBy;
            obj.Folder_Id = this.Folder_Id;
            // This assignment overwrites the "U" set by the constructor with the source's IType. A
            // source whose type was changed therefore keeps that changed type in its clone.
            obj.IType = this.IType;
            obj.Code = this.Code;
            obj.Name = this.Name;
            obj.IsHidden = this.IsHidden;
            obj.MemoType = this.MemoType;
            obj.Memo = this.Memo;
            obj.Order = this.Order;
            obj.BackColor = this.BackColor;
            obj.ForeColor = this.ForeColor;
            obj.SubType = this.SubType;
            return obj;
        }
        
        public const string CategoryType = "U";
    }
 }
