/*
 * Models a user group owned by a Licence through Licence_Id, with a required Name and an optional
 * Description. Users and ComponentRestrictions are many-to-many lists resolved through the link
 * types Group_User and Group_Component_Restrictions. Each link row is matched by its Group_Id and
 * points at the far side by User_Id or Component_Id. Only ComponentRestrictions is registered in
 * GetMappings, with Cascade.Children; Users has no mapping entry here. GetSubCodes follows
 * Licence_Id to the licence's Code, and CloneObject copies scalar fields without any bound objects
 * or lists.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    public class Group : BaseOM, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {

        #region Names
        /// <summary>
        /// Keys for SetProperty and the bound members. Licence, Users and ComponentRestrictions
        /// name navigation members, not columns.
        /// </summary>
        public class Names
        {
            public static string Id => "Id";
            public static string Version => "Version";
            public static string Modified => "Modified";
            public static string ModifiedBy => "ModifiedBy";
            public static string Created => "Created";
            public static string CreatedBy => "CreatedBy";
            public static string Licence_Id => "Licence_Id";
            public static string Name => "Name";
            public static string Description => "Description";
            public static string Licence => "Licence";
            public static string Users => "Users";
            public static string ComponentRestrictions => "ComponentRestrictions";
        }
        #endregion

        #region Members

        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _licence_Id;
        private string _name;
        private string _description;
        #endregion

        #region Mappings

        /// <summary>
        /// Passes the list name, Component with its Id column, the link type
        /// Group_Component_Restrictions with its Component_Id and Group_Id columns, then
        /// Cascade.Children and two true flags. For a group with two restriction rows, both rows'
        /// Component_Id values are matched against Component.Id.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            List<MapItem> mapItemList = new List<MapItem>();
            mapItemList.Add(new MapItem(Names.ComponentRestrictions, typeof(Component), Component.Names.Id, typeof(Group_Component_Restrictions), Group_Component_Restrictions.Names.Component_Id, Group_Component_Restrictions.Names.Group_Id, Cascade.Children, true, true));
            return mapItemList;
        }
        #endregion

        #region Props

        /// <summary>
        /// Version of the object
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }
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
        /// the Licence for this license info
        /// </summary>
        public virtual Guid Licence_Id
        {
            get { return _licence_Id; }
            set { SetProperty(ref _licence_Id, Names.Licence_Id, value); }
        }
        /// <summary>
        /// Name of the group
        /// </summary>
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }
        /// <summary>
        /// The description of the group
        /// </summary>
        public virtual string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, Names.Description, value); }
        }
        #endregion
        #region Mandatory

        /// <summary>
        /// The list of Mandatory info of the object
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField
        {
            // Name is the only required field, and the list is rebuilt on every read.
            get { return new List<MandatoryField>() { new MandatoryField(Names.Name, typeof(string), "") }; }
        }
        #endregion
        #region PropertyBinds
        /// <summary>
        /// Cache behind Licence, which CloneObject does not copy.
        /// </summary>
        private Licence _licence;

        [DbIgnore()]
        [MetaInfo(PropertyName = "Licence", ColumnId = "Licence_Id", PropertyType = nameof(Licence))]
        public Licence Licence
        {
            // Bind receives the cache and Licence_Id. Set's callback writes a Guid through the
            // Licence_Id setter, so assigning a licence also writes Licence_Id.
            get { return Bind(ref _licence, Licence_Id); }
            set { Set(ref _licence, value, p => Licence_Id = p); }
        }

        private IList<User> _users;

        [DbIgnore()]
        [MetaInfo(IsList = true, PropertyType = nameof(User), MiddleType = "Obdalin.CYTELIO.OM.Global.Group_User", LinkColumn = "User_Id", MainColumn = "Group_Id", MainId = "Id")]
        public virtual IList<User> Users
        {
            // Loads users through Group_User: link rows whose Group_Id equals this Id supply the
            // User_Id values. The final false flag matches the one passed to SetList below and
            // differs from the flag ComponentRestrictions uses.
            get { return BindList(ref _users, typeof(Group_User), Group_User.Names.User_Id, Group_User.Names.Group_Id, Id, false); }
            set { SetList(ref _users, value, false); }
        }

        private IList<Component> _componentRestrictions;

        [DbIgnore()]
        [MetaInfo(IsList = true, PropertyType = nameof(Component), MiddleType = "Obdalin.CYTELIO.OM.Global.Group_Component_Restrictions", LinkColumn = "Component_Id", MainColumn = "Group_Id", MainId = "Id")]
        public virtual IList<Component> ComponentRestrictions
        {
            // Uses the same link pattern through Group_Component_Restrictions, with Component_Id
            // as the far column, but sets the flag to true in both the getter and the setter.
            get { return BindList(ref _componentRestrictions, typeof(Group_Component_Restrictions), Group_Component_Restrictions.Names.Component_Id, Group_Component_Restrictions.Names.Group_Id, Id, true); }
            set { SetList(ref _componentRestrictions, value, true); }
        }
        #endregion
        #region Clone

        /// <summary>
        /// Copies Id, the audit fields, Version, Licence_Id, Name and Description. The clone holds
        /// no cached licence, users or restrictions and gets them again through the binds from its
        /// copied Id and Licence_Id.
        /// </summary>
        public Group CloneObject()
        {
            return new Group()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Licence_Id = Licence_Id,
                Name = Name,
                Description = Description
            };
        }
        #endregion
        #region SubCode

        /// <summary>
        /// Builds one lookup for GetSubCode&lt;Group&gt;: Licence_Id is matched against Licence.Id,
        /// and the licence's Code is returned under the name Licence.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> iProperty = new List<SubPropertyInfo>();
            SubPropertyInfo iFound = new SubPropertyInfo();
            iFound.FieldReturn = Licence.Names.Code;
            iFound.ObjectPropertyType = typeof(Licence);
            iFound.PropertyReferenceFrom = Group.Names.Licence_Id;
            iFound.PropertyReferenceTo = nameof(Id);
            iFound.PropertyName = "Licence";
            iProperty.Add(iFound);
            return GetSubCode<Group>(Id, iProperty);
        }
        #endregion

    }
}
