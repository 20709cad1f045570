/*
 * Holds one revision entry made of audit and version fields, an optional number, a date and a
 * comment. Each value is written through SetProperty with the matching name from Names. It has no
 * linked objects and does not override MandatoryField. GetSubCodes returns null, and CloneObject
 * copies every stored value into a new instance.
 */
using System.Collections.Generic;
namespace Obdalin.CYTELIO.OM.Logistics
{

    public class ItemComponentRevision : BaseOM, IHasId, IVersionOM, IAuditLog
    {


        #region Properties

        private int _version;
        private System.Nullable<System.DateTime> _modified;
        private System.Guid _modifiedBy;
        private System.Nullable<System.DateTime> _created;
        private System.Guid _createdBy;
        /// <summary>
        /// Nullable, so an unnumbered revision stays null instead of reading as 0.
        /// </summary>
        private System.Nullable<int> _number;
        /// <summary>
        /// Not nullable: an unset date is default(DateTime) rather than null, unlike Created and
        /// Modified.
        /// </summary>
        private System.DateTime _date;
        private string _comment;

        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value);}
        }

        public virtual System.Nullable<System.DateTime> Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value);}
        }

        public virtual System.Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value);}
        }

        public virtual System.Nullable<System.DateTime> Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value);}
        }

        public virtual System.Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value);}
        }

        public virtual System.Nullable<int> Number
        {
            get { return _number; }
            set { SetProperty(ref _number, Names.Number, value);}
        }

        public virtual System.DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, Names.Date, value);}
        }

        public virtual string Comment
        {
            get { return _comment; }
            set { SetProperty(ref _comment, Names.Comment, value);}
        }

        #endregion

        #region Clone

        /// <summary>
        /// All values are plain or immutable, so the clone shares nothing that could change through
        /// the original.
        /// </summary>
        public ItemComponentRevision CloneObject()
        {
            return new ItemComponentRevision
            {
                Id = this.Id,
                Version = this.Version,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Number = this.Number,
                Date = this.Date,
                Comment = this.Comment
            };
        }

        #endregion

        #region SubCodes

        /// <summary>
        /// There are no sub-codes to report.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            
            // Returns null, not an empty dictionary, so a caller must check for null before
            // reading keys or counting entries.
            return null;

        }

        #endregion

        #region Names Class

        /// <summary>
        /// Name strings passed to SetProperty; each must match its member name exactly.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }
			public static string Version { get { return "Version"; } }
			public static string Modified { get { return "Modified"; } }
			public static string ModifiedBy { get { return "ModifiedBy"; } }
			public static string Created { get { return "Created"; } }
			public static string CreatedBy { get { return "CreatedBy"; } }
			public static string Number { get { return "Number"; } }
			public static string Date { get { return "Date"; } }
			public static string Comment { get { return "Comment"; } }
        }
        #endregion
    }
}
