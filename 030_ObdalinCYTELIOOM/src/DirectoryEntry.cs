/*
 * Models a directory node in an entry tree: a BaseEntry whose IType is "D" and whose Children are
 * the entries that store its Id as their Parent_Id. GetMappings declares that child link with
 * Cascade.Delete, and the Children property loads and replaces the list through BindList and
 * SetList. CloneObject copies the scalar fields only.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    public class DirectoryEntry : BaseEntry
    {
        public const string EntryType = "D";

        internal override IList<MapItem> GetMappings()
        {
            List<MapItem> map = new List<MapItem>();
            // Single mapping for the Children list, of type DirectoryEntry, joined on Parent_Id
            // with Cascade.Delete as its cascade setting.
            map.Add(new MapItem(nameof(Children), typeof(DirectoryEntry), Names.Parent_Id, Cascade.Delete, true, false));
            return map;
        }

        public DirectoryEntry()
        {
            this.IType = EntryType;
        }

        /// <summary>
        /// new DirectoryEntry() picks the public parameterless constructor, because C# prefers an
        /// overload that needs no default arguments, so this one runs only when a ResultState is
        /// passed.
        /// </summary>
        internal DirectoryEntry(ResultState state = ResultState.None)
        {
            BeginBinding(state);
            this.IType = EntryType;
        }
        private IList<BaseEntry> _children;
        [DbIgnore]
        [MetaInfo(PropertyName = nameof(Children), IsList = true, PropertyType = nameof(BaseEntry), ReferenceColumn = nameof(Parent_Id), ColumnId = nameof(Id))]
        public virtual IList<BaseEntry> Children
        {
            // BindList receives the cached list by ref, the Parent_Id key name and this entry's Id
            // as the value to match.
            get { return BindList(ref _children, Names.Parent_Id, Id, true); }
            set { SetList(ref _children, value, true); }
        }

        /// <summary>
        /// The cached _children list is not copied, so the clone's Children getter starts from
        /// null.
        /// </summary>
        public DirectoryEntry CloneObject()
        {
            return new DirectoryEntry
            {
                Id = this.Id,
                Version = this.Version,
                IType = this.IType,
                Parent_Id = this.Parent_Id,
                Name = this.Name,
                Extension = this.Extension,
                Size = this.Size,
                Storage = this.Storage,
                Visibility = this.Visibility,
                Thumbnail = this.Thumbnail,
                Comment = this.Comment,
                IsMain = this.IsMain,
                IsMetaData = this.IsMetaData,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                OrderNumber = this.OrderNumber,
                Deleted = this.Deleted,
                User_Id = this.User_Id
            };
        }

        /// <summary>
        /// new hides BaseEntry.Names while inheriting it, so inherited keys such as Parent_Id still
        /// resolve through DirectoryEntry.Names.
        /// </summary>
        public new class Names : BaseEntry.Names
        {
            public static string Children
            {
                get { return nameof(DirectoryEntry.Children); }
            }
        }
    }
}
