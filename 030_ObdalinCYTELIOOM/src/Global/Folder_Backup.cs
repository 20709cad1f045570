/*
 * Represents a serializable link between a Folder and a Backup, stored as a pair of Guid ids. Each
 * side keeps its id beside a cached object that is not serialized; the object properties pass the
 * cache field and current id to Bind to read, and hand Set a callback that writes the id back when
 * assigned. Folder_Id prefers the cached folder's Id over its own field. CloneObject copies ids
 * only, and GetSubCodes describes how to look up the linked folder's Code.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    [Serializable]
    public class Folder_Backup : BaseOM, IHasId, IObdalinGlobal
    {
        #region Fields

        private Guid _folder_Id;
        private Guid _backup_Id;
        /// <summary>
        /// Cached objects are excluded from serialization, so only the ids are carried across.
        /// </summary>
        [NonSerialized]
        private Folder _folder;
        [NonSerialized]
        private Backup _backup;

        #endregion //Fields

        #region Public Properties

        /// <summary>
        /// Gets or sets folder_Id
        /// </summary>
        public virtual Guid Folder_Id
        {
            // A cached folder wins over the stored field: with _folder.Id = X and _folder_Id = Y,
            // the getter returns X.
            get { return this._folder == null ? this._folder_Id : this._folder.Id; }

            set
            {
                // Dropping a cached folder whose Id differs stops the getter from returning the
                // old folder's Id instead of the value just set.
                if (this._folder != null && this._folder.Id != value) this._folder = null;
                SetProperty(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        /// <summary>
        /// Gets or sets backup_Id
        /// </summary>
        public virtual Guid Backup_Id
        {
            // Unlike Folder_Id, this reads the field directly even when a Backup object is cached.
            get { return _backup_Id; }

            set { SetProperty(ref _backup_Id, Names.Backup_Id, value); }
        }

        /// <summary>
        /// Mandatory fields (use for EntLib validation)
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {

            get
            {
                // A fresh list is built on each read, and only Backup_Id is mandatory, so a link
                // may exist without a folder.
                return new List<MandatoryField>()
                    {

                        new MandatoryField(Names.Backup_Id,typeof(Guid),Names.Backup)        //: Backup

                };
            }
        }

        /// <summary>
        /// Folder
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            get { return Bind(ref _folder, this.Folder_Id, false, OM.Global.Folder_Backup.Names.Folder); }

            // The callback assigns Folder_Id, which also runs the stale-cache check in its setter.
            set { Set(ref _folder, value, p => this.Folder_Id = p, false, OM.Global.Folder_Backup.Names.Folder); }
        }

        /// <summary>
        /// Backup
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Backup", ColumnId = "Backup_Id", PropertyType = "Backup")]
        public Backup Backup
        {
            get { return Bind(ref _backup, this.Backup_Id, false, OM.Global.Folder_Backup.Names.Backup); }

            set { Set(ref _backup, value, p => this.Backup_Id = p, false, OM.Global.Folder_Backup.Names.Backup); }
        }

        #endregion //Public Properties

        #region Public Methods

        /// <summary>
        /// Create object clone
        /// </summary>
        public Folder_Backup CloneObject()
        {
            // The folder id is read through the Folder_Id getter, so a cached folder's Id is
            // copied; the cached objects themselves are not.
            return new Folder_Backup()
            {
                  Id = this.Id
                , Folder_Id = this.Folder_Id
                 , Backup_Id = this.Backup_Id
            };
        }

        /// <summary>
        /// Get Sub-Entity code list
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            // Only the folder is described here; the backup contributes no sub-code.
            List<SubPropertyInfo> subProperties = new List<SubPropertyInfo>();

            SubPropertyInfo folder = new SubPropertyInfo();
            folder.FieldReturn = OM.Global.Folder.Names.Code;
            folder.ObjectPropertyType = typeof(Folder);
            // The lookup matches this entity's Folder_Id against the folder's Id and returns its
            // Code.
            folder.PropertyReferenceFrom = OM.Global.Folder_Backup.Names.Folder_Id;
            folder.PropertyReferenceTo = "Id";
            folder.PropertyName = OM.Global.Folder_Backup.Names.Folder;
            subProperties.Add(folder);

            return GetSubCode<Folder_Backup>(Id, subProperties);
        }

        #endregion //Public Methods

        #region Names

        /// <summary>
        /// Defines property names for Folder_Backup
        /// </summary>
        public class Names
        {

            /// <summary>
            /// Id
            /// </summary>
            public static string Id { get { return "Id"; } } 

            /// <summary>
            /// Folder_Id
            /// </summary>
            public static string Folder_Id { get { return "Folder_Id"; } } 

            /// <summary>
            /// Backup_Id
            /// </summary>
            public static string Backup_Id { get { return "Backup_Id"; } } 

            /// <summary>
            /// Folder
            /// </summary>
            public static string Folder { get { return "Folder"; } } 

            /// <summary>
            /// Backup
            /// </summary>
            public static string Backup { get { return "Backup"; } } 

        }

        #endregion //Names
    }
}
