/*
 * Holds one dimension line that links an ALTrans to an ALDimension, with optional links to an
 * ALAccount and a parent ALAccount, plus nullable figures: quantity, percentage, unit, three
 * amounts, a date and a text. Each scalar setter passes its field to SetProperty with the matching
 * key from the nested Names class. Each relation pairs an object property with a Guid key
 * property: the getter resolves the object through Bind from the key, and the setter goes through
 * Set with a lambda that writes the key. MandatoryField declares which keys must be filled,
 * CloneObject copies the scalar state, and GetSubCodes describes how the key columns turn into
 * Code values of the records they point to.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Accounting
{
    public class ALTransactionDimension : BaseOM, IHasId, IVersionOM, IAuditLog, IHasFolderId
    {
        /// <summary>
        /// String keys, one per member, whose values equal the member names. The setters pass them
        /// to SetProperty and GetSubCodes uses them as column names, so changing a value changes
        /// the key every caller sees. Id and the relation names are listed even though Id is
        /// inherited and the relation getters pass literal strings instead of these members.
        /// </summary>
        public class Names
        {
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

            public static string ALDimension_Id
            {
                get { return "ALDimension_Id"; }
            }

            public static string ALAccount_Id
            {
                get { return "ALAccount_Id"; }
            }

            public static string ALTrans_Id
            {
                get { return "ALTrans_Id"; }
            }

            public static string ParentALAccount_Id
            {
                get { return "ParentALAccount_Id"; }
            }

            public static string Quantity
            {
                get { return "Quantity"; }
            }

            public static string Percentage
            {
                get { return "Percentage"; }
            }

            public static string Date
            {
                get { return "Date"; }
            }

            public static string Unit
            {
                get { return "Unit"; }
            }

            public static string String
            {
                get { return "String"; }
            }

            public static string Amount
            {
                get { return "Amount"; }
            }

            public static string Amount2
            {
                get { return "Amount2"; }
            }

            public static string CurrencyAmount
            {
                get { return "CurrencyAmount"; }
            }

            public static string ALDimension
            {
                get { return "ALDimension"; }
            }

            public static string ALAccount
            {
                get { return "ALAccount"; }
            }

            public static string ALTrans
            {
                get { return "ALTrans"; }
            }

            public static string ParentALAccount
            {
                get { return "ParentALAccount"; }
            }
        }

        /// <summary>
        /// Backing fields. The Guid keys start as Guid.Empty, so an unset relation key reads as
        /// Guid.Empty rather than null; the nullable figures start as null.
        /// </summary>
        int _version;

        System.DateTime? _modified;

        System.Guid _modifiedBy;

        System.DateTime? _created;

        System.Guid _createdBy;

        System.Guid _folder_Id;

        System.Guid _aLDimension_Id;

        System.Guid _aLAccount_Id;

        System.Guid _aLTrans_Id;

        System.Guid _parentALAccount_Id;

        decimal? _quantity;

        decimal? _percentage;

        System.DateTime? _date;

        decimal? _unit;

        string _string;

        decimal? _amount;

        decimal? _amount2;

        decimal? _currencyAmount;

        /// <summary>
        /// Caches for the related objects, passed by reference to Bind and Set. ParentALAccount has
        /// its own cache even though it shares the ALAccount type, so it can point to a different
        /// account from ALAccount.
        /// </summary>
        ALDimension _aLDimension;

        ALAccount _aLAccount;

        ALTrans _aLTrans;

        ALAccount _parentALAccount;

        /// <summary>
        /// Each scalar property reads its field directly and hands the field by reference, its
        /// Names key and the new value to the base class's SetProperty, so any work done on writes
        /// lives there rather than in these setters.
        /// </summary>
        public virtual int Version
        {
            get
            {
                return _version;
            }
            set
            {
                SetProperty(ref _version, Names.Version, value);
            }
        }

        public virtual System.DateTime? Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                SetProperty(ref _modified, Names.Modified, value);
            }
        }

        public virtual System.Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;
            }
            set
            {
                SetProperty(ref _modifiedBy, Names.ModifiedBy, value);
            }
        }

        public virtual System.DateTime? Created
        {
            get
            {
                return _created;
            }
            set
            {
                SetProperty(ref _created, Names.Created, value);
            }
        }

        public virtual System.Guid CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
            {
                SetProperty(ref _createdBy, Names.CreatedBy, value);
            }
        }

        /// <summary>
        /// The setter is internal, so code outside this assembly can read the folder key but not
        /// change it; CloneObject can assign it because the initializer runs inside the class.
        /// </summary>
        public virtual System.Guid Folder_Id
        {
            get
            {
                return _folder_Id;
            }
            internal set
            {
                SetProperty(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        public virtual System.Guid ALDimension_Id
        {
            get
            {
                return _aLDimension_Id;
            }
            set
            {
                SetProperty(ref _aLDimension_Id, Names.ALDimension_Id, value);
            }
        }

        public virtual System.Guid ALAccount_Id
        {
            get
            {
                return _aLAccount_Id;
            }
            set
            {
                SetProperty(ref _aLAccount_Id, Names.ALAccount_Id, value);
            }
        }

        public virtual System.Guid ALTrans_Id
        {
            get
            {
                return _aLTrans_Id;
            }
            set
            {
                SetProperty(ref _aLTrans_Id, Names.ALTrans_Id, value);
            }
        }

        public virtual System.Guid ParentALAccount_Id
        {
            get
            {
                return _parentALAccount_Id;
            }
            set
            {
                SetProperty(ref _parentALAccount_Id, Names.ParentALAccount_Id, value);
            }
        }

        public virtual decimal? Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                SetProperty(ref _quantity, Names.Quantity, value);
            }
        }

        public virtual decimal? Percentage
        {
            get
            {
                return _percentage;
            }
            set
            {
                SetProperty(ref _percentage, Names.Percentage, value);
            }
        }

        public virtual System.DateTime? Date
        {
            get
            {
                return _date;
            }
            set
            {
                SetProperty(ref _date, Names.Date, value);
            }
        }

        public virtual decimal? Unit
        {
            get
            {
                return _unit;
            }
            set
            {
                SetProperty(ref _unit, Names.Unit, value);
            }
        }

        /// <summary>
        /// Inside this class the name String means this property, so any use of the System.String
        /// type here has to be written as string or System.String.
        /// </summary>
        public virtual string String
        {
            get
            {
                return _string;
            }
            set
            {
                SetProperty(ref _string, Names.String, value);
            }
        }

        public virtual decimal? Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                SetProperty(ref _amount, Names.Amount, value);
            }
        }

        public virtual decimal? Amount2
        {
            get
            {
                return _amount2;
            }
            set
            {
                SetProperty(ref _amount2, Names.Amount2, value);
            }
        }

        public virtual decimal? CurrencyAmount
        {
            get
            {
                return _currencyAmount;
            }
            set
            {
                SetProperty(ref _currencyAmount, Names.CurrencyAmount, value);
            }
        }

        /// <summary>
        /// A new list is built on every read, so a caller that edits it does not affect later
        /// reads. ALDimension_Id and ALTrans_Id are required, each tagged with the relation its key
        /// feeds; ALAccount_Id and ParentALAccount_Id are not listed and may stay Guid.Empty. The
        /// attribute keeps the list out of serialization.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override System.Collections.Generic.List<MandatoryField> MandatoryField
        {
            get
            {
                return new System.Collections.Generic.List<MandatoryField>
			    {
				    new MandatoryField("ALDimension_Id",typeof(System.Guid),"ALDimension"),new MandatoryField("ALTrans_Id",typeof(System.Guid),"ALTrans")
			    };
            }
        }

        /// <summary>
        /// DbIgnore keeps the object out of the column set, while MetaInfo ties it to the
        /// ALDimension_Id column. The getter passes the cache and the current key to Bind. The
        /// setter passes a lambda that assigns ALDimension_Id, the only path shown for the key to
        /// follow an assigned object. The literal "ALDimension" equals Names.ALDimension and the
        /// property name, and the three must stay equal.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ALDimension", ColumnId = "ALDimension_Id", PropertyType = "ALDimension")]
        public ALDimension ALDimension
        {
            get
            {
                return Bind(ref _aLDimension, ALDimension_Id, false, "ALDimension");
            }
            set
            {
                Set(ref _aLDimension, value, p => ALDimension_Id = p, false, "ALDimension");
            }
        }

        /// <summary>
        /// Same pattern as ALDimension, keyed on ALAccount_Id with its own cache and literal name.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ALAccount", ColumnId = "ALAccount_Id", PropertyType = "ALAccount")]
        public ALAccount ALAccount
        {
            get
            {
                return Bind(ref _aLAccount, ALAccount_Id, false, "ALAccount");
            }
            set
            {
                Set(ref _aLAccount, value, p => ALAccount_Id = p, false, "ALAccount");
            }
        }

        /// <summary>
        /// Same pattern again for ALTrans_Id; this is the second key that MandatoryField requires.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ALTrans", ColumnId = "ALTrans_Id", PropertyType = "ALTrans")]
        public ALTrans ALTrans
        {
            get
            {
                return Bind(ref _aLTrans, ALTrans_Id, false, "ALTrans");
            }
            set
            {
                Set(ref _aLTrans, value, p => ALTrans_Id = p, false, "ALTrans");
            }
        }

        /// <summary>
        /// Typed ALAccount but keyed on ParentALAccount_Id and cached in _parentALAccount. Reading
        /// or setting it never touches the ALAccount cache or key, and the reverse holds too.
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ParentALAccount", ColumnId = "ParentALAccount_Id", PropertyType = "ALAccount")]
        public ALAccount ParentALAccount
        {
            get
            {
                return Bind(ref _parentALAccount, ParentALAccount_Id, false, "ParentALAccount");
            }
            set
            {
                Set(ref _parentALAccount, value, p => ParentALAccount_Id = p, false, "ParentALAccount");
            }
        }

        /// <summary>
        /// Copies only scalar and key fields, including Amount, Amount2 and CurrencyAmount. The cached
        /// related objects are not copied, so the clone reloads
        /// relations from the copied keys. The copy keeps the same Id, so it stands for the same
        /// record, not a new one.
        /// </summary>
        public ALTransactionDimension CloneObject()
        {
            return new ALTransactionDimension
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Folder_Id = this.Folder_Id,
                ALDimension_Id = this.ALDimension_Id,
                ALAccount_Id = this.ALAccount_Id,
                ALTrans_Id = this.ALTrans_Id,
                ParentALAccount_Id = this.ParentALAccount_Id,
                Quantity = this.Quantity,
                Percentage = this.Percentage,
                Date = this.Date,
                Unit = this.Unit,
                String = this.String,
                Amount = this.Amount,
                Amount2 = this.Amount2,
                CurrencyAmount = this.CurrencyAmount,
            };
        }

        /// <summary>
        /// Builds three lookups, each naming a key column on this row, the target type, the target
        /// column Id and the field to return (Code), then hands them with this row's Id to
        /// GetSubCode. ALTrans_Id is not described, so no ALTrans lookup is requested here.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            List<SubPropertyInfo> subs = new List<SubPropertyInfo>();

            SubPropertyInfo subInfo = new SubPropertyInfo();
            // ALDimension.Names names the nested type. C# resolves a simple name that is both a
            // property and its same-named type to the type when a nested type follows, so this
            // line does not call the ALDimension getter or run Bind.
            subInfo.FieldReturn = ALDimension.Names.Code;
            subInfo.ObjectPropertyType = typeof(Accounting.ALDimension);
            subInfo.PropertyReferenceFrom = Names.ALDimension_Id;
            subInfo.PropertyReferenceTo = "Id";
            subInfo.PropertyName = "ALDimension";
            subs.Add(subInfo);

            SubPropertyInfo subInfo1 = new SubPropertyInfo();
            subInfo1.FieldReturn = ALAccount.Names.Code;
            subInfo1.ObjectPropertyType = typeof(Accounting.ALAccount);
            subInfo1.PropertyReferenceFrom = Names.ALAccount_Id;
            subInfo1.PropertyReferenceTo = "Id";
            subInfo1.PropertyName = "ALAccount";
            subs.Add(subInfo1);

            SubPropertyInfo subInfo2 = new SubPropertyInfo();
            // The parent entry reuses ALAccount.Names.Code and typeof(ALAccount) but reads
            // ParentALAccount_Id and reports under ParentALAccount, which keeps it apart from the
            // ALAccount entry.
            subInfo2.FieldReturn = ALAccount.Names.Code;
            subInfo2.ObjectPropertyType = typeof(Accounting.ALAccount);
            subInfo2.PropertyReferenceFrom = Names.ParentALAccount_Id;
            subInfo2.PropertyReferenceTo = "Id";
            subInfo2.PropertyName = "ParentALAccount";
            subs.Add(subInfo2);

            // The generic argument is this class, and the lookups go in the order built above:
            // dimension, account, parent account.
            return GetSubCode<ALTransactionDimension>(Id, subs);
        }
    }
}
