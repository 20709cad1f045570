/*
 * Models one link row between a Group and a Component, with boolean read, write and delete
 * permissions and an optional Folder_Id. It has audit fields but, unlike Group, no Version. Group,
 * Component and Folder are bound from their id columns, and Folder_Id prefers the loaded Folder's
 * Id over the stored field. Group.ComponentRestrictions reaches Component rows through this type's
 * Group_Id and Component_Id columns. GetSubCodes resolves both the component's Code and the
 * folder's Code.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    /// <summary>
    /// Group_Component_Restrictions Object Model.
    /// </summary>
    public class Group_Component_Restrictions : BaseOM, IHasId, IAuditLog, IObdalinGlobal
    {

        #region Names
        /// <summary>
        /// Keys for SetProperty, the mandatory list and the sub codes. Group, Component and Folder
        /// name the bound objects.
        /// </summary>
        public class Names
        {
            public static string Id => "Id";
            public static string Modified => "Modified";
            public static string ModifiedBy => "ModifiedBy";
            public static string Created => "Created";
            public static string CreatedBy => "CreatedBy";
            public static string Group_Id => "Group_Id";
            public static string Component_Id => "Component_Id";
            public static string ReadLevel => "ReadLevel";
            public static string WriteLevel => "WriteLevel";
            public static string DeleteLevel => "DeleteLevel";
            public static string Folder_Id => "Folder_Id";
            public static string Group => "Group";
            public static string Component => "Component";
            public static string Folder => "Folder";
        }
        #endregion

        #region Members
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _group_Id;
        private Guid _component_Id;
        /// <summary>
        /// Permissions here are plain bools, whereas Group_DomainType_Restrictions stores its
        /// levels as Int32.
        /// </summary>
        private bool _readLevel;
        private bool _writeLevel;
        private bool _deleteLevel;
        private Guid _folder_Id;
        #endregion

        #region Props

        /// <summary>
        /// Modification date of this object
        /// </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }
        /// <summary>
        /// User Id that made the change
        /// </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }
        /// <summary>
        /// Date of creation of this object
        /// </summary>
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }
        /// <summary>
        /// User Id that made the creation
        /// </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }
        /// <summary>
        /// Id of the group this restriction belongs
        /// </summary>
        public virtual Guid Group_Id
        {
            get { return _group_Id; }
            set { SetProperty(ref _group_Id, Names.Group_Id, value); }
        }
        /// <summary>
        /// Component's Object Id
        /// </summary>
        public virtual Guid Component_Id
        {
            get { return _component_Id; }
            set { SetProperty(ref _component_Id, Names.Component_Id, value); }
        }
        /// <summary>
        /// Are you allowed to read
        /// </summary>
        public virtual bool ReadLevel
        {
            get { return _readLevel; }
            set { SetProperty(ref _readLevel, Names.ReadLevel, value); }
        }
        /// <summary>
        /// Are you allowed to write
        /// </summary>
        public virtual bool WriteLevel
        {
            get { return _writeLevel; }
            set { SetProperty(ref _writeLevel, Names.WriteLevel, value); }
        }
        /// <summary>
        /// Are you allowed to delete
        /// </summary>
        public virtual bool DeleteLevel
        {
            get { return _deleteLevel; }
            set { SetProperty(ref _deleteLevel, Names.DeleteLevel, value); }
        }
        /// <summary>
        /// Folder's Object Id (can be null)
        /// </summary>
        public virtual Guid Folder_Id
        {
            get
            {
                // When a Folder object is cached, its Id is returned instead of _folder_Id, so
                // once _folder holds an object, Folder_Id reports that object's Id. The setter
                // writes only _folder_Id.
                if (_folder == null)
                    return _folder_Id;
                else
                    return _folder.Id;
            }
            set { SetProperty(ref _folder_Id, Names.Folder_Id, value); }
        }
        #endregion
        #region Mandatory

        /// <summary>
        /// The list of Mandatory info of the object
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Requires Group_Id and Component_Id as Guids, each paired with the name of its
                // bound property. Folder_Id is not listed, which matches its summary saying it can
                // be null.
                return new List<MandatoryField>() { new MandatoryField(Names.Group_Id, typeof(Guid), Names.Group), new MandatoryField(Names.Component_Id, typeof(Guid), Names.Component)};
            }
        }
        #endregion
        #region PropertyBinds
        /// <summary>
        /// Caches for the three bound objects; CloneObject copies none of them.
        /// </summary>
        private Group _group;

        [DbIgnore()]
        [MetaInfo(PropertyName = "Group", ColumnId = "Group_Id", PropertyType = nameof(Group))]
        public Group Group
        {
            // Group and Component follow the same pattern. Bind reads from the id column, and
            // Set's callback writes a Guid back through that id's setter.
            get { return Bind(ref _group, Group_Id); }
            set { Set(ref _group, value, p => Group_Id = p); }
        }
        private Component _component;

        [DbIgnore()]
        [MetaInfo(PropertyName = "Component", ColumnId = "Component_Id", PropertyType = nameof(Component))]
        public Component Component
        {
            get { return Bind(ref _component, Component_Id); }
            set { Set(ref _component, value, p => Component_Id = p); }
        }
        private Folder _folder;

        /// <summary>
        /// Of the three bound objects, only Folder carries ObdaLinSerializeIgnore. Its getter binds
        /// from Folder_Id, which itself returns _folder.Id once the cache is set.
        /// </summary>
        [ObdaLinSerializeIgnore()]
        [DbIgnore()]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = nameof(Folder))]
        public Folder Folder
        {
            get { return Bind(ref _folder, Folder_Id); }
            set { Set(ref _folder, value, p => Folder_Id = p); }
        }
        #endregion
        #region Clone

        /// <summary>
        /// Folder_Id is copied through its getter. If the source has a cached Folder, the clone
        /// gets that folder's Id rather than the raw _folder_Id. The permissions and both required
        /// ids are copied as values.
        /// </summary>
        public Group_Component_Restrictions CloneObject()
        {
            return new Group_Component_Restrictions()
            {
                Id = Id,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Group_Id = Group_Id,
                Component_Id = Component_Id,
                ReadLevel = ReadLevel,
                WriteLevel = WriteLevel,
                DeleteLevel = DeleteLevel,
                Folder_Id = Folder_Id
            };
        }
        #endregion
        #region SubCode

        public override IDictionary<string, string> GetSubCodes()
        {
            // Builds two lookups in order. First, Component_Id is matched to Component.Id and the
            // component's Code is returned under Component. Then Folder_Id is matched to Folder.Id
            // and the folder's Code is returned under Folder.
            // GetSubCode<Group_Component_Restrictions> receives this Id and both lookups.
            List<SubPropertyInfo> iProperty = new List<SubPropertyInfo>();
            SubPropertyInfo iFound = new SubPropertyInfo();
            iFound.FieldReturn = Component.Names.Code;
            iFound.ObjectPropertyType = typeof(Component);
            iFound.PropertyReferenceFrom = Group_Component_Restrictions.Names.Component_Id;
            iFound.PropertyReferenceTo = nameof(Id);
            iFound.PropertyName = "Component";
            iProperty.Add(iFound);
            SubPropertyInfo iFound2 = new SubPropertyInfo();
            iFound2.FieldReturn = Folder.Names.Code;
            iFound2.ObjectPropertyType = typeof(Folder);
            iFound2.PropertyReferenceFrom = Group_Component_Restrictions.Names.Folder_Id;
            iFound2.PropertyReferenceTo = nameof(Id);
            iFound2.PropertyName = "Folder";
            iProperty.Add(iFound2);
            return GetSubCode<Group_Component_Restrictions>(Id, iProperty);
        }
        #endregion

    }
}
