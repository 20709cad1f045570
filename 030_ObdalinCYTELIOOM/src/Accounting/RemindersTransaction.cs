/*
 * Holds the reminder data for one GLTrans row: a GLTrans_Id key, decimal amounts and six nullable
 * bucket totals. It uses the same pattern as RemindersCustomer, with each column setter routed
 * through SetProperty using a name from Names and the GLTrans navigation property read through
 * Bind and assigned through Set. MandatoryField names six fields for clients to check, CloneObject
 * copies the column values, and GetSubCodes supplies no sub-codes.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// Like RemindersCustomer it takes Id from a base type, and it has no Status, Balance, level or
    /// RealCost fields.
    /// </summary>
    public class RemindersTransaction : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        /// <summary>
        /// the names of the properties of this class
        /// </summary>
        public class Names
        {
            /// <summary>
            /// These literal names go to SetProperty and MandatoryField; the bucket names here lack
            /// the Trans prefix used in RemindersCustomer, so the two classes do not share names
            /// for those fields.
            /// </summary>
            public static string Id { get { return "Id"; } }
            public static string Version { get { return "Version"; } }
            public static string Modified { get { return "Modified"; } }
            public static string ModifiedBy { get { return "ModifiedBy"; } }
            public static string Created { get { return "Created"; } }
            public static string CreatedBy { get { return "CreatedBy"; } }
            public static string Select { get { return "Select"; } }
            public static string GLTrans_Id { get { return "GLTrans_Id"; } }
            public static string Falling { get { return "Falling"; } }
            public static string Due { get { return "Due"; } }
            public static string Other { get { return "Other"; } }
            public static string DueMore90 { get { return "DueMore90"; } }
            public static string DueMore60 { get { return "DueMore60"; } }
            public static string DueMore30 { get { return "DueMore30"; } }
            public static string DueLess30 { get { return "DueLess30"; } }
            public static string FallingLess30 { get { return "FallingLess30"; } }
            public static string FallingMore30 { get { return "FallingMore30"; } }
            public static string Interest { get { return "Interest"; } }
            public static string Cost { get { return "Cost"; } }
            public static string GLTrans { get { return "GLTrans"; } }
        }

        /// <summary>
        /// Version and the audit fields use the same backing-field and SetProperty pattern as every
        /// column in this class.
        /// </summary>
        private int _version;
        /// <summary>
        /// the version of the memory object
        /// </summary>
        public virtual int Version
        { get { return _version; } set { SetProperty(ref _version, Names.Version, value); } }

        private DateTime? _modified;
        /// <summary>
        /// the date of the last modification of this object
        /// </summary>
        public virtual DateTime? Modified
        { get { return _modified; } set { SetProperty(ref _modified, Names.Modified, value); } }

        private Guid _modifiedBy;
        /// <summary>
        /// the id of the login that made the last change of this object
        /// </summary>
        public virtual Guid ModifiedBy
        { get { return _modifiedBy; } set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); } }

        private DateTime? _created;
        /// <summary>
        /// the date when this object has been created
        /// </summary>
        public virtual DateTime? Created
        { get { return _created; } set { SetProperty(ref _created, Names.Created, value); } }

        private Guid _createdBy;
        /// <summary>
        /// the id of the login that created this object
        /// </summary>
        public virtual Guid CreatedBy
        { get { return _createdBy; } set { SetProperty(ref _createdBy, Names.CreatedBy, value); } }

        /// <summary>
        /// Select is an unchecked flag, not listed in MandatoryField.
        /// </summary>
        private bool _select;
        public virtual bool Select
        { get { return _select; } set { SetProperty(ref _select, Names.Select, value); } }

        /// <summary>
        /// GLTrans_Id is the only id column here; it is mandatory and is the key the GLTrans
        /// property binds from.
        /// </summary>
        private Guid _gLTrans_Id;
        public virtual Guid GLTrans_Id
        { get { return _gLTrans_Id; } set { SetProperty(ref _gLTrans_Id, Names.GLTrans_Id, value); } }

        /// <summary>
        /// Falling, Due and Other are non-nullable and default to 0.
        /// </summary>
        private decimal _falling;
        public virtual decimal Falling
        { get { return _falling; } set { SetProperty(ref _falling, Names.Falling, value); } }

        private decimal _due;
        public virtual decimal Due
        { get { return _due; } set { SetProperty(ref _due, Names.Due, value); } }

        private decimal _other;
        public virtual decimal Other
        { get { return _other; } set { SetProperty(ref _other, Names.Other, value); } }

        /// <summary>
        /// The six buckets are Decimal?, so null stays distinct from 0, and none of them is
        /// mandatory.
        /// </summary>
        private Decimal? _dueMore90;
        public virtual Decimal? DueMore90
        { get { return _dueMore90; } set { SetProperty(ref _dueMore90, Names.DueMore90, value); } }

        private Decimal? _dueMore60;
        public virtual Decimal? DueMore60
        { get { return _dueMore60; } set { SetProperty(ref _dueMore60, Names.DueMore60, value); } }

        private Decimal? _dueMore30;
        public virtual Decimal? DueMore30
        { get { return _dueMore30; } set { SetProperty(ref _dueMore30, Names.DueMore30, value); } }

        private Decimal? _dueLess30;
        public virtual Decimal? DueLess30
        { get { return _dueLess30; } set { SetProperty(ref _dueLess30, Names.DueLess30, value); } }

        private Decimal? _fallingLess30;
        public virtual Decimal? FallingLess30
        { get { return _fallingLess30; } set { SetProperty(ref _fallingLess30, Names.FallingLess30, value); } }

        private Decimal? _fallingMore30;
        public virtual Decimal? FallingMore30
        { get { return _fallingMore30; } set { SetProperty(ref _fallingMore30, Names.FallingMore30, value); } }

        /// <summary>
        /// Interest and Cost are mandatory decimals, and there is no RealCost counterpart here.
        /// </summary>
        private decimal _interest;
        public virtual decimal Interest
        { get { return _interest; } set { SetProperty(ref _interest, Names.Interest, value); } }

        private decimal _cost;
        public virtual decimal Cost
        { get { return _cost; } set { SetProperty(ref _cost, Names.Cost, value); } }

        /// <summary>
        /// clients of this class may use this info to warn the
        /// user when mandatory fields do not have values...
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A fresh list is built on each read; only GLTrans_Id uses a literal label, and
                // the five amount labels come from the resource manager.
                return new List<MandatoryField>
                 {
                    new MandatoryField(Names.GLTrans_Id, typeof(Guid),"GLTrans"),
                    new MandatoryField(Names.Falling, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("Falling")),
                    new MandatoryField(Names.Due, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("Due")),
                    new MandatoryField(Names.Other, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("Other")),
                    new MandatoryField(Names.Interest, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("Interest")),
                    new MandatoryField(Names.Cost, typeof(decimal),ObdaLinResourceManager.Resources.GetResource("Cost")),
                 };
            }
        }

        /// <summary>
        /// The cached GLTrans is read through Bind from GLTrans_Id and assigned through Set with a
        /// callback that writes GLTrans_Id.
        /// </summary>
        private GLTrans _gLTrans;
        [DbIgnore]
        [MetaInfo(PropertyName = "GLTrans", PropertyType = "GLTrans", ColumnId = "GLTrans_Id")]
        public GLTrans GLTrans { get { return Bind(ref _gLTrans, GLTrans_Id, false, Names.GLTrans); } set { Set(ref _gLTrans, value, p => GLTrans_Id = p, false, Names.GLTrans); } }
        /// <summary>
        /// returns a clone 
        /// </summary>
        /// <returns>a clone</returns>
        public RemindersTransaction CloneObject()
        {
            // Copies Id and all column properties, but not the cached _gLTrans, so the clone
            // starts with a null cache and the copied GLTrans_Id.
            return new RemindersTransaction
            {
                Id = Id,Version = Version,Modified = Modified,ModifiedBy = ModifiedBy,Created = Created,CreatedBy = CreatedBy,Select = Select,GLTrans_Id = GLTrans_Id,Falling = Falling,Due = Due,Other = Other,DueMore90 = DueMore90,DueMore60 = DueMore60,DueMore30 = DueMore30,DueLess30 = DueLess30,FallingLess30 = FallingLess30,FallingMore30 = FallingMore30,Interest = Interest,Cost = Cost,
            };
        }

        /// <summary>
        /// Returns null rather than an empty dictionary, so any caller reading sub-codes from this
        /// type must check for null first.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }

    }
}
