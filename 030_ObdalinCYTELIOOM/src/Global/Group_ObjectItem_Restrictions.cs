/*
 * A stored record ties a group to an object item, given by a guid and an entity-type string, with
 * three access flags, an optional folder reference and audit fields. Every scalar setter goes
 * through the base SetProperty with a string key from the nested Names class. Group and Folder are
 * resolved lazily by Bind from Group_Id and Folder_Id, and their setters write the related
 * object's id back through a lambda. Folder_Id and the cached Folder object are kept in step.
 * CloneObject copies scalars only, and GetSubCodes has the base class resolve the folder's Code.
 */
#pragma warning disable 1591

namespace Obdalin.CYTELIO.OM.Global
{
    
    
    /// <summary>
    /// The class declares no Id of its own, yet CloneObject and GetSubCodes use this.Id, so Id
    /// comes from the base or interface side.
    /// </summary>
    public  class Group_ObjectItem_Restrictions : Obdalin.CYTELIO.OM.BaseOM, Obdalin.CYTELIO.OM.IHasId, Obdalin.CYTELIO.OM.IAuditLog, Obdalin.CYTELIO.OM.IObdalinGlobal
    {
        private System.Nullable<System.DateTime> _modified;
        
        private System.Guid _modifiedBy;
        
        private System.Nullable<System.DateTime> _created;
        
        private System.Guid _createdBy;
        
        /// <summary>
        /// This is the only field listed by MandatoryField, typed Guid and labelled "Group".
        /// </summary>
        private System.Guid _group_Id;
        
        /// <summary>
        /// ObjectItem_Guid and EntityType are stored as given, and no code here checks that they
        /// agree with each other.
        /// </summary>
        private System.Guid _objectItem_Guid;
        
        private string _entityType;
        
        /// <summary>
        /// The three level flags are independent, so a combination such as DeleteLevel true with
        /// ReadLevel false is accepted as is.
        /// </summary>
        private bool _readLevel;
        
        private bool _writeLevel;
        
        private bool _deleteLevel;
        
        /// <summary>
        /// This can be stale while _folder is bound, so read it through Folder_Id, whose getter
        /// prefers the bound folder's Id.
        /// </summary>
        private System.Guid _folder_Id;
        
        private Obdalin.CYTELIO.OM.Global.Group _group;
        
        /// <summary>
        /// This is the cache filled by Bind in the Folder getter, and the Folder_Id setter clears
        /// it on an id mismatch.
        /// </summary>
        private Obdalin.CYTELIO.OM.Global.Folder _folder;
        
