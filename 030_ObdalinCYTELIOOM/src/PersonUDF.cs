/*
 * Adds the navigation properties that turn each stored identifier into a related object. Every
 * getter calls Bind with its cache field and its identifier. Every setter calls Set with the
 * cache, the new object and a lambda which, when invoked, writes a Guid into the matching
 * identifier property; that write therefore goes through SetProperty. All ten are marked DbIgnore,
 * and MetaInfo records the property name, key column and related type name for each.
 */
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Obdalin.CYTELIO.OM
{
    public partial class Person
    {
        /// <summary>
        /// Third has no custom-display attribute; only Gender, Ethenicity, Religion and Category
        /// carry one.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Third", ColumnId = "Third_Id", PropertyType = "Third")]
        public Third Third { get { return Bind(ref _third, Third_Id); } set { Set(ref _third, value, p => Third_Id = p); } }
        /// <summary>
        /// The custom-display attribute names Gender_Id as its reference field, the same column the
        /// MetaInfo ColumnId gives.
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Gender", ReferenceField = "Gender_Id")]
        [MetaInfo(PropertyName = "Gender", ColumnId = "Gender_Id", PropertyType = "Gender")]
        public Gender Gender { get { return Bind(ref _gender, Gender_Id); } set { Set(ref _gender, value, p => Gender_Id = p); } }
        [DbIgnore]
        [MetaInfo(PropertyName = "POBCountry", ColumnId = "POBCountry_Id", PropertyType = "Country")]
        public Country POBCountry { get { return Bind(ref _pOBCountry, POBCountry_Id); } set { Set(ref _pOBCountry, value, p => POBCountry_Id = p); } }
        /// <summary>
        /// Nationality binds to FolderCategory, and its MetaInfo PropertyType says FolderCategory
        /// to match.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Nationality", ColumnId = "Nationality_Id", PropertyType = "FolderCategory")]
        public FolderCategory Nationality { get { return Bind(ref _nationality, Nationality_Id); } set { Set(ref _nationality, value, p => Nationality_Id = p); } }
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Ethenicity", ReferenceField = "Ethenicity_Id")]
        [MetaInfo(PropertyName = "Ethenicity", ColumnId = "Ethenicity_Id", PropertyType = "Ethenicity")]
        public Ethenicity Ethenicity { get { return Bind(ref _ethenicity, Ethenicity_Id); } set { Set(ref _ethenicity, value, p => Ethenicity_Id = p); } }
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Religion", ReferenceField = "Religion_Id")]
        [MetaInfo(PropertyName = "Religion", ColumnId = "Religion_Id", PropertyType = "Religion")]
        public Religion Religion { get { return Bind(ref _religion, Religion_Id); } set { Set(ref _religion, value, p => Religion_Id = p); } }
        [DbIgnore]
        [MetaInfo(PropertyName = "IdentificationPlaceCountry", ColumnId = "IdentificationPlaceCountry_Id", PropertyType = "Country")]
        public Country IdentificationPlaceCountry { get { return Bind(ref _identificationPlaceCountry, IdentificationPlaceCountry_Id); } set { Set(ref _identificationPlaceCountry, value, p => IdentificationPlaceCountry_Id = p); } }
        /// <summary>
        /// The three Country properties share one type, but each has its own cache field and key
        /// column, so binding or setting one never touches the other two.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "PassportIssuedPlaceCountry", ColumnId = "PassportIssuedPlaceCountry_Id", PropertyType = "Country")]
        public Country PassportIssuedPlaceCountry { get { return Bind(ref _passportIssuedPlaceCountry, PassportIssuedPlaceCountry_Id); } set { Set(ref _passportIssuedPlaceCountry, value, p => PassportIssuedPlaceCountry_Id = p); } }
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Category", ReferenceField = "Category_Id")]
        [MetaInfo(PropertyName = "Category", ColumnId = "Category_Id", PropertyType = "PersonCategory")]
        public PersonCategory Category { get { return Bind(ref _category, Category_Id); } set { Set(ref _category, value, p => Category_Id = p); } }
        /// <summary>
        /// PropertyType is given as the bare name GLAccount, while the property's declared type is
        /// Accounting.GLAccount.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "GLAccount", ColumnId = "GLAccount_Id", PropertyType = "GLAccount")]
        public Accounting.GLAccount GLAccount { get { return Bind(ref _gLAccount, GLAccount_Id); } set { Set(ref _gLAccount, value, p => GLAccount_Id = p); } }
    }
}
