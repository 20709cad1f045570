/*
 * Defines two record types built the same way: a header, Fee28150, with audit fields, person
 * details and links to a folder, GL account and supplier, and a detail, Fee28150Detail, with
 * amounts, booking references and a link back to its header through Fee28150Header_Id. Every
 * scalar property keeps a private backing field and routes writes through SetProperty with the
 * matching key from the nested Names class. Each linked object sits in a field next to its id and
 * is resolved from that id through Bind. Only the Folder_Id getters consult that cached object.
 * CloneObject copies values, and GetSubCodes describes which linked types supply a Code field.
 */
using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM.Accounting;
namespace Obdalin.CYTELIO.OM{
  /// <summary>
  /// The header record; it links to Folder, GLAccount and Supplier by Guid ids, and a
  /// Fee28150Detail points back to it by its Id.
  /// </summary>
  public class Fee28150 : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId{
    private System.Int32 _version;
    /// <summary>
    /// CloneObject copies Version as is, so a clone carries the same version number as its source.
    /// </summary>
    public virtual System.Int32 Version{
      get{
        return (_version);
      }
      set{
        SetProperty(ref this._version, Names.Version, value);
      }
    }
    private System.Nullable<System.DateTime> _modified;
    /// <summary>
    /// Modified and Created are nullable, so a record not yet stamped holds null rather than
    /// DateTime.MinValue.
    /// </summary>
    public virtual System.Nullable<System.DateTime> Modified{
      get{
        return (_modified);
      }
      set{
        SetProperty(ref this._modified, Names.Modified, value);
      }
    }
    private System.Guid _modifiedBy;
    /// <summary>
    /// ModifiedBy and CreatedBy are plain Guids and hold Guid.Empty until assigned.
    /// </summary>
    public virtual System.Guid ModifiedBy{
      get{
        return (_modifiedBy);
      }
      set{
        SetProperty(ref this._modifiedBy, Names.ModifiedBy, value);
      }
    }
    private System.Nullable<System.DateTime> _created;
    public virtual System.Nullable<System.DateTime> Created{
      get{
        return (_created);
      }
      set{
        SetProperty(ref this._created, Names.Created, value);
      }
    }
    private System.Guid _createdBy;
    public virtual System.Guid CreatedBy{
      get{
        return (_createdBy);
      }
      set{
        SetProperty(ref this._createdBy, Names.CreatedBy, value);
      }
    }
    private System.Int16 _type;
    /// <summary>
    /// Type and Category are Int16 codes; the setter passes any short value on to SetProperty
    /// without checking its range here.
    /// </summary>
    public virtual System.Int16 Type{
      get{
        return (_type);
      }
      set{
        SetProperty(ref this._type, Names.Type, value);
      }
    }
    private System.Int16 _category;
    public virtual System.Int16 Category{
      get{
        return (_category);
      }
      set{
        SetProperty(ref this._category, Names.Category, value);
      }
    }
    private System.Boolean _isNaturalPerson;
    /// <summary>
    /// A plain flag that defaults to false; nothing in this class reads it to change the other
    /// fields.
    /// </summary>
    public virtual System.Boolean IsNaturalPerson{
      get{
        return (_isNaturalPerson);
      }
      set{
        SetProperty(ref this._isNaturalPerson, Names.IsNaturalPerson, value);
      }
    }

