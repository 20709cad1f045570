/*
 * Holds a stored transaction detail record tied by GLTrans_Id to one general-ledger transaction in
 * a folder. It carries Detail and LongDetail text, a SeekType number and a Filename, plus version
 * and audit stamps. Stored properties write through SetProperty with the constants in Names. The
 * GLTrans property resolves or sets the link through Bind and Set, and the mandatory list requires
 * both the link and SeekType. Unlike its sibling records, it describes no sub codes.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class CodaTransaction : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        public class Names
        {
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Folder_Id { get { return "Folder_Id"; } }
            public static string GLTrans_Id { get { return "GLTrans_Id"; } }
            public static string Detail { get { return "Detail"; } }
            public static string LongDetail { get { return "LongDetail"; } }
            public static string SeekType { get { return "SeekType"; } }
            public static string Filename { get { return "Filename"; } }

            /// <summary>
            /// Names the link property rather than a column. MandatoryField also passes it as the
            /// third argument for GLTrans_Id.
            /// </summary>
            public static string GLTrans { get { return "GLTrans"; } }
        }

        #region Members
        private Int32 _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private Guid _folder_Id;
        private Guid _gLTrans_Id;
        private String _detail;
        private String _longDetail;
        /// <summary>
        /// SeekType is a 16-bit integer, so its values are limited to -32768 through 32767.
        /// MandatoryField declares it with typeof(Int16) to match.
        /// </summary>
        private Int16 _seekType;
        private String _filename;
        #endregion

        #region Properties
        public virtual Int32 Version { get { return _version; } set { SetProperty(ref _version, Names.Version, value); } }
        public virtual DateTime? Modified { get { return _modified; } set { SetProperty(ref _modified, Names.Modified, value); } }
        public virtual Guid ModifiedBy { get { return _modifiedBy; } set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); } }
        public virtual DateTime? Created { get { return _created; } set { SetProperty(ref _created, Names.Created, value); } }
        public virtual Guid CreatedBy { get { return _createdBy; } set { SetProperty(ref _createdBy, Names.CreatedBy, value); } }
        public virtual Guid Folder_Id { get { return _folder_Id; } internal set { SetProperty(ref _folder_Id, Names.Folder_Id, value); } }
        public virtual Guid GLTrans_Id { get { return _gLTrans_Id; } set { SetProperty(ref _gLTrans_Id, Names.GLTrans_Id, value); } }
        public virtual String Detail { get { return _detail; } set { SetProperty(ref _detail, Names.Detail, value); } }
        public virtual String LongDetail { get { return _longDetail; } set { SetProperty(ref _longDetail, Names.LongDetail, value); } }
        public virtual Int16 SeekType { get { return _seekType; } set { SetProperty(ref _seekType, Names.SeekType, value); } }
        public virtual String Filename { get { return _filename; } set { SetProperty(ref _filename, Names.Filename, value); } }

        #region Functional programming helpers

        #region MandatoryFields
        /// <summary>
        /// GLTrans_Id is declared as a required Guid with Names.GLTrans as its third argument,
        /// while SeekType gets an empty one. The list is rebuilt on every read.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField(Names.GLTrans_Id, typeof(Guid), Names.GLTrans), new MandatoryField(Names.SeekType, typeof(Int16), "") }; } }
        #endregion

        #region Properties
        /// <summary>
        /// Reading hands _gLTrans and GLTrans_Id to Bind. Setting passes a callback so Set can
        /// store the new transaction's id in GLTrans_Id.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "GLTrans", ColumnId = "GLTrans_Id", PropertyType = "GLTrans")]
        public GLTrans GLTrans
        {
            get { return Bind<GLTrans>(ref _gLTrans, GLTrans_Id); }
            set { Set<GLTrans>(ref _gLTrans, value, p => GLTrans_Id = p); }
        }
        #region Private property backings for functional code
        GLTrans _gLTrans;
        #endregion
        #endregion
        #endregion
        #endregion
        #region Methods

        #region CloneObject
        /// <summary>
        /// Declared with new, so it runs only when called on a CodaTransaction-typed reference. The
        /// cached _gLTrans is left empty in the copy.
        /// </summary>
        public new CodaTransaction CloneObject()
        {
            return new CodaTransaction()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                GLTrans_Id = GLTrans_Id,
                Detail = Detail,
                LongDetail = LongDetail,
                SeekType = SeekType,
                Filename = Filename
            };

        }
        #endregion

        /// <summary>
        /// Returns null rather than a dictionary, so any caller of GetSubCodes must handle null for
        /// this type.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
        #endregion
    }
}
