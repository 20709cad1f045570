using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// OM for table ALTemplate
    /// </summary>
    public class ALTemplate : Obdalin.CYTELIO.OM.Accounting.Template
    {
        #region Properties
        //Private variables for M to N
        private IList<ALTemplateBooking> _aLTemplateBookings;
        #region Override methods

        internal override IList<MapItem> GetMappings()
        {
            // Extends the base mappings rather than replacing them. A null base result is replaced
            // with an empty list first.
            IList<MapItem> maps = base.GetMappings();
            if (maps == null)
            {
                maps = new List<MapItem>();
            }
            // Bookings are linked through their ALTemplate_Id column.
            maps.Add(new MapItem(Names.ALTemplateBookings, typeof(ALTemplateBooking), ALTemplateBooking.Names.ALTemplate_Id, Cascade.AllDeleteOrphan, true, true));
            return maps;
        }
        #endregion
        /// <summary>
        /// Type AL
        /// </summary>
        public const string TemplateType = "A";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ALTemplate"/> class.
        /// </summary>
        public ALTemplate()
        {
            IType = TemplateType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ALTemplate"/> class.
        /// </summary>
        /// <param name="state">Status initializing new instance</param>
        internal ALTemplate(ResultState state = ResultState.None)
        {
            // This constructor is reachable only inside the assembly. With no arguments, new
            // ALTemplate() picks the public constructor, because overload resolution prefers the
            // one that needs no default argument.
            BeginBinding(state);
            IType = TemplateType;
        }

        #endregion

        #region Foreign Key Objects

        /// <summary>
        /// The ALTemplateBookings object
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ALTemplateBookings", IsList = true, PropertyType = "ALTemplateBooking", ReferenceColumn = "ALTemplate_Id", ColumnId = "Id")]
        public virtual IList<ALTemplateBooking> ALTemplateBookings
        {
            // Loaded lazily: the bookings whose ALTemplate_Id equals this template's Id.
            get { return BindList(ref _aLTemplateBookings, ALTemplateBooking.Names.ALTemplate_Id, this.Id, false, null, Names.ALTemplateBookings); }
            set { SetList(ref _aLTemplateBookings, value, false, Names.ALTemplateBookings); }
        }
        #endregion

        #region Clone

        /// <summary>
        /// Return a clone object of this Object
        /// </summary>
        /// <returns>The clone object</returns>
        public new ALTemplate CloneObject()
        {
            // This hides Template.CloneObject with new instead of overriding it, so a call through
            // a Template reference runs the base version. The bookings list is not copied. IType
            // is copied over the value the constructor set.
            return new ALTemplate()
                {
                        Id = this.Id,
                        Version = this.Version,
                        Modified = this.Modified,
                        ModifiedBy = this.ModifiedBy,
                        Created = this.Created,
                        CreatedBy = this.CreatedBy,
                        Folder_Id = this.Folder_Id,
                        Customer_Id = this.Customer_Id,
                        Supplier_Id = this.Supplier_Id,                       
                        GLTemplate_Id = this.GLTemplate_Id,
                        Currency_Id = this.Currency_Id,
                        IType = this.IType,
                        Code = this.Code,
                        Name = this.Name,
                        JournalType = this.JournalType,
                        Order = this.Order,
                        Counter = this.Counter,
                        MemoType = this.MemoType,
                        Memo = this.Memo,
                        IsHidden = this.IsHidden,                        
                };
        }
        #endregion

        #region Names
        /// <summary>
        /// Contains some strings which equals to properties' names of ALTemplate<br />
        /// This pattern allows binding method.DataBind(object entity, DataRow dr)<br />
        /// in ObdaLin.CYTELIO.DAL.DataProvider runs faster.
        /// </summary>
        public new class Names : Template.Names
        {
            /// <summary>
            /// ALTemplateBookings
            /// </summary>
            public static string ALTemplateBookings { get { return "ALTemplateBookings"; } }

        }
        #endregion
    }
}