    private System.String _profession;
    /// <summary>
    /// The string properties accept null; CloneObject copies the references, and since strings are
    /// immutable, clone and source cannot change each other's text.
    /// </summary>
    public virtual System.String Profession{
      get{
        return (_profession);
      }
      set{
        SetProperty(ref this._profession, Names.Profession, value);
      }
    }
    private System.String _firstName;
    public virtual System.String FirstName{
      get{
        return (_firstName);
      }
      set{
        SetProperty(ref this._firstName, Names.FirstName, value);
      }
    }
    private System.String _lastName;
    public virtual System.String LastName{
      get{
        return (_lastName);
      }
      set{
        SetProperty(ref this._lastName, Names.LastName, value);
      }
    }
    private System.String _nationalNumber;
    public virtual System.String NationalNumber{
      get{
        return (_nationalNumber);
      }
      set{
        SetProperty(ref this._nationalNumber, Names.NationalNumber, value);
      }
    }
    private System.Guid _folder_Id;
    /// <summary>
    /// Reading this after Folder has been read once returns the cached folder's Id, because the
    /// Folder getter stores its result in _folder.
    /// </summary>
    public virtual System.Guid Folder_Id{
      get{
        // A cached folder's Id wins over the stored _folder_Id.
        if(_folder != null) return (_folder.Id);return (_folder_Id);
      }
      // Internal, and it writes only _folder_Id without clearing _folder: with a held folder whose
      // Id is A, setting this to B still reads back A.
      internal set{
        SetProperty(ref this._folder_Id, Names.Folder_Id, value);
      }
    }
    private System.Guid _gLAccount_Id;
    /// <summary>
    /// Unlike Folder_Id, this getter returns only the stored id, so a GLAccount object held in
    /// _gLAccount never overrides it; its setter is also public.
    /// </summary>
    public virtual System.Guid GLAccount_Id{
      get{
        return (_gLAccount_Id);
      }
      set{
        SetProperty(ref this._gLAccount_Id, Names.GLAccount_Id, value);
      }
    }
    private System.Guid _supplier_Id;
    /// <summary>
    /// Same shape as GLAccount_Id: a public setter and a getter that ignores any held Supplier
    /// object.
    /// </summary>
    public virtual System.Guid Supplier_Id{
      get{
        return (_supplier_Id);
      }
      set{
        SetProperty(ref this._supplier_Id, Names.Supplier_Id, value);
      }
    }
    private Folder _folder;
    /// <summary>
    /// Of the three linked objects, only Folder also carries ObdaLinSerializeIgnore; MetaInfo ties
    /// each one to its id column by name.
    /// </summary>
    [ObdaLinSerializeIgnore]
    [DbIgnore]
    [MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
    public Folder Folder{
      // The lookup uses the raw _folder_Id field. When GetLocalFolder returns null, _folder stays
      // null, so every read falls through to Bind with ref _folder again.
      get{
        // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
        if(_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);return (_folder ?? Bind(ref _folder, _folder_Id));
      }
      // Hands Set the new folder and a callback that assigns the Guid it is given to Folder_Id,
      // the same shape the GLAccount and Supplier setters use.
      internal set{
        Set(ref this._folder, value, (p) => {Folder_Id = p;}, false, "Folder");
      }
    }
    private GLAccount _gLAccount;
    [DbIgnore]
    [MetaInfo(PropertyName="GLAccount", ColumnId="GLAccount_Id", PropertyType="GLAccount")]
    public GLAccount GLAccount{
      // Resolves through Bind on each read, with _gLAccount as the slot and GLAccount_Id as the
      // key; the string names the property for Bind.
      get{
        return Bind(ref this._gLAccount, GLAccount_Id, false, "GLAccount");
      }
      set{
        // Set gets a callback that writes a Guid into GLAccount_Id, so assigning an account can
        // carry its id into the stored field.
        Set(ref this._gLAccount, value, (p) => {GLAccount_Id = p;}, false, "GLAccount");
      }
    }
    private Supplier _supplier;
    [DbIgnore]
    [MetaInfo(PropertyName="Supplier", ColumnId="Supplier_Id", PropertyType="Supplier")]
    public Supplier Supplier{
      get{
        // Same pattern as GLAccount: Bind keyed by Supplier_Id with _supplier as the slot.
        return Bind(ref this._supplier, Supplier_Id, false, "Supplier");
      }
      set{
        Set(ref this._supplier, value, (p) => {Supplier_Id = p;}, false, "Supplier");
      }
    }
    /// <summary>
    /// Copies field values only, including Id and Version, so the copy stands for the same record
    /// rather than a new one. Cached GLAccount and Supplier objects are not carried over; the copy
    /// binds them again from the ids. Folder_Id is read through its getter, so a held Folder's id is
    /// copied.
    /// </summary>
    public Fee28150 CloneObject(){
      // The initializer goes through each setter, so the new object receives every value via
      // SetProperty. Folder_Id's internal setter is reachable here because the code runs inside
      // the class.
      return
        new Fee28150{
          Id = Id,
          Version = Version,
          Modified = Modified,
          ModifiedBy = ModifiedBy,
          Created = Created,
          CreatedBy = CreatedBy,
          Type = Type,
          Category = Category,
          IsNaturalPerson = IsNaturalPerson,
          Profession = Profession,
          FirstName = FirstName,
          LastName = LastName,
          NationalNumber = NationalNumber,
          Folder_Id = Folder_Id,
          GLAccount_Id = GLAccount_Id,
          Supplier_Id = Supplier_Id,
        };
    }
    /// <summary>
    /// Builds one SubPropertyInfo per linked type. Each one names the Code key to return, this
    /// record's id column to join from, and the target's Id column to join to. It then hands the
    /// list and this record's Id to GetSubCode&lt;Fee28150&gt;.
    /// </summary>
    public override IDictionary<string, string> GetSubCodes(){
      var listOfProperty = new List<SubPropertyInfo>();

      // Folder.Names.Code resolves through the Folder type's nested Names class, so building this
      // entry does not run the Folder getter or any lookup.
      listOfProperty.Add(new SubPropertyInfo {
        FieldReturn = Folder.Names.Code,
        ObjectPropertyType = typeof(Folder),
        PropertyReferenceFrom = Names.Folder_Id,
        PropertyReferenceTo = "Id",
        PropertyName = "Folder"
      });
      // The Code key comes from BaseGLAccount.Names while ObjectPropertyType stays GLAccount; the
      // Supplier entry follows the same split with BaseSupplier.
      listOfProperty.Add(new SubPropertyInfo {
        FieldReturn = BaseGLAccount.Names.Code,
        ObjectPropertyType = typeof(GLAccount),
        PropertyReferenceFrom = Names.GLAccount_Id,
        PropertyReferenceTo = "Id",
        PropertyName = "GLAccount"
      });
      listOfProperty.Add(new SubPropertyInfo {
        FieldReturn = BaseSupplier.Names.Code,
        ObjectPropertyType = typeof(Supplier),
        PropertyReferenceFrom = Names.Supplier_Id,
        PropertyReferenceTo = "Id",
        PropertyName = "Supplier"
      });
      // The header's own Id is passed, so the sub-code lookup starts from this record, not from
      // any of the linked ids.
      return base.GetSubCode<Fee28150>(Id, listOfProperty);
    }
    /// <summary>
    /// String keys for every property, each equal to its member's name. Setters pass them to
    /// SetProperty, and GetSubCodes uses them as join columns. A property rename does not update
    /// these strings.
    /// </summary>
    public class Names{

      public static string Id { get {return "Id";} }

      public static string Version { get {return "Version";} }

      public static string Modified { get {return "Modified";} }

      public static string ModifiedBy { get {return "ModifiedBy";} }

      public static string Created { get {return "Created";} }

      public static string CreatedBy { get {return "CreatedBy";} }

      public static string Type { get {return "Type";} }

      public static string Category { get {return "Category";} }

      public static string IsNaturalPerson { get {return "IsNaturalPerson";} }

      public static string Profession { get {return "Profession";} }

      public static string FirstName { get {return "FirstName";} }

      public static string LastName { get {return "LastName";} }

      public static string NationalNumber { get {return "NationalNumber";} }

      public static string Folder_Id { get {return "Folder_Id";} }

      public static string GLAccount_Id { get {return "GLAccount_Id";} }

      public static string Supplier_Id { get {return "Supplier_Id";} }

      /// <summary>
      /// These three keys name navigation properties rather than backing fields; they match the
      /// PropertyName and Set name strings used above.
      /// </summary>
      public static string Folder { get {return "Folder";} }

      public static string GLAccount { get {return "GLAccount";} }

      public static string Supplier { get {return "Supplier";} }


    }

  }
  /// <summary>
  /// The detail record; MandatoryField requires Category and Fee28150Header_Id, which ties each
  /// detail to one Fee28150.
  /// </summary>
  public class Fee28150Detail : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId{
    private System.Int32 _version;
    public virtual System.Int32 Version{
      get{
        return (_version);
      }
      set{
        SetProperty(ref this._version, Names.Version, value);
      }
    }
    private System.Nullable<System.DateTime> _modified;
    public virtual System.Nullable<System.DateTime> Modified{
      get{
        return (_modified);
      }
      set{
        SetProperty(ref this._modified, Names.Modified, value);
      }
    }
    private System.Guid _modifiedBy;
    public virtual System.Guid ModifiedBy{
      get{
        return (_modifiedBy);
      }
      set{
        SetProperty(ref this._modifiedBy, Names.ModifiedBy, value);
      }
    }
    private System.Nullable<System.DateTime> _created;
    public virtual System.Nullable<System.DateTime> Created{
      get{
        return (_created);
      }
      set{
        SetProperty(ref this._created, Names.Created, value);
      }
    }
    private System.Guid _createdBy;
    public virtual System.Guid CreatedBy{
      get{
        return (_createdBy);
      }
      set{
        SetProperty(ref this._createdBy, Names.CreatedBy, value);
      }
    }
    private System.Int16 _category;
    /// <summary>
    /// Category is one of the two mandatory fields; as a non-nullable Int16 it reads 0 when never
    /// set.
    /// </summary>
    public virtual System.Int16 Category{
      get{
        return (_category);
      }
      set{
        SetProperty(ref this._category, Names.Category, value);
      }
    }
    private System.Int16 _type;
    public virtual System.Int16 Type{
      get{
        return (_type);
      }
      set{
        SetProperty(ref this._type, Names.Type, value);
      }
    }
    private System.Boolean _isSelected;
    /// <summary>
    /// A plain flag, false by default, copied by CloneObject like the other values.
    /// </summary>
    public virtual System.Boolean IsSelected{
      get{
        return (_isSelected);
      }
      set{
        SetProperty(ref this._isSelected, Names.IsSelected, value);
      }
    }
    private System.Decimal? _amount;
    /// <summary>
    /// The amount fields are nullable decimals, so null stays distinct from 0; each stored amount
    /// has a calculated counterpart, and setting one does not change its pair here.
    /// </summary>
    public virtual System.Decimal? Amount{
      get{
        return (_amount);
      }
      set{
        SetProperty(ref this._amount, Names.Amount, value);
      }
    }
    private System.Decimal? _calculatedAmount;
    public virtual System.Decimal? CalculatedAmount{
      get{
        return (_calculatedAmount);
      }
      set{
        SetProperty(ref this._calculatedAmount, Names.CalculatedAmount, value);
      }
    }
    private System.Decimal? _amountPaid;
    public virtual System.Decimal? AmountPaid{
      get{
        return (_amountPaid);
      }
      set{
        SetProperty(ref this._amountPaid, Names.AmountPaid, value);
      }
    }
    private System.Decimal? _calculatedAmountPaid;
    public virtual System.Decimal? CalculatedAmountPaid{
      get{
        return (_calculatedAmountPaid);
      }
      set{
        SetProperty(ref this._calculatedAmountPaid, Names.CalculatedAmountPaid, value);
      }
    }
    private System.Decimal? _amount2;
    public virtual System.Decimal? Amount2{
      get{
        return (_amount2);
      }
      set{
        SetProperty(ref this._amount2, Names.Amount2, value);
      }
    }
    private System.Decimal? _caculatedAmount2;
    public virtual System.Decimal? CaculatedAmount2{
      get{
        return (_caculatedAmount2);
      }
      set{
        SetProperty(ref this._caculatedAmount2, Names.CaculatedAmount2, value);
      }
    }
    private System.String _journalCode;
    public virtual System.String JournalCode{
      get{
        return (_journalCode);
      }
      set{
        SetProperty(ref this._journalCode, Names.JournalCode, value);
      }
    }
    private System.Nullable<System.Int64> _docNumber;
    /// <summary>
    /// DocNumber is Int64 while BookYearNumber and PeriodNumber are Int32; all three are nullable,
    /// so a detail without these references holds null rather than 0.
    /// </summary>
    public virtual System.Nullable<System.Int64> DocNumber{
      get{
        return (_docNumber);
      }
      set{
        SetProperty(ref this._docNumber, Names.DocNumber, value);
      }
    }
    private System.Nullable<System.Int32> _bookYearNumber;
    public virtual System.Nullable<System.Int32> BookYearNumber{
      get{
        return (_bookYearNumber);
      }
      set{
        SetProperty(ref this._bookYearNumber, Names.BookYearNumber, value);
      }
    }
    private System.Nullable<System.Int32> _periodNumber;
    public virtual System.Nullable<System.Int32> PeriodNumber{
      get{
        return (_periodNumber);
      }
      set{
        SetProperty(ref this._periodNumber, Names.PeriodNumber, value);
      }
    }
    private System.String _gLAccountCode;
    /// <summary>
    /// Kept as text on the detail; this class has no GLAccount navigation property or GLAccount_Id
    /// of its own.
    /// </summary>
    public virtual System.String GLAccountCode{
      get{
        return (_gLAccountCode);
      }
      set{
        SetProperty(ref this._gLAccountCode, Names.GLAccountCode, value);
      }
    }
    private System.Boolean _isModifiedByUser;
    /// <summary>
    /// Nothing in this class sets this flag, so it changes only through its setter or CloneObject.
    /// </summary>
    public virtual System.Boolean IsModifiedByUser{
      get{
        return (_isModifiedByUser);
      }
      set{
        SetProperty(ref this._isModifiedByUser, Names.IsModifiedByUser, value);
      }
    }
    private System.Guid _gLMatchId;
    /// <summary>
    /// GLMatchId and GLTransId are bare Guids with no navigation property or sub-code entry; they
    /// hold Guid.Empty until assigned.
    /// </summary>
    public virtual System.Guid GLMatchId{
      get{
        return (_gLMatchId);
      }
      set{
        SetProperty(ref this._gLMatchId, Names.GLMatchId, value);
      }
    }
    private System.Guid _gLTransId;
    public virtual System.Guid GLTransId{
      get{
        return (_gLTransId);
      }
      set{
        SetProperty(ref this._gLTransId, Names.GLTransId, value);
      }
    }
    private System.Guid _fee28150Header_Id;
    /// <summary>
    /// Public setter and a getter that returns only the stored id, so a held Fee28150Header object
    /// never overrides it, unlike Folder_Id.
    /// </summary>
    public virtual System.Guid Fee28150Header_Id{
      get{
        return (_fee28150Header_Id);
      }
      set{
        SetProperty(ref this._fee28150Header_Id, Names.Fee28150Header_Id, value);
      }
    }
    private System.Guid _folder_Id;
    public virtual System.Guid Folder_Id{
      get{
        // As in the header: a held folder's Id wins over the stored value.
        if(_folder != null) return (_folder.Id);return (_folder_Id);
      }
      internal set{
        SetProperty(ref this._folder_Id, Names.Folder_Id, value);
      }
    }
    [ObdaLinSerializeIgnore]
    public override List<MandatoryField> MandatoryField{ get{
       return new List<MandatoryField>{new MandatoryField ("Category", typeof(System.Int16), ""), new MandatoryField ("Fee28150Header_Id", typeof(System.Guid), "Fee28150Header"), };
} }

