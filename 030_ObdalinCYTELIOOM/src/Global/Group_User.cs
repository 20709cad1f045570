/*
 * Holds one membership row that pairs a group and a user by their Guid keys, together with created
 * and modified audit values. Scalar setters pass their field, its Names key and the value to the
 * base SetProperty. The Group and User properties each keep a loaded object beside its key, read
 * through Bind and assigned through Set with a callback that writes the matching id property. Both
 * keys are listed as mandatory, CloneObject copies scalar values only, and GetSubCodes returns
 * null.
 */
#pragma warning disable 1591

namespace Obdalin.CYTELIO.OM.Global
{
    
    
    /// <summary>
    /// Same interfaces as the restriction type; Id comes from the base type and is copied by
    /// CloneObject.
    /// </summary>
    public  class Group_User : Obdalin.CYTELIO.OM.BaseOM, Obdalin.CYTELIO.OM.IHasId, Obdalin.CYTELIO.OM.IAuditLog, Obdalin.CYTELIO.OM.IObdalinGlobal
    {
        private System.Nullable<System.DateTime> _modified;
        
        private System.Guid _modifiedBy;
        
        private System.Nullable<System.DateTime> _created;
        
        private System.Guid _createdBy;
        
        /// <summary>
        /// The two foreign keys, both listed in MandatoryField; unlike Folder_Id on the restriction
        /// type, their getters return the stored Guid even while an object is held in _group or
        /// _user.
        /// </summary>
        private System.Guid _group_Id;
        
        private System.Guid _user_Id;
        
        /// <summary>
        /// Loaded objects for the Group and User properties; CloneObject does not copy them, so in
        /// a clone they start as null.
        /// </summary>
        private Obdalin.CYTELIO.OM.Global.Group _group;
        
        private Obdalin.CYTELIO.OM.Global.User _user;
        
        public virtual System.Nullable<System.DateTime> Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                SetProperty(ref _modified, Group_User.Names.Modified, value);
            }
        }
        
        public virtual System.Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;
            }
            set
            {
                SetProperty(ref _modifiedBy, Group_User.Names.ModifiedBy, value);
            }
        }
        
        public virtual System.Nullable<System.DateTime> Created
        {
            get
            {
                return _created;
            }
            set
            {
                SetProperty(ref _created, Group_User.Names.Created, value);
            }
        }
        
        public virtual System.Guid CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
            {
                SetProperty(ref _createdBy, Group_User.Names.CreatedBy, value);
            }
        }
        
        public virtual System.Guid Group_Id
        {
            get
            {
                return _group_Id;
            }
            set
            {
                // Passes the field by reference with its Names key; the Group setter's callback
                // also ends up here.
                SetProperty(ref _group_Id, Group_User.Names.Group_Id, value);
            }
        }
        
        public virtual System.Guid User_Id
        {
            get
            {
                return _user_Id;
            }
            set
            {
                SetProperty(ref _user_Id, Group_User.Names.User_Id, value);
            }
        }
        
        [Obdalin.CYTELIO.OM.ObdaLinSerializeIgnore()]
        public override System.Collections.Generic.List<Obdalin.CYTELIO.OM.MandatoryField> MandatoryField
        {
            get
            {
                // Builds a new list on each read with both keys as Guids, each tagged with the
                // name of its navigation property.
                return new System.Collections.Generic.List<Obdalin.CYTELIO.OM.MandatoryField>(new Obdalin.CYTELIO.OM.MandatoryField[] {
                            new Obdalin.CYTELIO.OM.MandatoryField("Group_Id", typeof(System.Guid), "Group"),
                            new Obdalin.CYTELIO.OM.MandatoryField("User_Id", typeof(System.Guid), "User")});
            }
        }
        
        [Obdalin.CYTELIO.OM.DbIgnore()]
        [MetaInfo(PropertyName="Group", ColumnId="Group_Id", PropertyType="Group")]
        public Obdalin.CYTELIO.OM.Global.Group Group
        {
            get
            {
                // Hands the cached field, the current Group_Id and the property name to the base
                // Bind, and returns its result.
                return this.Bind(ref this._group, this.Group_Id, false, Group_User.Names.Group);
            }
            set
            {
                // The callback assigns its Guid argument to Group_Id, so a key change from Set
                // runs through that setter and SetProperty.
                this.Set(ref this._group, value, ((p) => this.Group_Id = p), false, Group_User.Names.Group);
            }
        }
        
        /// <summary>
        /// Like Group, it has DbIgnore and MetaInfo pointing at its key column User_Id, and no
        /// ObdaLinSerializeIgnore.
        /// </summary>
        [Obdalin.CYTELIO.OM.DbIgnore()]
        [MetaInfo(PropertyName="User", ColumnId="User_Id", PropertyType="User")]
        public Obdalin.CYTELIO.OM.Global.User User
        {
            get
            {
                return this.Bind(ref this._user, this.User_Id, false, Group_User.Names.User);
            }
            set
            {
                // Mirrors the Group setter, with the callback writing User_Id.
                this.Set(ref this._user, value, ((p) => this.User_Id = p), false, Group_User.Names.User);
            }
        }
        
        /// <summary>
        /// to allow for access of a copy of this object as an interface (for instance a has_id)
        ///  If a class implements an interface (has_id for instance), then the (object)this doesn't
        /// give access to the right object!!!
        /// </summary>
        public Obdalin.CYTELIO.OM.Global.Group_User CloneObject()
        {
            // Copies Id, the four audit values and both keys into a fresh instance through the
            // setters.
            Obdalin.CYTELIO.OM.Global.Group_User _result = new Obdalin.CYTELIO.OM.Global.Group_User();
            _result.Id = this.Id;
            _result.Modified = this.Modified;
            _result.ModifiedBy = this.ModifiedBy;
            _result.Created = this.Created;
            _result.CreatedBy = this.CreatedBy;
            _result.Group_Id = this.Group_Id;
            _result.User_Id = this.User_Id;
            return _result;
        }
        
        public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            // Returns null rather than an empty dictionary; no sub code lookup is built for either
            // link.
            return null;
        }
        
        /// <summary>
        /// Name strings used as SetProperty, Bind and Set keys; each getter returns a literal equal
        /// to its own name.
        /// </summary>
        public class Names
        {
            
            public static string Id
            {
                get
                {
                    return "Id";
                }
            }
            
            public static string Modified
            {
                get
                {
                    return "Modified";
                }
            }
            
            public static string ModifiedBy
            {
                get
                {
                    return "ModifiedBy";
                }
            }
            
            public static string Created
            {
                get
                {
                    return "Created";
                }
            }
            
            public static string CreatedBy
            {
                get
                {
                    return "CreatedBy";
                }
            }
            
            public static string Group_Id
            {
                get
                {
                    return "Group_Id";
                }
            }
            
            public static string User_Id
            {
                get
                {
                    return "User_Id";
                }
            }
            
            public static string Group
            {
                get
                {
                    return "Group";
                }
            }
            
            public static string User
            {
                get
                {
                    return "User";
                }
            }
        }
    }
}
#pragma warning restore 1591
