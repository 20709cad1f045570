/*
 * Exposes the persisted Person values as virtual properties over the backing fields. Each setter
 * hands its field, its Names key and the new value to SetProperty instead of assigning directly.
 * On top of that the class declares Code as its single mandatory field and copies a record's
 * scalar state with CloneObject. It also describes ten foreign-key links, each asking for the
 * related type's Code, and hands them to the GetSubCode helper. Related objects themselves are not
 * touched here; they are bound from the identifier properties in the navigation part of the class.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace Obdalin.CYTELIO.OM
{
    public partial class Person : BaseOM, IHasCode, IHasId, IVersionOM, IHidden, IAuditLog
    {
        /// <summary>
        /// Version, Modified, ModifiedBy, Created and CreatedBy are ordinary read/write properties;
        /// nothing in this class increments the version or stamps the audit values.
        /// </summary>
        public virtual System.Int32 Version { get { return _version; } set { SetProperty(ref _version, Names.Version, value); } }
        public virtual System.Nullable<System.DateTime> Modified { get { return _modified; } set { SetProperty(ref _modified, Names.Modified, value); } }
        public virtual System.Guid ModifiedBy { get { return _modifiedBy; } set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); } }
        public virtual System.Nullable<System.DateTime> Created { get { return _created; } set { SetProperty(ref _created, Names.Created, value); } }
        public virtual System.Guid CreatedBy { get { return _createdBy; } set { SetProperty(ref _createdBy, Names.CreatedBy, value); } }
        /// <summary>
        /// Code is the only property listed in MandatoryField below.
        /// </summary>
        public virtual System.String Code { get { return _code; } set { SetProperty(ref _code, Names.Code, value); } }
        public virtual System.Guid Third_Id { get { return _third_Id; } set { SetProperty(ref _third_Id, Names.Third_Id, value); } }
        public virtual System.String Nickname { get { return _nickname; } set { SetProperty(ref _nickname, Names.Nickname, value); } }
        public virtual System.Guid Gender_Id { get { return _gender_Id; } set { SetProperty(ref _gender_Id, Names.Gender_Id, value); } }
        public virtual System.Nullable<System.DateTime> DOB { get { return _dOB; } set { SetProperty(ref _dOB, Names.DOB, value); } }
        public virtual System.Guid POBCountry_Id { get { return _pOBCountry_Id; } set { SetProperty(ref _pOBCountry_Id, Names.POBCountry_Id, value); } }
        public virtual System.Guid Nationality_Id { get { return _nationality_Id; } set { SetProperty(ref _nationality_Id, Names.Nationality_Id, value); } }
        public virtual System.Guid Ethenicity_Id { get { return _ethenicity_Id; } set { SetProperty(ref _ethenicity_Id, Names.Ethenicity_Id, value); } }
        public virtual System.Guid Religion_Id { get { return _religion_Id; } set { SetProperty(ref _religion_Id, Names.Religion_Id, value); } }
        public virtual System.String IdentificationNumber { get { return _identificationNumber; } set { SetProperty(ref _identificationNumber, Names.IdentificationNumber, value); } }
        public virtual System.Nullable<System.DateTime> IdIssuedDate { get { return _idIssuedDate; } set { SetProperty(ref _idIssuedDate, Names.IdIssuedDate, value); } }
        public virtual System.Nullable<System.DateTime> IdentificationExpiredDate { get { return _identificationExpiredDate; } set { SetProperty(ref _identificationExpiredDate, Names.IdentificationExpiredDate, value); } }
        public virtual System.String PassportNumber { get { return _passportNumber; } set { SetProperty(ref _passportNumber, Names.PassportNumber, value); } }
        public virtual System.Nullable<System.DateTime> PassportIssuedDate { get { return _passportIssuedDate; } set { SetProperty(ref _passportIssuedDate, Names.PassportIssuedDate, value); } }
        public virtual System.Nullable<System.DateTime> PassportExpiredDate { get { return _passportExpiredDate; } set { SetProperty(ref _passportExpiredDate, Names.PassportExpiredDate, value); } }
        public virtual System.String Memo { get { return _memo; } set { SetProperty(ref _memo, Names.Memo, value); } }
        public virtual System.Int16 MemoType { get { return _memoType; } set { SetProperty(ref _memoType, Names.MemoType, value); } }
        public virtual System.Guid IdentificationPlaceCountry_Id { get { return _identificationPlaceCountry_Id; } set { SetProperty(ref _identificationPlaceCountry_Id, Names.IdentificationPlaceCountry_Id, value); } }
        public virtual System.String IdentificationPlaceZip { get { return _identificationPlaceZip; } set { SetProperty(ref _identificationPlaceZip, Names.IdentificationPlaceZip, value); } }
        public virtual System.String IdentificationPlaceTown { get { return _identificationPlaceTown; } set { SetProperty(ref _identificationPlaceTown, Names.IdentificationPlaceTown, value); } }
        public virtual System.Guid PassportIssuedPlaceCountry_Id { get { return _passportIssuedPlaceCountry_Id; } set { SetProperty(ref _passportIssuedPlaceCountry_Id, Names.PassportIssuedPlaceCountry_Id, value); } }
        public virtual System.String PassportIssuedPlaceZip { get { return _passportIssuedPlaceZip; } set { SetProperty(ref _passportIssuedPlaceZip, Names.PassportIssuedPlaceZip, value); } }
        public virtual System.String PassportIssuedPlaceTown { get { return _passportIssuedPlaceTown; } set { SetProperty(ref _passportIssuedPlaceTown, Names.PassportIssuedPlaceTown, value); } }
        public virtual System.String POBZip { get { return _pOBZip; } set { SetProperty(ref _pOBZip, Names.POBZip, value); } }
        public virtual System.String POBTown { get { return _pOBTown; } set { SetProperty(ref _pOBTown, Names.POBTown, value); } }
        /// <summary>
        /// IsHidden and IsLock are plain flags here; nothing in Person reads them.
        /// </summary>
        public virtual System.Boolean IsHidden { get { return _isHidden; } set { SetProperty(ref _isHidden, Names.IsHidden, value); } }
        public virtual System.Boolean IsLock { get { return _isLock; } set { SetProperty(ref _isLock, Names.IsLock, value); } }
        public virtual System.Guid Category_Id { get { return _category_Id; } set { SetProperty(ref _category_Id, Names.Category_Id, value); } }
        public virtual System.String TaxCode { get { return _taxCode; } set { SetProperty(ref _taxCode, Names.TaxCode, value); } }
        public virtual System.Guid GLAccount_Id { get { return _gLAccount_Id; } set { SetProperty(ref _gLAccount_Id, Names.GLAccount_Id, value); } }
        /// <summary>
        /// The list is built afresh on every access, so a caller can change the returned list
        /// without affecting later reads. It holds one entry, Code typed as string, with the name
        /// written as a literal rather than taken from Names.Code.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField { get { return new List<MandatoryField>() { new MandatoryField("Code", typeof(System.String)), }; } }

        /// <summary>
        /// Returns a new Person carrying this instance's Id and all 35 scalar values. They are
        /// assigned through the public setters, so each write on the copy goes through SetProperty.
        /// The navigation caches are left unset, so the copy's related objects come only from the
        /// copied identifiers. Strings are immutable and Guids, dates and numbers are value types,
        /// so assigning each one is enough for an independent copy of these values.
        /// </summary>
        public Person CloneObject()
        {
            var p = new Person();
            // Copying Id gives the clone the same identity as the source, so it represents the
            // same record rather than a new one.
            p.Id = Id;
            p.Version = Version;
            p.Modified = Modified;
            p.ModifiedBy = ModifiedBy;
            p.Created = Created;
            p.CreatedBy = CreatedBy;
            p.Code = Code;
            p.Third_Id = Third_Id;
            p.Nickname = Nickname;
            p.Gender_Id = Gender_Id;
            p.DOB = DOB;
            p.POBCountry_Id = POBCountry_Id;
            p.Nationality_Id = Nationality_Id;
            p.Ethenicity_Id = Ethenicity_Id;
            p.Religion_Id = Religion_Id;
            p.IdentificationNumber = IdentificationNumber;
            p.IdIssuedDate = IdIssuedDate;
            p.IdentificationExpiredDate = IdentificationExpiredDate;
            p.PassportNumber = PassportNumber;
            p.PassportIssuedDate = PassportIssuedDate;
            p.PassportExpiredDate = PassportExpiredDate;
            p.Memo = Memo;
            p.MemoType = MemoType;
            p.IdentificationPlaceCountry_Id = IdentificationPlaceCountry_Id;
            p.IdentificationPlaceZip = IdentificationPlaceZip;
            p.IdentificationPlaceTown = IdentificationPlaceTown;
            p.PassportIssuedPlaceCountry_Id = PassportIssuedPlaceCountry_Id;
            p.PassportIssuedPlaceZip = PassportIssuedPlaceZip;
            p.PassportIssuedPlaceTown = PassportIssuedPlaceTown;
            p.POBZip = POBZip;
            p.POBTown = POBTown;
            p.IsHidden = IsHidden;
            p.IsLock = IsLock;
            p.Category_Id = Category_Id;
            p.TaxCode = TaxCode;
            p.GLAccount_Id = GLAccount_Id;
            return p;
        }

        /// <summary>
        /// Each descriptor pairs the Guid held in this Person's PropertyReferenceFrom column with
        /// the Id of ObjectPropertyType, asks for the FieldReturn field and labels the link with
        /// PropertyName. Ten links are listed in field order, and GetSubCode&lt;Person&gt; receives
        /// them together with this record's Id. The returned dictionary comes straight from that
        /// helper, with no further processing here.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var listInfo = new List<SubPropertyInfo>();
            listInfo.Add(new SubPropertyInfo { FieldReturn = CYTELIO.OM.Third.Names.Code, ObjectPropertyType = typeof(CYTELIO.OM.Third), PropertyReferenceFrom = Names.Third_Id, PropertyReferenceTo = "Id", PropertyName = "Third" });
            listInfo.Add(new SubPropertyInfo { FieldReturn = CYTELIO.OM.FolderCategory.Names.Code, ObjectPropertyType = typeof(CYTELIO.OM.Gender), PropertyReferenceFrom = Names.Gender_Id, PropertyReferenceTo = "Id", PropertyName = "Gender" });
            // Country is referenced three times: place of birth, identification place and passport
            // place. The entries differ only in the reference column and PropertyName, which is
            // what keeps them apart.
            listInfo.Add(new SubPropertyInfo { FieldReturn = CYTELIO.OM.Country.Names.Code, ObjectPropertyType = typeof(CYTELIO.OM.Country), PropertyReferenceFrom = Names.POBCountry_Id, PropertyReferenceTo = "Id", PropertyName = "POBCountry" });
            listInfo.Add(new SubPropertyInfo { FieldReturn = CYTELIO.OM.FolderCategory.Names.Code, ObjectPropertyType = typeof(CYTELIO.OM.FolderCategory), PropertyReferenceFrom = Names.Nationality_Id, PropertyReferenceTo = "Id", PropertyName = "Nationality" });
            listInfo.Add(new SubPropertyInfo { FieldReturn = CYTELIO.OM.FolderCategory.Names.Code, ObjectPropertyType = typeof(CYTELIO.OM.Ethenicity), PropertyReferenceFrom = Names.Ethenicity_Id, PropertyReferenceTo = "Id", PropertyName = "Ethenicity" });
            listInfo.Add(new SubPropertyInfo { FieldReturn = CYTELIO.OM.FolderCategory.Names.Code, ObjectPropertyType = typeof(CYTELIO.OM.Religion), PropertyReferenceFrom = Names.Religion_Id, PropertyReferenceTo = "Id", PropertyName = "Religion" });
            listInfo.Add(new SubPropertyInfo { FieldReturn = CYTELIO.OM.Country.Names.Code, ObjectPropertyType = typeof(CYTELIO.OM.Country), PropertyReferenceFrom = Names.IdentificationPlaceCountry_Id, PropertyReferenceTo = "Id", PropertyName = "entificationPlaceCountry" });
            listInfo.Add(new SubPropertyInfo { FieldReturn = CYTELIO.OM.Country.Names.Code, ObjectPropertyType = typeof(CYTELIO.OM.Country), PropertyReferenceFrom = Names.PassportIssuedPlaceCountry_Id, PropertyReferenceTo = "Id", PropertyName = "PassportIssuedPlaceCountry" });
            // Category points to PersonCategory but takes its returned field name from
            // FolderCategory.Names, as do the Gender, Nationality, Ethenicity and Religion
            // entries.
            listInfo.Add(new SubPropertyInfo { FieldReturn = CYTELIO.OM.FolderCategory.Names.Code, ObjectPropertyType = typeof(CYTELIO.OM.PersonCategory), PropertyReferenceFrom = Names.Category_Id, PropertyReferenceTo = "Id", PropertyName = "Category" });
            // GLAccount is in the Accounting namespace and takes its field name from
            // BaseGLAccount.Names rather than from GLAccount.
            listInfo.Add(new SubPropertyInfo { FieldReturn = CYTELIO.OM.Accounting.BaseGLAccount.Names.Code, ObjectPropertyType = typeof(CYTELIO.OM.Accounting.GLAccount), PropertyReferenceFrom = Names.GLAccount_Id, PropertyReferenceTo = "Id", PropertyName = "GLAccount" });

            // The type argument names the entity that owns these reference columns, and Id selects
            // the row.
            return GetSubCode<CYTELIO.OM.Person>(Id, listInfo);
        }
    }
}