    private Fee28150 _fee28150Header;
    [DbIgnore]
    [MetaInfo(PropertyName="Fee28150Header", ColumnId="Fee28150Header_Id", PropertyType="Fee28150")]
    public Fee28150 Fee28150Header{
      get{
        // Bind resolves the header from Fee28150Header_Id with _fee28150Header as its slot;
        // reading Fee28150Header_Id alone never touches this object.
        return Bind(ref this._fee28150Header, Fee28150Header_Id, false, "Fee28150Header");
      }
      set{
        // Set gets a callback that writes a Guid into Fee28150Header_Id, which can keep the
        // mandatory id in step with an assigned header.
        Set(ref this._fee28150Header, value, (p) => {Fee28150Header_Id = p;}, false, "Fee28150Header");
      }
    }
    private Folder _folder;
    [ObdaLinSerializeIgnore]
    [DbIgnore]
    [MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
    public Folder Folder{
      get{
        // As in the header: the local folder when Folder_Id is empty or names it; else bound.
        if(_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);return (_folder ?? Bind(ref _folder, _folder_Id));
      }
      // Internal like the header's setter; the callback writes Folder_Id, and a held _folder still
      // wins when Folder_Id is read.
      internal set{
        Set(ref this._folder, value, (p) => {Folder_Id = p;}, false, "Folder");
      }
    }
    /// <summary>
    /// Copies field values, including Id and Version. The cached header object is not copied and is
    /// bound again from Fee28150Header_Id. Folder_Id goes through its getter, so it may carry a
    /// held folder's id.
    /// </summary>
    public Fee28150Detail CloneObject(){
      // Fee28150Header_Id is copied as is, so the clone points at the same header record as its
      // source. Folder_Id is assigned last, through its internal setter.
      return
        new Fee28150Detail{
          Id = Id,
          Version = Version,
          Modified = Modified,
          ModifiedBy = ModifiedBy,
          Created = Created,
          CreatedBy = CreatedBy,
          Category = Category,
          Type = Type,
          IsSelected = IsSelected,
          Amount = Amount,
          CalculatedAmount = CalculatedAmount,
          AmountPaid = AmountPaid,
          CalculatedAmountPaid = CalculatedAmountPaid,
          Amount2 = Amount2,
          CaculatedAmount2 = CaculatedAmount2,
          JournalCode = JournalCode,
          DocNumber = DocNumber,
          BookYearNumber = BookYearNumber,
          PeriodNumber = PeriodNumber,
          GLAccountCode = GLAccountCode,
          IsModifiedByUser = IsModifiedByUser,
          GLMatchId = GLMatchId,
          GLTransId = GLTransId,
          Fee28150Header_Id = Fee28150Header_Id,
          Folder_Id = Folder_Id,
        };
    }
    /// <summary>
    /// Lists only the Folder link, so neither the header link nor the GL ids add entries to the
    /// sub-code result.
    /// </summary>
    public override IDictionary<string, string> GetSubCodes(){
      var listOfProperty = new List<SubPropertyInfo>();

      listOfProperty.Add(new SubPropertyInfo {
        FieldReturn = Folder.Names.Code,
        ObjectPropertyType = typeof(Folder),
        PropertyReferenceFrom = Names.Folder_Id,
        PropertyReferenceTo = "Id",
        PropertyName = "Folder"
      });
      // Passes this detail's Id with Fee28150Detail as the type argument, matching the header's
      // call shape.
      return base.GetSubCode<Fee28150Detail>(Id, listOfProperty);
    }
    /// <summary>
    /// Same scheme as the header's Names: keys equal member names. Fee28150Header and Folder name
    /// navigation properties; the rest name properties with backing fields.
    /// </summary>
    public class Names{

      public static string Id { get {return "Id";} }

      public static string Version { get {return "Version";} }

      public static string Modified { get {return "Modified";} }

      public static string ModifiedBy { get {return "ModifiedBy";} }

      public static string Created { get {return "Created";} }

      public static string CreatedBy { get {return "CreatedBy";} }

      public static string Category { get {return "Category";} }

      public static string Type { get {return "Type";} }

      public static string IsSelected { get {return "IsSelected";} }

      public static string Amount { get {return "Amount";} }

      public static string CalculatedAmount { get {return "CalculatedAmount";} }

      public static string AmountPaid { get {return "AmountPaid";} }

      public static string CalculatedAmountPaid { get {return "CalculatedAmountPaid";} }

      public static string Amount2 { get {return "Amount2";} }

      public static string CaculatedAmount2 { get {return "CaculatedAmount2";} }

      public static string JournalCode { get {return "JournalCode";} }

      public static string DocNumber { get {return "DocNumber";} }

      public static string BookYearNumber { get {return "BookYearNumber";} }

      public static string PeriodNumber { get {return "PeriodNumber";} }

      public static string GLAccountCode { get {return "GLAccountCode";} }

      public static string IsModifiedByUser { get {return "IsModifiedByUser";} }

      public static string GLMatchId { get {return "GLMatchId";} }

      public static string GLTransId { get {return "GLTransId";} }

      public static string Fee28150Header_Id { get {return "Fee28150Header_Id";} }

      public static string Folder_Id { get {return "Folder_Id";} }

      public static string Fee28150Header { get {return "Fee28150Header";} }

      public static string Folder { get {return "Folder";} }


    }

  }
}