        public virtual System.Nullable<System.DateTime> Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Each scalar setter follows this pattern and passes its key from Names, so the
                // base class sees the change under that exact string.
                SetProperty(ref _modified, Group_ObjectItem_Restrictions.Names.Modified, value);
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
                SetProperty(ref _modifiedBy, Group_ObjectItem_Restrictions.Names.ModifiedBy, value);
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
                SetProperty(ref _created, Group_ObjectItem_Restrictions.Names.Created, value);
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
                SetProperty(ref _createdBy, Group_ObjectItem_Restrictions.Names.CreatedBy, value);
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
                SetProperty(ref _group_Id, Group_ObjectItem_Restrictions.Names.Group_Id, value);
            }
        }
        
        public virtual System.Guid ObjectItem_Guid
        {
            get
            {
                return _objectItem_Guid;
            }
            set
            {
                SetProperty(ref _objectItem_Guid, Group_ObjectItem_Restrictions.Names.ObjectItem_Guid, value);
            }
        }
        
        public virtual string EntityType
        {
            get
            {
                return _entityType;
            }
            set
            {
                SetProperty(ref _entityType, Group_ObjectItem_Restrictions.Names.EntityType, value);
            }
        }
        
        public virtual bool ReadLevel
        {
            get
            {
                return _readLevel;
            }
            set
            {
                SetProperty(ref _readLevel, Group_ObjectItem_Restrictions.Names.ReadLevel, value);
            }
        }
        
        public virtual bool WriteLevel
        {
            get
            {
                return _writeLevel;
            }
            set
            {
                SetProperty(ref _writeLevel, Group_ObjectItem_Restrictions.Names.WriteLevel, value);
            }
        }
        
        public virtual bool DeleteLevel
        {
            get
            {
                return _deleteLevel;
            }
            set
            {
                SetProperty(ref _deleteLevel, Group_ObjectItem_Restrictions.Names.DeleteLevel, value);
            }
        }
        
        /// <summary>
        /// Once the Folder object is bound, its Id wins over the stored _folder_Id. Setting
        /// Folder_Id to a different id clears the bound folder, so the getter then returns the
        /// new value.
        /// </summary>
        public virtual System.Guid Folder_Id
        {
            get
            {
                if ((_folder == null))
                {
                    return _folder_Id;
                }
                else
                {
                    return _folder.Id;
                }
            }
            // Writes the raw id and drops a bound folder whose Id differs, so it no longer masks
            // this value.
            set
            {
                if (((_folder != null) && (_folder.Id != value)))
                {
                    _folder = null;
                }
                // SetProperty runs whether or not the folder was dropped. For example, with a
                // folder of Id A bound, setting B clears _folder and stores B, the getter returns
                // B, and the next Folder read calls Bind with B.
                SetProperty(ref _folder_Id, Group_ObjectItem_Restrictions.Names.Folder_Id, value);
            }
        }
        
        /// <summary>
        /// The list is rebuilt on every read and names only Group_Id, so Folder_Id may stay empty
        /// without being reported. The attribute keeps it out of serialization.
        /// </summary>
        [Obdalin.CYTELIO.OM.ObdaLinSerializeIgnore()]
        public override System.Collections.Generic.List<Obdalin.CYTELIO.OM.MandatoryField> MandatoryField
        {
            get
            {
                return new System.Collections.Generic.List<Obdalin.CYTELIO.OM.MandatoryField>(new Obdalin.CYTELIO.OM.MandatoryField[] {
                            new Obdalin.CYTELIO.OM.MandatoryField("Group_Id", typeof(System.Guid), "Group")});
            }
        }
        
        /// <summary>
        /// DbIgnore keeps this out of the columns, and the MetaInfo attribute maps it to Group_Id.
        /// Unlike Folder, it carries no ObdaLinSerializeIgnore.
        /// </summary>
        [Obdalin.CYTELIO.OM.DbIgnore()]
        [MetaInfo(PropertyName="Group", ColumnId="Group_Id", PropertyType="Group")]
        public Obdalin.CYTELIO.OM.Global.Group Group
        {
            get
            {
                // The getter passes the cached _group and the current Group_Id to Bind, so the
                // foreign key drives what gets resolved.
                return this.Bind(ref this._group, this.Group_Id, false, Group_ObjectItem_Restrictions.Names.Group);
            }
            set
            {
                // The lambda writes the given id into Group_Id, so assigning an object also
                // updates the key that SetProperty tracks.
                this.Set(ref this._group, value, ((p) => this.Group_Id = p), false, Group_ObjectItem_Restrictions.Names.Group);
            }
        }
        
        [Obdalin.CYTELIO.OM.ObdaLinSerializeIgnore()]
        [Obdalin.CYTELIO.OM.DbIgnore()]
        [MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
        public Obdalin.CYTELIO.OM.Global.Folder Folder
        {
            get
            {
                // The id handed to Bind comes from the Folder_Id getter, which returns _folder.Id
                // whenever a folder is already bound.
                return this.Bind(ref this._folder, this.Folder_Id, false, Group_ObjectItem_Restrictions.Names.Folder);
            }
            set
            {
                // The write-back lambda goes through the Folder_Id setter, so its mismatch check
                // and SetProperty both run for the id it writes.
                this.Set(ref this._folder, value, ((p) => this.Folder_Id = p), false, Group_ObjectItem_Restrictions.Names.Folder);
            }
        }
        
        /// <summary>
        /// to allow for access of a copy of this object as an interface (for instance a has_id)
        ///  If a class implements an interface (has_id for instance), then the (object)this doesn't
        /// give access to the right object!!!
        /// </summary>
        public Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions CloneObject()
        {
            // Only scalar properties are copied, including Id. The clone's _group and _folder
            // start empty and are bound again on first access.
            Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions _result = new Obdalin.CYTELIO.OM.Global.Group_ObjectItem_Restrictions();
            _result.Id = this.Id;
            _result.Modified = this.Modified;
            _result.ModifiedBy = this.ModifiedBy;
            _result.Created = this.Created;
            _result.CreatedBy = this.CreatedBy;
            _result.Group_Id = this.Group_Id;
            _result.ObjectItem_Guid = this.ObjectItem_Guid;
            _result.EntityType = this.EntityType;
            _result.ReadLevel = this.ReadLevel;
            _result.WriteLevel = this.WriteLevel;
            _result.DeleteLevel = this.DeleteLevel;
            // Copying through the getter gives the clone the bound folder's Id when one is bound,
            // not the raw _folder_Id.
            _result.Folder_Id = this.Folder_Id;
            return _result;
        }
        
        public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            // One SubPropertyInfo is built, covering Folder only. Group is not included in the
            // sub-codes.
            System.Collections.Generic.List<SubPropertyInfo> subPropertyInfos = new System.Collections.Generic.List<SubPropertyInfo>();
            SubPropertyInfo subPropertyInfoTmp = new SubPropertyInfo();
            // The value to return is the related Folder's Code, found by matching this record's
            // Folder_Id against Folder's "Id".
            subPropertyInfoTmp.FieldReturn = Obdalin.CYTELIO.OM.Global.Folder.Names.Code;
            subPropertyInfoTmp.ObjectPropertyType = typeof(Folder);
            subPropertyInfoTmp.PropertyReferenceFrom = Group_ObjectItem_Restrictions.Names.Folder_Id;
            subPropertyInfoTmp.PropertyReferenceTo = "Id";
            subPropertyInfoTmp.PropertyName = Group_ObjectItem_Restrictions.Names.Folder;
            subPropertyInfos.Add(subPropertyInfoTmp);
            // The base GetSubCode receives this record's Id and the descriptor list, and it builds
            // the returned dictionary.
            return base.GetSubCode<Group_ObjectItem_Restrictions>(this.Id, subPropertyInfos);
        }
        
        /// <summary>
        /// These keys are used by SetProperty, Bind, Set and GetSubCodes, and each one matches its
        /// property name. Renaming a property without renaming its key here splits the two.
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
            
            public static string ObjectItem_Guid
            {
                get
                {
                    return "ObjectItem_Guid";
                }
            }
            
            public static string EntityType
            {
                get
                {
                    return "EntityType";
                }
            }
            
            public static string ReadLevel
            {
                get
                {
                    return "ReadLevel";
                }
            }
            
            public static string WriteLevel
            {
                get
                {
                    return "WriteLevel";
                }
            }
            
            public static string DeleteLevel
            {
                get
                {
                    return "DeleteLevel";
                }
            }
            
            public static string Folder_Id
            {
                get
                {
                    return "Folder_Id";
                }
            }
            
            /// <summary>
            /// Group and Folder are keys for the navigation properties, used by Bind and Set, and
            /// are not columns.
            /// </summary>
            public static string Group
            {
                get
                {
                    return "Group";
                }
            }
            
            public static string Folder
            {
                get
                {
                    return "Folder";
                }
            }
        }
    }
}
#pragma warning restore 1591
