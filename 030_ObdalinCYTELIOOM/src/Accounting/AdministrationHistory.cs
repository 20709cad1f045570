/*
 * Holds one history record with a folder key, a from and a to book period, a short DocumentType,
 * an optional year, two optional amounts, two file names and four flags. Scalars go through
 * SetProperty under keys from Names. Folder, BookPeriodFrom and BookPeriodTo are read lazily
 * through Bind from their keys and written through Set with a lambda that writes the key back.
 * Four child lists are loaded by BindList on their AdministrationHistory_Id column against this
 * record's Id, and GetMappings declares all four with delete-orphan cascade. GetSubCodes resolves
 * only the folder's Code.
 */
namespace Obdalin.CYTELIO.OM.Accounting
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Web.ModelBinding;

    public class AdministrationHistory : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        #region Properties

        /// <summary>
        /// Each entry pairs a list key from Names with the child type and the child's
        /// AdministrationHistory_Id key, the same column the matching list getter passes to
        /// BindList; all four entries use Cascade.AllDeleteOrphan, and the list is rebuilt on each
        /// call.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            return new List<MapItem>
            {
                new MapItem(Names.VatErrorHistories, typeof(VatErrorHistory), VatErrorHistory.Names.AdministrationHistory_Id, Cascade.AllDeleteOrphan, true, true),
                new MapItem(Names.VatStatementLists, typeof(VatStatementList), VatStatementList.Names.AdministrationHistory_Id, Cascade.AllDeleteOrphan, true, true),
                new MapItem(Names.VatIntracomLists, typeof(VatIntracomList), VatIntracomList.Names.AdministrationHistory_Id, Cascade.AllDeleteOrphan, true, true),
                new MapItem(Names.VatAnnualLists, typeof(VatAnnualList), VatAnnualList.Names.AdministrationHistory_Id, Cascade.AllDeleteOrphan, true, true),
            };
        }

        /// <summary>
        /// Key strings shared by the setters, GetMappings and GetSubCodes. BookPeriodFrom_Id and
        /// BookPeriodTo_Id are separate keys even though both point at BookPeriod records.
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
            public static string BookPeriodFrom_Id { get { return "BookPeriodFrom_Id"; } }
            public static string BookPeriodTo_Id { get { return "BookPeriodTo_Id"; } }
            public static string DocumentType { get { return "DocumentType"; } }
            public static string RelatedYear { get { return "RelatedYear"; } }
            public static string Amount { get { return "Amount"; } }
            public static string AmountVAT { get { return "AmountVAT"; } }
            public static string FileName { get { return "FileName"; } }
            public static string AcknowledgmentFileName { get { return "AcknowledgmentFileName"; } }
            public static string IsDefault { get { return "IsDefault"; } }
            public static string IsOfficial { get { return "IsOfficial"; } }
            public static string IsTemporary { get { return "IsTemporary"; } }
            public static string IsAddedByUser { get { return "IsAddedByUser"; } }

            public static string Folder { get { return "Folder"; } }
            public static string BookPeriodFrom { get { return "BookPeriodFrom"; } }
            public static string BookPeriodTo { get { return "BookPeriodTo"; } }
            public static string VatAnnualLists { get { return "VatAnnualLists"; } }
            public static string VatIntracomLists { get { return "VatIntracomLists"; } }
            public static string VatStatementLists { get { return "VatStatementLists"; } }
            public static string VatErrorHistories { get { return "VatErrorHistories"; } }

        }

        private int _version;
        /// <summary>
        /// As with every scalar here, the setter passes the field by reference, its key and the
        /// value to SetProperty rather than assigning the field.
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }

        private DateTime? _modified;
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        private Guid _modifiedBy;
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }
        private DateTime? _created;
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        private Guid _createdBy;
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        private Guid _folder_Id;
        public virtual Guid Folder_Id
        {
            // Once a Folder object is held, its Id is returned instead of the stored key.
            get => _folder == null ? _folder_Id : _folder.Id;
            // Only code in this assembly can write the key. If a Folder is held, the getter keeps
            // returning that folder's Id: with a held folder whose Id is A, writing B leaves
            // Folder_Id reading A until the held folder is replaced.
            internal set
            {
                SetProperty(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        private Guid _bookPeriodFrom_Id;
        public virtual Guid BookPeriodFrom_Id
        {
            get { return _bookPeriodFrom_Id; }
            set { SetProperty(ref _bookPeriodFrom_Id, Names.BookPeriodFrom_Id, value); }
        }

        private Guid _bookPeriodTo_Id;
        public virtual Guid BookPeriodTo_Id
        {
            get { return _bookPeriodTo_Id; }
            set { SetProperty(ref _bookPeriodTo_Id, Names.BookPeriodTo_Id, value); }
        }

        /// <summary>
        /// Stored as a short, and MandatoryField declares it with typeof(short) to match.
        /// </summary>
        private short _documentType;
        public virtual short DocumentType
        {
            get { return _documentType; }
            set { SetProperty(ref _documentType, Names.DocumentType, value); }
        }

        /// <summary>
        /// Nullable, unlike DocumentType. The class sets no initial value, so a new record reads
        /// null here and in Amount and AmountVAT.
        /// </summary>
        private int? _relatedYear;
        public virtual int? RelatedYear
        {
            get { return _relatedYear; }
            set { SetProperty(ref _relatedYear, Names.RelatedYear, value); }
        }

        private decimal? _amount;
        public virtual decimal? Amount
        {
            get { return _amount; }
            set { SetProperty(ref _amount, Names.Amount, value); }
        }

        private decimal? _amountVAT;
        public virtual decimal? AmountVAT
        {
            get { return _amountVAT; }
            set { SetProperty(ref _amountVAT, Names.AmountVAT, value); }
        }

        private string _fileName;
        public virtual string FileName
        {
            get { return _fileName; }
            set { SetProperty(ref _fileName, Names.FileName, value); }
        }

        private string _acknowledgmentFileName;
        public virtual string AcknowledgmentFileName
        {
            get { return _acknowledgmentFileName; }
            set { SetProperty(ref _acknowledgmentFileName, Names.AcknowledgmentFileName, value); }
        }

        /// <summary>
        /// The four flags start as false on a new record, since the class gives them no initial
        /// value.
        /// </summary>
        private bool _isDefault;
        public virtual bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, Names.IsDefault, value); }
        }

        private bool _isOfficial;
        public virtual bool IsOfficial
        {
            get { return _isOfficial; }
            set { SetProperty(ref _isOfficial, Names.IsOfficial, value); }
        }

        private bool _isTemporary;
        public virtual bool IsTemporary
        {
            get { return _isTemporary; }
            set { SetProperty(ref _isTemporary, Names.IsTemporary, value); }
        }

        private bool _isAddedByUser;
        public virtual bool IsAddedByUser
        {
            get { return _isAddedByUser; }
            set { SetProperty(ref _isAddedByUser, Names.IsAddedByUser, value); }
        }
        /// <summary>
        /// DocumentType is the only mandatory field; the list is built fresh on each read, so
        /// changes made to it are lost.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>{new MandatoryField(Names.DocumentType, typeof(short)),
                                                };
            }
        }
        private Folder _folder;
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = "Folder")]
        public Folder Folder
        {
            // GetLocalFolder's result is kept in _folder, so once it is non-null neither lookup
            // runs again and Folder_Id returns that folder's Id.
            get
            {
                // The local folder when Folder_Id is empty or names it; else bound from Folder_Id.
                if (_folder == null) _folder = DataProviderUtilities.GetLocalFolder(_folder_Id);
                return _folder ?? Bind(ref _folder, _folder_Id);
            }
            internal set
            {
                // Set is given a lambda that writes Folder_Id through its internal setter, so the
                // stored key can follow the assigned folder.
                Set(ref _folder, value, p => Folder_Id = p, false);
            }
        }

        private BookPeriod _bookPeriodFrom;
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "BookPeriodFrom", ReferenceField = "BookPeriodFrom_Id")]
        [MetaInfo(PropertyName = "BookPeriodFrom", ColumnId = "BookPeriodFrom_Id", PropertyType = "BookPeriod")]
        public BookPeriod BookPeriodFrom
        {
            get
            {
                // Bind reads the period from BookPeriodFrom_Id. The two period references share
                // the BookPeriod type but have separate fields and keys, so reading one never
                // fills the other.
                return Bind(ref _bookPeriodFrom, BookPeriodFrom_Id, false);
            }
            set
            {
                Set(ref _bookPeriodFrom, value, p => BookPeriodFrom_Id = p, false);
            }
        }

        private BookPeriod _bookPeriodTo;
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "BookPeriodTo", ReferenceField = "BookPeriodTo_Id")]
        [MetaInfo(PropertyName = "BookPeriodTo", ColumnId = "BookPeriodTo_Id", PropertyType = "BookPeriod")]
        public BookPeriod BookPeriodTo
        {
            get
            {
                return Bind(ref _bookPeriodTo, BookPeriodTo_Id, false);
            }
            set
            {
                // Assigning a period passes Set a lambda for BookPeriodTo_Id, so its key is
                // written through its own SetProperty path.
                Set(ref _bookPeriodTo, value, p => BookPeriodTo_Id = p, false);
            }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "VatAnnualLists", IsList = true, PropertyType = "VatAnnualList", ReferenceColumn = "AdministrationHistory_Id", ColumnId = "Id")]
        public virtual IList<VatAnnualList> VatAnnualLists
        {
            // Each of the four lists is loaded by BindList on the child's AdministrationHistory_Id
            // key, matched against this record's Id; each backing field is declared just after its
            // property.
            get { return BindList(ref _vatAnnualLists, VatAnnualList.Names.AdministrationHistory_Id, Id); }
            set { SetList(ref _vatAnnualLists, value); }
        }
        private IList<VatAnnualList> _vatAnnualLists;

        [DbIgnore]
        [MetaInfo(PropertyName = "VatIntracomLists", IsList = true, PropertyType = "VatIntracomList", ReferenceColumn = "AdministrationHistory_Id", ColumnId = "Id")]
        public virtual IList<VatIntracomList> VatIntracomLists
        {
            get { return BindList(ref _vatIntracomLists, VatIntracomList.Names.AdministrationHistory_Id, Id); }
            set { SetList(ref _vatIntracomLists, value); }
        }
        private IList<VatIntracomList> _vatIntracomLists;

        [DbIgnore]
        [MetaInfo(PropertyName = "VatStatementLists", IsList = true, PropertyType = "VatStatementList", ReferenceColumn = "AdministrationHistory_Id", ColumnId = "Id")]
        public virtual IList<VatStatementList> VatStatementLists
        {
            get { return BindList(ref _vatStatementLists, VatStatementList.Names.AdministrationHistory_Id, Id); }
            set { SetList(ref _vatStatementLists, value); }
        }
        private IList<VatStatementList> _vatStatementLists;

        [DbIgnore]
        [MetaInfo(PropertyName = "VatErrorHistories", IsList = true, PropertyType = "VatErrorHistory", ReferenceColumn = "AdministrationHistory_Id", ColumnId = "Id")]
        public virtual IList<VatErrorHistory> VatErrorHistories
        {
            get { return BindList(ref _vatErrorHistories, VatErrorHistory.Names.AdministrationHistory_Id, Id); }
            set { SetList(ref _vatErrorHistories, value); }
        }
        private IList<VatErrorHistory> _vatErrorHistories;
        #endregion

        /// <summary>
        /// Copies Id and every stored scalar and key, so the copy stands for the same record. The
        /// held Folder, both periods and the four child lists stay empty in the copy, whose getters
        /// go to GetLocalFolder, Bind or BindList again when read.
        /// </summary>
        public AdministrationHistory CloneObject()
        {
            // Folder_Id is read through its getter, so a held Folder's Id is copied.
            return new AdministrationHistory
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Folder_Id = Folder_Id,
                BookPeriodFrom_Id = BookPeriodFrom_Id,
                BookPeriodTo_Id = BookPeriodTo_Id,
                DocumentType = DocumentType,
                RelatedYear = RelatedYear,
                Amount = Amount,
                AmountVAT = AmountVAT,
                FileName = FileName,
                AcknowledgmentFileName = AcknowledgmentFileName,
                IsDefault = IsDefault,
                IsOfficial = IsOfficial,
                IsTemporary = IsTemporary,
                IsAddedByUser = IsAddedByUser,
            };
        }

        /// <summary>
        /// Only the folder reference is described: it follows Folder_Id to the folder's Id and asks
        /// for its Code, and the book period keys are not listed. The one-entry list and this
        /// record's Id go to GetSubCode, whose dictionary is returned.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var properties = new List<SubPropertyInfo>
            {
                {
                    new SubPropertyInfo()
                    {
                        FieldReturn = Folder.Names.Code,
                        ObjectPropertyType = typeof(Folder),
                        PropertyReferenceFrom = Names.Folder_Id,
                        PropertyReferenceTo = "Id",
                        PropertyName = "Folder"
                    }
                }
            };
            return GetSubCode<AdministrationHistory>(Id, properties);

        }
    }
}
