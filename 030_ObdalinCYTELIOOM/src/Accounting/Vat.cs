/*
 * Defines the abstract Vat business object as a flat set of private backing fields, each exposed
 * through a virtual property whose setter hands the field by reference, a key from the nested
 * Names class and the new value to SetProperty. Reference properties pair a cached object field
 * with a Guid id column. Their getters pass both to Bind, and their setters call Set with a
 * callback that writes the id property, so assigning the object also updates the column through
 * its own setter. Five text properties have localized read-only counterparts resolved through
 * GetLocalizedValue, and the LocalizedProperties and LocalizedColumns arrays list those same five
 * in matching order. The two overridden members, MandatoryField and GetSubCodes, return per-type
 * metadata built fresh on each call.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
  
  /// <summary>
  /// Being abstract, Vat can only be instantiated through a derived class. Id and the helpers
  /// called on this below (SetProperty, Bind, Set, BindList, SetList, GetLocalizedValue,
  /// GetSubCode) are not declared in this class. Any change to a property's shape has to keep
  /// working with those shared helpers and with the attributes they read.
  /// </summary>
  public abstract class Vat : BaseOM, Obdalin.CYTELIO.OM.IHasCode, Obdalin.CYTELIO.OM.IHasId, Obdalin.CYTELIO.OM.IVersionOM, Obdalin.CYTELIO.OM.IHidden, Obdalin.CYTELIO.OM.IAuditLog, Obdalin.CYTELIO.OM.IHasFolderId, Obdalin.CYTELIO.OM.IHasLock, Obdalin.CYTELIO.OM.ILocalized, Obdalin.CYTELIO.OM.IComponent, Obdalin.CYTELIO.OM.ILocReporting, Obdalin.CYTELIO.OM.ILocalizable
    {
        /// <summary>
        /// Backing fields, one per property. Inside this class they are only written by being
        /// passed by ref to SetProperty, Bind, Set, BindList or SetList, never assigned directly,
        /// so every change goes through those helpers.
        /// </summary>
        private int _version;
        private Nullable<DateTime> _modified;
        private Guid _modifiedBy;
        private Nullable<DateTime> _created;
        private Guid _createdBy;
        /// <summary>
        /// The Guid id fields start as Guid.Empty until a setter or a Set callback assigns them.
        /// Each one is the column that a matching navigation property further down resolves through
        /// Bind.
        /// </summary>
        private Guid _folder_Id;
        private Guid _parent_Id;
        private Guid _vat_Id;
        private Guid _centralAccountType_Id;
        private Guid _centralAccountType2_Id;
        private Guid _centralAccountType3_Id;
        private Guid _centralAccountType4_Id;
        private String _iType;
        /// <summary>
        /// ParentIndex is nullable, so "no index" is null rather than 0, and callers must check
        /// HasValue before reading Value.
        /// </summary>
        private Nullable<int> _parentIndex;
        private String _code;
        /// <summary>
        /// Rate and DeductibilityRate are nullable decimals, so an unset rate (null) stays distinct
        /// from an explicit 0.
        /// </summary>
        private Nullable< Decimal > _rate;
        private Nullable< Decimal > _deductibilityRate;
        private String _treeLevel;
        /// <summary>
        /// ValidFrom and ValidTo are plain DateTime, not nullable, so an unassigned value reads as
        /// DateTime.MinValue (0001-01-01) rather than null. Both are also listed in MandatoryField.
        /// </summary>
        private DateTime _validFrom;
        private DateTime _validTo;
        private Nullable< Int16 > _taxType;
        /// <summary>
        /// Enum-typed fields (DeductionType, BaseComputation, TaxComputation, InputOperationType)
        /// start at the enum's zero value when never set, not at null.
        /// </summary>
        private Obdalin.CYTELIO.OM.DeductionType _deductionType;
        private Boolean _isInTurnOver;
        private Nullable< Int16 > _intracomStatus;
        private Boolean _isIntrastat;
        private String _baseInvoiceField;
        private String _taxInvoiceField;
        private String _baseCreditNoteField;
        private String _taxCreditNoteField;
        private String _gLAccountValidPrefix;
        private String _description;
        private String _treeLibDesc;
        private Obdalin.CYTELIO.OM.BaseComputation _baseCompute;
        private Obdalin.CYTELIO.OM.TaxComputation _taxCompute;
        private Obdalin.CYTELIO.OM.InputOperationType _inputType;
        /// <summary>
        /// Community is a non-nullable Int16 that defaults to 0. MandatoryField declares it with
        /// typeof(short), which is the same type.
        /// </summary>
        private Int16 _community;
        private Boolean _isHidden;
        private Boolean _isLocked;
        private Boolean _isCustomized;
        private Boolean _isInAnnualVatList;
        private Boolean _isVatInCashBookOrPrincipalJournal;
        private Boolean _isInvertedBehavior;
        private Boolean _isVatConsistency;
        private String _identificationCode;
        private String _note;
        private Boolean _isMoss;
        private String _invoiceNote;
        /// <summary>
        /// Navigation caches. Each object field pairs with a Guid id field above (_parent with
        /// _parent_Id, _childVat with _vat_Id, the four central account types with their numbered
        /// ids, _folder with _folder_Id). The property getters pass both halves to Bind together.
        /// </summary>
        private Obdalin.CYTELIO.OM.Accounting.Vat _parent;
        private Obdalin.CYTELIO.OM.Accounting.Vat _childVat;
        private Obdalin.CYTELIO.OM.Accounting.CentralAccountType _centralAccountType;
        private Obdalin.CYTELIO.OM.Accounting.CentralAccountType _centralAccountType2;
        private Obdalin.CYTELIO.OM.Accounting.CentralAccountType _centralAccountType3;
        private Obdalin.CYTELIO.OM.Accounting.CentralAccountType _centralAccountType4;
        private Obdalin.CYTELIO.OM.Folder _folder;
        /// <summary>
        /// Holds the transactions list that GLTransactions binds by matching GLTrans.Vat_Id against
        /// this object's Id, the reverse of the single-object links above.
        /// </summary>
        private IList< Obdalin.CYTELIO.OM.Accounting.GLTrans >_gLTransactions;
      
        /// <summary>
        /// Key strings for every property of this type, each exposed as a static getter. The same
        /// strings are passed to SetProperty, GetLocalizedValue and SubPropertyInfo, so the literal
        /// a getter returns is the key used at runtime, not just a label.
        /// </summary>
        public class Names
          {
            
            /// <summary>
            /// Each getter returns a literal equal to its property name. For example, Names.Code
            /// yields "Code", which the Code setter passes to SetProperty and LocalizedProperties
            /// lists as its first entry.
            /// </summary>
            public static string Id
              {
                get { return "Id"; }
              }
            
            public static string Version
              {
                get { return "Version"; }
              }
            
            public static string Modified
              {
                get { return "Modified"; }
              }
            
            public static string ModifiedBy
              {
                get { return "ModifiedBy"; }
              }
            
            public static string Created
              {
                get { return "Created"; }
              }
            
            public static string CreatedBy
              {
                get { return "CreatedBy"; }
              }
            
            public static string Folder_Id
              {
                get { return "Folder_Id"; }
              }
            
            public static string Parent_Id
              {
                get { return "Parent_Id"; }
              }
            
            /// <summary>
            /// Vat_Id is the column that ChildVat binds through and the PropertyReferenceFrom of
            /// the childVat descriptor in GetSubCodes.
            /// </summary>
            public static string Vat_Id
              {
                get { return "Vat_Id"; }
              }
            
            public static string CentralAccountType_Id
              {
                get { return "CentralAccountType_Id"; }
              }
            
            public static string CentralAccountType2_Id
              {
                get { return "CentralAccountType2_Id"; }
              }
            
            public static string CentralAccountType3_Id
              {
                get { return "CentralAccountType3_Id"; }
              }
            
            public static string CentralAccountType4_Id
              {
                get { return "CentralAccountType4_Id"; }
              }
            
            public static string IType
              {
                get { return "IType"; }
              }
            
            public static string ParentIndex
              {
                get { return "ParentIndex"; }
              }
            
            public static string Code
              {
                get { return "Code"; }
              }
            
            public static string Rate
              {
                get { return "Rate"; }
              }
            
            public static string DeductibilityRate
              {
                get { return "DeductibilityRate"; }
              }
            
            public static string TreeLevel
              {
                get { return "TreeLevel"; }
              }
            
            public static string ValidFrom
              {
                get { return "ValidFrom"; }
              }
            
            public static string ValidTo
              {
                get { return "ValidTo"; }
              }
            
            public static string TaxType
              {
                get { return "TaxType"; }
              }
            
            public static string DeductionType
              {
                get { return "DeductionType"; }
              }
            
            public static string IsInTurnOver
              {
                get { return "IsInTurnOver"; }
              }
            
            public static string IntracomStatus
              {
                get { return "IntracomStatus"; }
              }
            
            public static string IsIntrastat
              {
                get { return "IsIntrastat"; }
              }
            
            public static string BaseInvoiceField
              {
                get { return "BaseInvoiceField"; }
              }
            
            public static string TaxInvoiceField
              {
                get { return "TaxInvoiceField"; }
              }
            
            public static string BaseCreditNoteField
              {
                get { return "BaseCreditNoteField"; }
              }
            
            public static string TaxCreditNoteField
              {
                get { return "TaxCreditNoteField"; }
              }
            
            public static string GLAccountValidPrefix
              {
                get { return "GLAccountValidPrefix"; }
              }
            
            public static string Description
              {
                get { return "Description"; }
              }
            
            public static string TreeLibDesc
              {
                get { return "TreeLibDesc"; }
              }
            
            public static string BaseCompute
              {
                get { return "BaseCompute"; }
              }
            
            public static string TaxCompute
              {
                get { return "TaxCompute"; }
              }
            
            public static string InputType
              {
                get { return "InputType"; }
              }
            
            public static string Community
              {
                get { return "Community"; }
              }
            
            public static string IsHidden
              {
                get { return "IsHidden"; }
              }
            
            public static string IsLocked
              {
                get { return "IsLocked"; }
              }
            
            public static string IsCustomized
              {
                get { return "IsCustomized"; }
              }
            
            public static string IsInAnnualVatList
              {
                get { return "IsInAnnualVatList"; }
              }
            
            public static string IsVatInCashBookOrPrincipalJournal
              {
                get { return "IsVatInCashBookOrPrincipalJournal"; }
              }
            
            public static string IsInvertedBehavior
              {
                get { return "IsInvertedBehavior"; }
              }
            
            public static string IsVatConsistency
              {
                get { return "IsVatConsistency"; }
              }
            
            public static string IdentificationCode
              {
                get { return "IdentificationCode"; }
              }
            
            public static string Note
              {
                get { return "Note"; }
              }
            
            public static string IsMoss
              {
                get { return "IsMoss"; }
              }
            
            /// <summary>
            /// Keys for the navigation properties. The Parent, CentralAccountType and Folder keys
            /// match their property names, while the Vat key has no property of that exact name in
            /// this class.
            /// </summary>
            public static string Parent
              {
                get { return "Parent"; }
              }
            
            public static string Vat
              {
                get { return "Vat"; }
              }
            
            public static string CentralAccountType
              {
                get { return "CentralAccountType"; }
              }
            
            public static string CentralAccountType2
              {
                get { return "CentralAccountType2"; }
              }
            
            public static string CentralAccountType3
              {
                get { return "CentralAccountType3"; }
              }
            
            public static string CentralAccountType4
              {
                get { return "CentralAccountType4"; }
              }
            
            public static string Folder
              {
                get { return "Folder"; }
              }
            
            public static string GLTransactions
              {
                get { return "GLTransactions"; }
              }
            
            /// <summary>
            /// Keys for the localized side: the computed *Localized properties and the InvoiceNote
            /// pair.
            /// </summary>
            public static string Localized
              {
                get { return "Localized"; }
              }
            
            public static string CodeLocalized
              {
                get { return "CodeLocalized"; }
              }
            
            public static string NoteLocalized
              {
                get { return "NoteLocalized"; }
              }
            
            public static string TreeLibDescLocalized
              {
                get { return "TreeLibDescLocalized"; }
              }
            
            public static string DescriptionLocalized
              {
                get { return "DescriptionLocalized"; }
              }
            
            public static string InvoiceNote
              {
                get { return "InvoiceNote"; }
              }
            
            public static string InvoiceNoteLocalized
              {
                get { return "InvoiceNoteInvoiceNoteLocalized"; }
              }
          }
        
        
        /// <summary>
        /// Version is stored like any other scalar. Every setter in this class follows the same
        /// one-line pattern, so an added property needs a backing field, a Names entry and a
        /// SetProperty call with that entry.
        /// </summary>
        public virtual Int32 Version
          {
            get
              {
                return _version;
              }
            
            set
              {
                // Passes the field by ref together with its key, so SetProperty can compare and
                // write the field itself; assigning _version directly would skip that helper.
                this.SetProperty(ref _version, Names.Version, value);
              }
          }
        
        
        public virtual Nullable< DateTime > Modified
          {
            get
              {
                return _modified;
              }
            
            set
              {
                this.SetProperty(ref _modified, Names.Modified, value);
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
                this.SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
              }
          }
        
        
        public virtual Nullable< DateTime > Created
          {
            get
              {
                return _created;
              }
            
            set
              {
                this.SetProperty(ref _created, Names.Created, value);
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
                this.SetProperty(ref _createdBy, Names.CreatedBy, value);
              }
          }
        
       
        /// <summary>
        /// Folder_Id can be read publicly, but its setter is internal, so code outside this
        /// assembly changes the folder only through the Folder property, whose Set callback runs
        /// inside the class.
        /// </summary>
        public virtual Guid Folder_Id
          {
            get
              {
                return _folder_Id;
              }

            internal set
              {
                this.SetProperty(ref _folder_Id, Names.Folder_Id, value);
              }
          }
        
        
        /// <summary>
        /// Parent_Id is the raw column behind Parent. Writing it here changes the id that the next
        /// Parent read passes to Bind.
        /// </summary>
        public virtual Guid Parent_Id
          {
            get
              {
                return _parent_Id;
              }
            
            set
              {
                this.SetProperty(ref _parent_Id, Names.Parent_Id, value);
              }
          }
        
        
        /// <summary>
        /// Vat_Id is the raw column behind ChildVat, the second link from this row to another Vat
        /// besides Parent.
        /// </summary>
        public virtual Guid Vat_Id
          {
            get
              {
                return _vat_Id;
              }
            
            set
              {
                this.SetProperty(ref _vat_Id, Names.Vat_Id, value);
              }
          }
        
        
        /// <summary>
        /// The four CentralAccountType ids are independent slots, each backing its own navigation
        /// property and its own GetSubCodes descriptor. Changing one has no effect on the others.
        /// </summary>
        public virtual Guid CentralAccountType_Id
          {
            get
              {
                return _centralAccountType_Id;
              }
            
            set
              {
                this.SetProperty(ref _centralAccountType_Id, Names.CentralAccountType_Id, value);
              }
          }
        
        
        public virtual Guid CentralAccountType2_Id
          {
            get
              {
                return _centralAccountType2_Id;
              }
            
            set
              {
                this.SetProperty(ref _centralAccountType2_Id, Names.CentralAccountType2_Id, value);
              }
          }
        
        
        public virtual Guid CentralAccountType3_Id
          {
            get
              {
                return _centralAccountType3_Id;
              }
            
            set
              {
                this.SetProperty(ref _centralAccountType3_Id, Names.CentralAccountType3_Id, value);
              }
          }
        
        
        public virtual Guid CentralAccountType4_Id
          {
            get
              {
                return _centralAccountType4_Id;
              }
            
            set
              {
                this.SetProperty(ref _centralAccountType4_Id, Names.CentralAccountType4_Id, value);
              }
          }
        
        
        /// <summary>
        /// IType is a free string that no code in this class reads.
        /// </summary>
        public virtual String IType
          {
            get
              {
                return _iType;
              }
            
            set
              {
                this.SetProperty(ref _iType, Names.IType, value);
              }
          }
        
        /// <summary>
        /// ParentIndex is stored as given, and no code in this class computes or checks it against
        /// Parent.
        /// </summary>
        public virtual Nullable< Int32 > ParentIndex
          {
            get
              {
                return _parentIndex;
              }
            
            set
              {
                this.SetProperty(ref _parentIndex, Names.ParentIndex, value);
              }
          }
        
        
        public virtual String Code
          {
            get
              {
                return _code;
              }
            
            set
              {
                this.SetProperty(ref _code, Names.Code, value);
              }
          }
        
        
        /// <summary>
        /// The rate is stored as given, with no range check in this class, so a value such as 21 or
        /// 0.21 is kept exactly as assigned.
        /// </summary>
        public virtual Nullable< Decimal > Rate
          {
            get
              {
                return _rate;
              }
            
            set
              {
                this.SetProperty(ref _rate, Names.Rate, value);
              }
          }
        
        
        /// <summary>
        /// DeductibilityRate, like Rate, is stored as given with no range check in this class.
        /// </summary>
        public virtual Nullable< Decimal > DeductibilityRate
          {
            get
              {
                return _deductibilityRate;
              }
            
            set
              {
                this.SetProperty(ref _deductibilityRate, Names.DeductibilityRate, value);
              }
          }
        
        
        public virtual String TreeLevel
          {
            get
              {
                return _treeLevel;
              }
            
            set
              {
                this.SetProperty(ref _treeLevel, Names.TreeLevel, value);
              }
          }
        
        
        /// <summary>
        /// Validity start date. Nothing here checks that ValidFrom is at or before ValidTo.
        /// </summary>
        public virtual DateTime ValidFrom
          {
            get
              {
                return _validFrom;
              }
            
            set
              {
                this.SetProperty(ref _validFrom, Names.ValidFrom, value);
              }
          }
        
        
        /// <summary>
        /// Validity end date, with the same default and mandatory status as ValidFrom.
        /// </summary>
        public virtual DateTime ValidTo
          {
            get
              {
                return _validTo;
              }
            
            set
              {
                this.SetProperty(ref _validTo, Names.ValidTo, value);
              }
          }
        
        
        /// <summary>
        /// TaxType is a nullable Int16 code, and this class attaches no meaning to its values.
        /// </summary>
        public virtual Nullable< Int16 > TaxType
          {
            get
              {
                return _taxType;
              }
            
            set
              {
                this.SetProperty(ref _taxType, Names.TaxType, value);
              }
          }
        
       
        /// <summary>
        /// DeductionType uses an enum declared in the OM namespace, not a numeric code like
        /// TaxType.
        /// </summary>
        public virtual Obdalin.CYTELIO.OM.DeductionType DeductionType
          {
            get
              {
                return _deductionType;
              }
            
            set
              {
                this.SetProperty(ref _deductionType, Names.DeductionType, value);
              }
          }
        
        
        public virtual Boolean IsInTurnOver
          {
            get
              {
                return _isInTurnOver;
              }
            
            set
              {
                this.SetProperty(ref _isInTurnOver, Names.IsInTurnOver, value);
              }
          }
        
        
        /// <summary>
        /// IntracomStatus is a nullable Int16 like TaxType, so null is separate from 0.
        /// </summary>
        public virtual Nullable< Int16 > IntracomStatus
          {
            get
              {
                return _intracomStatus;
              }
            
            set
              {
                this.SetProperty(ref _intracomStatus, Names.IntracomStatus, value);
              }
          }
        
        
        public virtual Boolean IsIntrastat
          {
            get
              {
                return _isIntrastat;
              }
            
            set
              {
                this.SetProperty(ref _isIntrastat, Names.IsIntrastat, value);
              }
          }
        
        
        /// <summary>
        /// The four *Field strings are plain text values, stored and returned unchanged by this
        /// class.
        /// </summary>
        public virtual String BaseInvoiceField
          {
            get
              {
                return _baseInvoiceField;
              }
            
            set
              {
                this.SetProperty(ref _baseInvoiceField, Names.BaseInvoiceField, value);
              }
          }
        
        
        public virtual String TaxInvoiceField
          {
            get
              {
                return _taxInvoiceField;
              }
            
            set
              {
                this.SetProperty(ref _taxInvoiceField, Names.TaxInvoiceField, value);
              }
          }
        
        
        public virtual String BaseCreditNoteField
          {
            get
              {
                return _baseCreditNoteField;
              }
            
            set
              {
                this.SetProperty(ref _baseCreditNoteField, Names.BaseCreditNoteField, value);
              }
          }
        
        
        public virtual String TaxCreditNoteField
          {
            get
              {
                return _taxCreditNoteField;
              }
            
            set
              {
                this.SetProperty(ref _taxCreditNoteField, Names.TaxCreditNoteField, value);
              }
          }
        
        
        /// <summary>
        /// GLAccountValidPrefix is stored as text. No account is checked against it anywhere in
        /// this class.
        /// </summary>
        public virtual String GLAccountValidPrefix
          {
            get
              {
                return _gLAccountValidPrefix;
              }
            
            set
              {
                this.SetProperty(ref _gLAccountValidPrefix, Names.GLAccountValidPrefix, value);
              }
          }
        
        
        /// <summary>
        /// Description is stored raw here, and DescriptionLocalized resolves the display value from
        /// it.
        /// </summary>
        public virtual String Description
          {
            get
              {
                return _description;
              }
            
            set
              {
                this.SetProperty(ref _description, Names.Description, value);
              }
          }
        
        
        /// <summary>
        /// TreeLibDesc is another of the five localized properties. TreeLevel, above it, is not
        /// localized.
        /// </summary>
        public virtual String TreeLibDesc
          {
            get
              {
                return _treeLibDesc;
              }
            
            set
              {
                this.SetProperty(ref _treeLibDesc, Names.TreeLibDesc, value);
              }
          }
        
       
        /// <summary>
        /// The three enum-typed computation and input settings come from the OM namespace.
        /// InputType is mandatory, while BaseCompute and TaxCompute are not listed in
        /// MandatoryField.
        /// </summary>
        public virtual Obdalin.CYTELIO.OM.BaseComputation BaseCompute
          {
            get
              {
                return _baseCompute;
              }
            
            set
              {
                this.SetProperty(ref _baseCompute, Names.BaseCompute, value);
              }
          }
        
       
        public virtual Obdalin.CYTELIO.OM.TaxComputation TaxCompute
          {
            get
              {
                return _taxCompute;
              }
            
            set
              {
                this.SetProperty(ref _taxCompute, Names.TaxCompute, value);
              }
          }
        
       
        public virtual Obdalin.CYTELIO.OM.InputOperationType InputType
          {
            get
              {
                return _inputType;
              }
            
            set
              {
                this.SetProperty(ref _inputType, Names.InputType, value);
              }
          }
        
        
        /// <summary>
        /// Community is Int16 here and is declared mandatory with typeof(short).
        /// </summary>
        public virtual Int16 Community
          {
            get
              {
                return _community;
              }
            
            set
              {
                this.SetProperty(ref _community, Names.Community, value);
              }
          }
        
        
        /// <summary>
        /// The IsHidden, IsLocked and IsCustomized flags are stored like the other booleans and
        /// default to false.
        /// </summary>
        public virtual Boolean IsHidden
          {
            get
              {
                return _isHidden;
              }
            
            set
              {
                this.SetProperty(ref _isHidden, Names.IsHidden, value);
              }
          }
        
        
        public virtual Boolean IsLocked
          {
            get
              {
                return _isLocked;
              }
            
            set
              {
                this.SetProperty(ref _isLocked, Names.IsLocked, value);
              }
          }
        
        
        public virtual Boolean IsCustomized
          {
            get
              {
                return _isCustomized;
              }
            
            set
              {
                this.SetProperty(ref _isCustomized, Names.IsCustomized, value);
              }
          }
        
        
        public virtual Boolean IsInAnnualVatList
          {
            get
              {
                return _isInAnnualVatList;
              }
            
            set
              {
                this.SetProperty(ref _isInAnnualVatList, Names.IsInAnnualVatList, value);
              }
          }
        
        
        public virtual Boolean IsVatInCashBookOrPrincipalJournal
          {
            get
              {
                return _isVatInCashBookOrPrincipalJournal;
              }
            
            set
              {
                this.SetProperty(ref _isVatInCashBookOrPrincipalJournal, Names.IsVatInCashBookOrPrincipalJournal, value);
              }
          }
        
        
        public virtual Boolean IsInvertedBehavior
          {
            get
              {
                return _isInvertedBehavior;
              }
            
            set
              {
                this.SetProperty(ref _isInvertedBehavior, Names.IsInvertedBehavior, value);
              }
          }
        
        
        public virtual Boolean IsVatConsistency
          {
            get
              {
                return _isVatConsistency;
              }
            
            set
              {
                this.SetProperty(ref _isVatConsistency, Names.IsVatConsistency, value);
              }
          }
        
        
        /// <summary>
        /// IdentificationCode is stored as plain text and is not among the localized properties.
        /// </summary>
        public virtual String IdentificationCode
          {
            get
              {
                return _identificationCode;
              }
            
            set
              {
                this.SetProperty(ref _identificationCode, Names.IdentificationCode, value);
              }
          }
        
        
        /// <summary>
        /// Note is one of the five localized properties, and NoteLocalized resolves its display
        /// value.
        /// </summary>
        public virtual String Note
          {
            get
              {
                return _note;
              }
            
            set
              {
                this.SetProperty(ref _note, Names.Note, value);
              }
          }
        
        
        /// <summary>
        /// IsMoss is the last scalar of the main block; InvoiceNote follows after the navigation
        /// properties.
        /// </summary>
        public virtual Boolean IsMoss
          {
            get
              {
                return _isMoss;
              }
            
            set
              {
                this.SetProperty(ref _isMoss, Names.IsMoss, value);
              }
          }


        /// <summary>
        /// The five property keys that have localized values, built as a new array on each read.
        /// The entries are in the same order as LocalizedColumns, so the nth property lines up with
        /// the nth column; reordering or extending one array without the other breaks that
        /// alignment.
        /// </summary>
        public virtual string[] LocalizedProperties
            {
              get
              {
                return new string[]{Names.Code, Names.Note, Names.TreeLibDesc, Names.Description, Names.InvoiceNote};
              }
            }
        
        /// <summary>
        /// Column names in LocData matching LocalizedProperties position by position: Code with
        /// Code, Note with bigstring0, TreeLibDesc with string1, Description with largestring0, and
        /// InvoiceNote with largestring1.
        /// </summary>
        public virtual string[] LocalizedColumns
            {
              get
              {
                return new string[]{LocData.Names.Code, LocData.Names.bigstring0, LocData.Names.string1, LocData.Names.largestring0, LocData.Names.largestring1 };
              }
            }    
            

        /// <summary>
        /// Lists the four fields this type declares as mandatory, each with a name, a CLR type and
        /// an empty third argument. A new list is built on every read, so callers cannot change the
        /// shared result.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
          {
            get {

          // The names are written as literals rather than through Names, so renaming one of these
          // properties means editing both places. The types match the property types (DateTime,
          // InputOperationType, and short for Int16).
          return new List<MandatoryField>()
          {
            new MandatoryField("ValidFrom", typeof(DateTime), ""),
            new MandatoryField("ValidTo", typeof(DateTime), ""),
            new MandatoryField("InputType", typeof(InputOperationType), ""),
            new MandatoryField("Community", typeof(short), "")
          };
            }
            
          }
        
        
        /// <summary>
        /// Computed display value, marked DbIgnore like the navigation properties. It passes the
        /// Code key and the raw Code value to GetLocalizedValue and has no setter of its own.
        /// </summary>
        [DbIgnore()]
        public string CodeLocalized
            {
              get{
                // The key given here must match the entry in LocalizedProperties for the lookup
                // and its column to correspond.
                return GetLocalizedValue(Names.Code, Code);
              }
            }
        
        /// <summary>
        /// Same pattern for Note, keyed by Names.Note.
        /// </summary>
        [DbIgnore()]
        public string NoteLocalized
            {
              get{
                return GetLocalizedValue(Names.Note, Note);
              }
            }
        
        /// <summary>
        /// Same pattern for TreeLibDesc, whose column in LocalizedColumns is string1.
        /// </summary>
        [DbIgnore()]
        public string TreeLibDescLocalized
            {
              get{
                return GetLocalizedValue(Names.TreeLibDesc, TreeLibDesc);
              }
            }
        
        /// <summary>
        /// Same pattern for Description, whose column in LocalizedColumns is largestring0.
        /// </summary>
        [DbIgnore()]
        public string DescriptionLocalized
            {
              get{
                return GetLocalizedValue(Names.Description, Description);
              }
            }
        
        
        
        /// <summary>
        /// Link to a parent Vat, described for serialization and metadata by the Parent_Id column.
        /// Reading goes through Bind with the current Parent_Id; writing goes through Set, whose
        /// callback stores the id.
        /// </summary>
        [DbIgnore()]
        [ObdaLinSerializeCustomDisplay(Name = "Parent", ReferenceField = "Parent_Id")]        [MetaInfo(PropertyName="Parent", ColumnId="Parent_Id", PropertyType="Vat")]
        public Obdalin.CYTELIO.OM.Accounting.Vat Parent
          {
            get
              {
                // Hands Bind both the cache field by ref and the current Parent_Id, so the object
                // returned follows whatever id Parent_Id holds at the time of the call.
                return this.Bind(ref _parent, Parent_Id);
              }
            
            set
              {
                // The callback receives a Guid and assigns it to Parent_Id, so the column changes
                // through its own SetProperty-based setter rather than by writing _parent_Id
                // directly.
                this.Set(ref _parent, value, p => Parent_Id = p);
              }
          }
        
        /// <summary>
        /// A second self-reference to another Vat, stored in the Vat_Id column and built the same
        /// way as Parent, but without the serialization display attribute that Parent carries.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName="ChildVat", ColumnId="Vat_Id", PropertyType="Vat")]
        public Obdalin.CYTELIO.OM.Accounting.Vat ChildVat
          {
            get
              {
                return this.Bind(ref _childVat, Vat_Id);
              }
            
            set
              {
                this.Set(ref _childVat, value, p => Vat_Id = p);
              }
          }
        
        /// <summary>
        /// First of four central account type links. All four share the CentralAccountType type and
        /// differ only in which id column they bind and write.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName="CentralAccountType", ColumnId="CentralAccountType_Id", PropertyType="CentralAccountType")]
        public Obdalin.CYTELIO.OM.Accounting.CentralAccountType CentralAccountType
          {
            get
              {
                // Uses CentralAccountType_Id, so changing that id alters what the next read
                // returns.
                return this.Bind(ref _centralAccountType, CentralAccountType_Id);
              }
            
            set
              {
                this.Set(ref _centralAccountType, value, p => CentralAccountType_Id = p);
              }
          }
        
        /// <summary>
        /// Second slot, bound to CentralAccountType2_Id.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName="CentralAccountType2", ColumnId="CentralAccountType2_Id", PropertyType="CentralAccountType")]
        public Obdalin.CYTELIO.OM.Accounting.CentralAccountType CentralAccountType2
          {
            get
              {
                return this.Bind(ref _centralAccountType2, CentralAccountType2_Id);
              }
            
            set
              {
                this.Set(ref _centralAccountType2, value, p => CentralAccountType2_Id = p);
              }
          }
        
        /// <summary>
        /// Third slot, bound to CentralAccountType3_Id.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName="CentralAccountType3", ColumnId="CentralAccountType3_Id", PropertyType="CentralAccountType")]
        public Obdalin.CYTELIO.OM.Accounting.CentralAccountType CentralAccountType3
          {
            get
              {
                return this.Bind(ref _centralAccountType3, CentralAccountType3_Id);
              }
            
            set
              {
                this.Set(ref _centralAccountType3, value, p => CentralAccountType3_Id = p);
              }
          }
        
        /// <summary>
        /// Fourth slot, bound to CentralAccountType4_Id.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName="CentralAccountType4", ColumnId="CentralAccountType4_Id", PropertyType="CentralAccountType")]
        public Obdalin.CYTELIO.OM.Accounting.CentralAccountType CentralAccountType4
          {
            get
              {
                return this.Bind(ref _centralAccountType4, CentralAccountType4_Id);
              }
            
            set
              {
                this.Set(ref _centralAccountType4, value, p => CentralAccountType4_Id = p);
              }
          }
        
        /// <summary>
        /// Folder link. Its setter can reach the internal Folder_Id setter because the callback
        /// runs inside this class.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName="Folder", ColumnId="Folder_Id", PropertyType="Folder")]
        public Obdalin.CYTELIO.OM.Folder Folder
          {
            get
              {
                return this.Bind(ref _folder, Folder_Id);
              }
            
            set
              {
                // Unlike the other Set calls, this one passes an extra true argument, so its
                // behaviour may differ from the other navigation setters.
                this.Set(ref _folder, value, p => Folder_Id = p, true);
              }
          }
        

        /// <summary>
        /// One-to-many link. The metadata marks it as a list of GLTrans whose Vat_Id column refers
        /// back to this object's Id.
        /// </summary>
        [DbIgnore()]
        [MetaInfo(PropertyName="GLTransactions", IsList=true, PropertyType="GLTrans", ReferenceColumn="Vat_Id", ColumnId="Id")]
        public virtual IList< Obdalin.CYTELIO.OM.Accounting.GLTrans > GLTransactions
          {
            get
              {
                // Binds by filtering GLTrans on its Vat_Id key against this object's Id, the
                // opposite direction from Bind, which resolves an id held on this row.
                return this.BindList(ref _gLTransactions, GLTrans.Names.Vat_Id, Id);
              }
            
            set
              {
                // Replaces the list through SetList rather than assigning the field, keeping list
                // writes on the same helper path as the reads.
                this.SetList(ref _gLTransactions, value);
              }
          }
        
        
        /// <summary>
        /// A plain scalar despite its position after the navigation properties, and the fifth entry
        /// in LocalizedProperties.
        /// </summary>
        public virtual string InvoiceNote
          {
            get
              {
                return _invoiceNote;
              }
            
            set
              {
                this.SetProperty(ref _invoiceNote, Names.InvoiceNote, value);
              }
          }
        
        
        /// <summary>
        /// Display value for InvoiceNote, keyed by Names.InvoiceNote, the same key listed in
        /// LocalizedProperties.
        /// </summary>
        [DbIgnore()]
        public string InvoiceNoteLocalized
            {
              get{
                return GetLocalizedValue(Names.InvoiceNote, InvoiceNote);
              }
            }
          
        
        /// <summary>
        /// Get all sub Codes and names for codes
        /// </summary>
        public override IDictionary<String, String> GetSubCodes()
        {    
          // Builds one descriptor per outgoing link, six in all, and asks GetSubCode to resolve
          // the linked codes for this object's Id. Each descriptor names the column on this row,
          // the target type, the target column "Id" and the field to return.
          List<Obdalin.CYTELIO.OM.SubPropertyInfo> properties = new List<Obdalin.CYTELIO.OM.SubPropertyInfo>();
    
          // Parent descriptor: Parent_Id on this row is matched to Id on a Vat, and that Vat's
          // Code is returned under the name Parent.
          properties.Add(new SubPropertyInfo()
                           {
                              FieldReturn = Vat.Names.Code,
                              ObjectPropertyType = typeof(Vat),
                              PropertyReferenceFrom = Vat.Names.Parent_Id,
                              PropertyReferenceTo = "Id",
                              PropertyName = "Parent"
                           });

          // Child descriptor: Vat_Id is matched to Id on another Vat and returns its Code. Its
          // PropertyName is written "childVat", which is the label this entry carries in the
          // result.
          properties.Add(new SubPropertyInfo()
                           {
                              FieldReturn = Vat.Names.Code,
                              ObjectPropertyType = typeof(Vat),
                              PropertyReferenceFrom = Vat.Names.Vat_Id,
                              PropertyReferenceTo = "Id",
                              PropertyName = "childVat"
                           });

          // First of four CentralAccountType descriptors. Each returns
          // CentralAccountType.Names.Code and differs only in the id column and property name.
          properties.Add(new SubPropertyInfo()
                           {
                              FieldReturn = Obdalin.CYTELIO.OM.Accounting.CentralAccountType.Names.Code,
                              ObjectPropertyType = typeof(CentralAccountType),
                              PropertyReferenceFrom = Vat.Names.CentralAccountType_Id,
                              PropertyReferenceTo = "Id",
                              PropertyName = "CentralAccountType"
                           });

          // Same as above, for the CentralAccountType2_Id column.
          properties.Add(new SubPropertyInfo()
                           {
                              FieldReturn = Obdalin.CYTELIO.OM.Accounting.CentralAccountType.Names.Code,
                              ObjectPropertyType = typeof(CentralAccountType),
                              PropertyReferenceFrom = Vat.Names.CentralAccountType2_Id,
                              PropertyReferenceTo = "Id",
                              PropertyName = "CentralAccountType2"
                           });

          // Same as above, for the CentralAccountType3_Id column.
          properties.Add(new SubPropertyInfo()
                           {
                              FieldReturn = Obdalin.CYTELIO.OM.Accounting.CentralAccountType.Names.Code,
                              ObjectPropertyType = typeof(CentralAccountType),
                              PropertyReferenceFrom = Vat.Names.CentralAccountType3_Id,
                              PropertyReferenceTo = "Id",
                              PropertyName = "CentralAccountType3"
                           });

          // Same as above, for the CentralAccountType4_Id column. Folder and GLTransactions get no
          // descriptor, so no codes are looked up for them here.
          properties.Add(new SubPropertyInfo()
                           {
                              FieldReturn = Obdalin.CYTELIO.OM.Accounting.CentralAccountType.Names.Code,
                              ObjectPropertyType = typeof(CentralAccountType),
                              PropertyReferenceFrom = Vat.Names.CentralAccountType4_Id,
                              PropertyReferenceTo = "Id",
                              PropertyName = "CentralAccountType4"
                           });

          // Passes this object's Id and the six descriptors to the generic GetSubCode for Vat, and
          // returns its dictionary as the result.
          return GetSubCode<Vat>(this.Id, properties);
          
        }
    }
}
