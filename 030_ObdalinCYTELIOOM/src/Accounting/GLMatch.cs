/*
 * Holds one general-ledger match record: a code, a matched flag and the oldest matched date, plus
 * a link to a folder and to the GLTrans rows that point back at it. Each scalar setter hands its
 * backing field and the matching Names string to the base SetProperty. Folder and GLTransactions
 * are marked DbIgnore and filled on first read through the base Bind and BindList helpers, keyed
 * by _folder_Id and Id. CloneObject copies the scalars only, and GetSubCodes asks the base class
 * for the folder's code through Folder_Id.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class GLMatch : BaseOM, IHasEvent, IHasCode, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {

        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private string _code;
        private bool _isMatched;
        private DateTime? _oldestMatchedDate;
        private Folder _folder;
        /// <summary>
        /// Cache for GLTransactions; only BindList and SetList write it, always by ref.
        /// </summary>
        private IList<GLTrans> _gLTransactions;


        public virtual int Version
        {
            get
            {
                return _version;
              
            }
            set
            {
                
               
                // The Names string passed with the field must equal the property's name, as every
                // setter here follows that pattern.
                SetProperty(ref _version ,Names.Version,value);
            }
        }

        public virtual DateTime? Modified
        {
            get
            {
                return _modified;
              
            }
            set
            {
                
               
                SetProperty(ref _modified ,Names.Modified,value);
            }
        }

        public virtual Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;
              
            }
            set
            {
                
               
                SetProperty(ref _modifiedBy ,Names.ModifiedBy,value);
            }
        }

        public virtual DateTime? Created
        {
            get
            {
                return _created;
              
            }
            set
            {
                
               
                SetProperty(ref _created ,Names.Created,value);
            }
        }

        public virtual Guid CreatedBy
        {
            get
            {
                return _createdBy;
              
            }
            set
            {
                
               
                SetProperty(ref _createdBy ,Names.CreatedBy,value);
            }
        }

        public virtual Guid Folder_Id
        {
            get
            {
                // Once a Folder object is present, its Id takes precedence over the stored
                // _folder_Id.
                if (_folder ==null)
                {
                    return _folder_Id;
                }
                return _folder.Id;
              
            }
            // Internal, so only this assembly can write it; while a Folder is cached the getter
            // keeps reporting that folder's Id. For example, after Folder is set to a folder with
            // Id X, writing Y here still reads back as X.
            internal set
            {
                
               
                SetProperty(ref _folder_Id ,Names.Folder_Id,value);
            }
        }

        public virtual string Code
        {
            get
            {
                return _code;
              
            }
            set
            {
                
               
                SetProperty(ref _code ,Names.Code,value);
            }
        }

        public virtual bool IsMatched
        {
            get
            {
                return _isMatched;
              
            }
            set
            {
                
               
                SetProperty(ref _isMatched ,Names.IsMatched,value);
            }
        }

        public virtual DateTime? OldestMatchedDate
        {
            get
            {
                return _oldestMatchedDate;
              
            }
            set
            {
                
               
                SetProperty(ref _oldestMatchedDate ,Names.OldestMatchedDate,value);
            }
        }




        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Each read builds a fresh list, so editing the returned list changes nothing;
                // Code is the only field listed.
                return new List<MandatoryField>{ new MandatoryField(Names.Code, typeof(string), "")
               };
            }
        }

        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo( PropertyName= "Folder", ColumnId="Folder_Id", PropertyType="Folder")]
        public Folder Folder
        {
            get
            {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                return _folder ?? Bind(ref _folder, _folder_Id);
            }
            internal set
            {
                // The lambda lets Set write Folder_Id through its internal setter, so the stored
                // id can be kept with the assigned folder; false and Names.Folder are passed on to
                // Set as given.
                Set(ref _folder, value, (p) => Folder_Id = p, false, Names.Folder);
            }
        }

        [DbIgnore]
        [MetaInfo(PropertyName= "GLTransactions", IsList=true ,PropertyType = "GLTrans", ReferenceColumn = "GLMatch_Id", ColumnId= "Id")]
        public virtual IList<GLTrans> GLTransactions
        {
            get
            {
                
                // Loads the GLTrans rows whose GLMatch_Id equals this match's Id, the same link
                // the MetaInfo attribute names as ReferenceColumn.
                return BindList(ref _gLTransactions, GLTrans.Names.GLMatch_Id, Id, false, null, Names.GLTransactions);
            }
            set
            {
                // Replaces the cached list through SetList; the later BindList reads go through
                // the same field.
                SetList(ref _gLTransactions, value, false, Names.GLTransactions);
            }
        }

        /// <summary>
        /// The transaction list and the folder are not copied, so the clone loads them again on
        /// demand. Folder_Id gives _folder.Id when a folder is cached, so that id is copied.
        /// </summary>
        public GLMatch CloneObject()
        {
            GLMatch cloneObject = new GLMatch();
            // The clone keeps the same Id and Version, so it stands for the same record rather
            // than a new one.
            cloneObject.Id = this.Id;
            cloneObject.Version = this.Version;
            cloneObject.Modified = this.Modified;
            cloneObject.ModifiedBy = this.ModifiedBy;
            cloneObject.Created = this.Created;
            cloneObject.CreatedBy = this.CreatedBy;
            // Copying through the getter means a cached folder's Id wins over the raw _folder_Id.
            cloneObject.Folder_Id = this.Folder_Id;
            cloneObject.Code = this.Code;
            cloneObject.IsMatched = this.IsMatched;
            cloneObject.OldestMatchedDate = this.OldestMatchedDate;
            return cloneObject;
        }



        /// <summary>
        /// Builds one lookup: follow Folder_Id to the Folder whose Id matches, and return that
        /// folder's Code under the key Folder, for the record with this match's Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> properties = new List<SubPropertyInfo>();
            SubPropertyInfo p = new SubPropertyInfo();
            // Here Folder resolves to the Folder type's nested Names class, not to this class's
            // Folder property, so no folder is loaded.
            p.FieldReturn = Folder.Names.Code;
            p.ObjectPropertyType = typeof(Folder);
            p.PropertyReferenceFrom = Names.Folder_Id;
            p.PropertyReferenceTo = "Id";
            p.PropertyName = Names.Folder;
            properties.Add(p);
            return GetSubCode<GLMatch>(this.Id, properties);
        }



        /// <summary>
        /// These strings are the keys passed to SetProperty, Set, SetList and BindList. Each one
        /// returns its property's own name, so it must be renamed together with that property.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string Code { get { return "Code"; } }
            public static string IsMatched { get { return "IsMatched"; } }
            public static string OldestMatchedDate { get { return "OldestMatchedDate"; } }
            public static string Folder { get { return "Folder"; } }
            public static string GLTransactions { get { return "GLTransactions"; } }
        }
    }
}
