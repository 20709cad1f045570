/*
 * FileEntry is a BaseEntry subtype whose IType is fixed to "F" and which adds CreatedBy and
 * ModifiedBy Guid properties. Both constructors set that tag, and the internal one first hands a
 * ResultState to BeginBinding. CloneObject copies the shared and local values into a fresh
 * instance.
 */
using System;

namespace Obdalin.CYTELIO.OM.Global
{
    public class FileEntry : BaseEntry, IAuditLog, IObdalinGlobal
    {
        public const string EntryType = "F";


        public FileEntry()
        {
            IType = EntryType;
        }

        /// <summary>
        /// BeginBinding runs before IType is assigned, with None as the default state when no
        /// argument is given.
        /// </summary>
        internal FileEntry(ResultState state = ResultState.None)
        {
            BeginBinding(state);

            IType = EntryType;
        }


        public FileEntry CloneObject()
        {
            // The parameterless constructor sets IType to "F", but the initializer then overwrites
            // it with this.IType, so a clone keeps whatever tag the source holds.
            return new FileEntry
            {
                Id = this.Id,
                IType = this.IType,
                User_Id = this.User_Id,
                Parent_Id = this.Parent_Id,
                Licence_Id = this.Licence_Id,
                Folder_Id = this.Folder_Id,
                Name = this.Name,
                Extension = this.Extension,
                Size = this.Size,
                Storage = this.Storage,
                Visibility = this.Visibility,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Thumbnail = this.Thumbnail,
                Comment = this.Comment,
                IsMain = this.IsMain,
                IsMetaData = this.IsMetaData,
                OrderNumber = this.OrderNumber,
                Deleted = this.Deleted,
            };

        }

        private Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        private Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        /// <summary>
        /// Hides BaseEntry.Names so one class exposes both the base names and the two added
        /// property names, each string equal to its property's name.
        /// </summary>
        public new class Names : BaseEntry.Names
        {

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string CreatedBy { get { return "CreatedBy"; } }
            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string ModifiedBy { get { return "ModifiedBy"; } }
        }







    }
}
