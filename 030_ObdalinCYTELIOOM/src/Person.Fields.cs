/*
 * Holds the storage for the persisted Person record: a nested table of string keys and one private
 * backing field for each stored value or related object. The public properties in the other Person
 * parts read these fields directly. They write them only through SetProperty, passing the matching
 * Names key, and GetSubCodes passes the same keys as its reference columns. Each link to another
 * record is kept as a Guid, while the Third, Gender, Country and similar fields cache the related
 * object that the navigation properties bind from those Guids. No logic runs here, and every field
 * starts at its type default.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;

namespace Obdalin.CYTELIO.OM
{
    public partial class Person
    {
        /// <summary>
        /// Each static property returns a literal equal to its own name, which is also the name of
        /// the Person property it keys. The setters and GetSubCodes pass these values, so editing a
        /// literal here changes the key they send. The list covers Id, every scalar field below and
        /// the ten navigation names from Third to GLAccount.
        /// </summary>
        public class Names
        {
            /// <summary>
            /// Id has a key but no backing field in this part; its value comes from the Id member
            /// that CloneObject and GetSubCodes read.
            /// </summary>
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Code { get { return "Code"; } }
            public static string Third_Id { get { return "Third_Id"; } }
            public static string Nickname { get { return "Nickname"; } }
            public static string Gender_Id { get { return "Gender_Id"; } }
            public static string DOB { get { return "DOB"; } }
            public static string POBCountry_Id { get { return "POBCountry_Id"; } }
            public static string Nationality_Id { get { return "Nationality_Id"; } }
            public static string Ethenicity_Id { get { return "Ethenicity_Id"; } }
            public static string Religion_Id { get { return "Religion_Id"; } }
            public static string IdentificationNumber { get { return "IdentificationNumber"; } }
            public static string IdIssuedDate { get { return "IdIssuedDate"; } }
            public static string IdentificationExpiredDate { get { return "IdentificationExpiredDate"; } }
            public static string PassportNumber { get { return "PassportNumber"; } }
            public static string PassportIssuedDate { get { return "PassportIssuedDate"; } }
            public static string PassportExpiredDate { get { return "PassportExpiredDate"; } }
            public static string Memo { get { return "Memo"; } }
            public static string MemoType { get { return "MemoType"; } }
            public static string IdentificationPlaceCountry_Id { get { return "IdentificationPlaceCountry_Id"; } }
            public static string IdentificationPlaceZip { get { return "IdentificationPlaceZip"; } }
            public static string IdentificationPlaceTown { get { return "IdentificationPlaceTown"; } }
            public static string PassportIssuedPlaceCountry_Id { get { return "PassportIssuedPlaceCountry_Id"; } }
            public static string PassportIssuedPlaceZip { get { return "PassportIssuedPlaceZip"; } }
            public static string PassportIssuedPlaceTown { get { return "PassportIssuedPlaceTown"; } }
            public static string POBZip { get { return "POBZip"; } }
            public static string POBTown { get { return "POBTown"; } }
            public static string IsHidden { get { return "IsHidden"; } }
            public static string IsLock { get { return "IsLock"; } }
            public static string Category_Id { get { return "Category_Id"; } }
            public static string TaxCode { get { return "TaxCode"; } }
            public static string GLAccount_Id { get { return "GLAccount_Id"; } }
            /// <summary>
            /// From here on the keys name navigation properties rather than stored columns;
            /// PersonUDF uses the same names in its MetaInfo attributes, written as literals rather
            /// than read from these properties.
            /// </summary>
            public static string Third { get { return "Third"; } }
            public static string Gender { get { return "Gender"; } }
            public static string POBCountry { get { return "POBCountry"; } }
            public static string Nationality { get { return "Nationality"; } }
            public static string Ethenicity { get { return "Ethenicity"; } }
            public static string Religion { get { return "Religion"; } }
            public static string IdentificationPlaceCountry { get { return "IdentificationPlaceCountry"; } }
            public static string PassportIssuedPlaceCountry { get { return "PassportIssuedPlaceCountry"; } }
            public static string Category { get { return "Category"; } }
            public static string GLAccount { get { return "GLAccount"; } }
        }
        /// <summary>
        /// Starts at 0 on a new instance; the Version property exposes it unchanged.
        /// </summary>
        private System.Int32 _version;
        /// <summary>
        /// The audit timestamps and the other date fields are nullable, so an unset date stays null
        /// rather than DateTime.MinValue.
        /// </summary>
        private System.Nullable<System.DateTime> _modified;
        /// <summary>
        /// User references are plain Guid values, so an unset one reads as Guid.Empty rather than
        /// null.
        /// </summary>
        private System.Guid _modifiedBy;
        private System.Nullable<System.DateTime> _created;
        private System.Guid _createdBy;
        private System.String _code;
        /// <summary>
        /// Each field ending in _Id holds the key of a related record; the matching navigation
        /// field further down caches the object that PersonUDF binds from it.
        /// </summary>
        private System.Guid _third_Id;
        private System.String _nickname;
        private System.Guid _gender_Id;
        private System.Nullable<System.DateTime> _dOB;
        private System.Guid _pOBCountry_Id;
        private System.Guid _nationality_Id;
        private System.Guid _ethenicity_Id;
        private System.Guid _religion_Id;
        private System.String _identificationNumber;
        private System.Nullable<System.DateTime> _idIssuedDate;
        private System.Nullable<System.DateTime> _identificationExpiredDate;
        private System.String _passportNumber;
        private System.Nullable<System.DateTime> _passportIssuedDate;
        private System.Nullable<System.DateTime> _passportExpiredDate;
        private System.String _memo;
        /// <summary>
        /// The memo kind is stored as a 16-bit integer; no enum or range check applies to it in
        /// this class.
        /// </summary>
        private System.Int16 _memoType;
        private System.Guid _identificationPlaceCountry_Id;
        private System.String _identificationPlaceZip;
        private System.String _identificationPlaceTown;
        private System.Guid _passportIssuedPlaceCountry_Id;
        private System.String _passportIssuedPlaceZip;
        private System.String _passportIssuedPlaceTown;
        private System.String _pOBZip;
        private System.String _pOBTown;
        private System.Boolean _isHidden;
        private System.Boolean _isLock;
        private System.Guid _category_Id;
        private System.String _taxCode;
        private System.Guid _gLAccount_Id;
        /// <summary>
        /// Navigation caches: neither the scalar setters nor CloneObject assign these, so a clone
        /// starts with them null and only its copied identifier values carry the links.
        /// </summary>
        private Third _third;
        private Gender _gender;
        private Country _pOBCountry;
        /// <summary>
        /// Nationality is cached as a FolderCategory, the same type its MetaInfo declares, while
        /// Ethenicity and Religion have their own types.
        /// </summary>
        private FolderCategory _nationality;
        private Ethenicity _ethenicity;
        private Religion _religion;
        private Country _identificationPlaceCountry;
        private Country _passportIssuedPlaceCountry;
        private PersonCategory _category;
        private Accounting.GLAccount _gLAccount;
    }
}
