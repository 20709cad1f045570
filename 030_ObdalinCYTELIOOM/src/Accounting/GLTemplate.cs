/*
 * GLTemplate is the Template subclass whose IType is "G" and which forms a tree through the
 * inherited GLTemplate_Id column: Parent follows that id upward, and ChildGLTemplates lists the
 * templates whose GLTemplate_Id equals this Id. Its booking lines come through GLTemplateBookings,
 * and GetMappings declares both child collections with Cascade.AllDeleteOrphan. GetSubCodes
 * describes six referenced codes as SubPropertyInfo entries and passes them to
 * GetSubCode<Template>. CloneObject copies the scalar columns only, so the copy's navigation
 * properties load again from the copied ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Obdalin.CYTELIO.OM.Accounting
{
    /// <summary>
    /// OM for table GLTemplate
    /// </summary>
    public class GLTemplate : Template
    {

        #region Properties
        #region Override methods

        /// <summary>
        /// Builds a new list rather than extending base.GetMappings() as ALTemplate does, so the
        /// result holds exactly these two entries.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {          
                // Both collections are keyed on the same GLTemplate_Id column: bookings point at
                // their template, and child templates point at their parent.
                return new List<MapItem>
                {
                    new MapItem(Names.GLTemplateBookings, typeof(GLTemplateBooking), Template.Names.GLTemplate_Id, Cascade.AllDeleteOrphan, true, true),
                    new MapItem(Names.ChildGLTemplates, typeof (GLTemplate), Template.Names.GLTemplate_Id, Cascade.AllDeleteOrphan, true, true)                    
                };
        }
        #endregion
        /// <summary>
        /// Type Of Template GL
        /// </summary>
        public const string TemplateType = "G";

        /// <summary>
        /// Holds the Parent object once Bind has resolved it or the setter has assigned it; it is
        /// passed by ref so Bind can fill it.
        /// </summary>
        private GLTemplate _parent;

        /// <summary>
        /// Holds the ChildGLTemplates list and is passed by ref to BindList and SetList in the same
        /// way.
        /// </summary>
        private IList<GLTemplate> _childGLTemplates;

        //Private variables for M to N
        private IList<GLTemplateBooking> _gLTemplateBookings;


        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GLTemplate"/> class.
        /// </summary>
        public GLTemplate()
        {
            // new GLTemplate() resolves to this parameterless overload rather than the internal
            // one, because C# prefers the candidate with no optional parameters filled in.
            IType = TemplateType;//For template GL, IType always equals G
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GLTemplate"/> class.
        /// </summary>
        /// <param name="state">Status initializing new instance</param>
        internal GLTemplate(ResultState state = ResultState.None)
        {
            // The internal constructor is reached only when a ResultState is passed explicitly.
            // BeginBinding runs before IType is set.
            BeginBinding(state);
            IType = TemplateType;
        }

        #endregion
        #region Foreign Key Objects

        /// <summary>
        /// The Parent object
        /// </summary>
        [DbIgnore]
        [ObdaLinSerializeCustomDisplay(Name = "Parent", ReferenceField = "GLTemplate_Id")]
        [MetaInfo(PropertyName = "Parent", ColumnId = "GLTemplate_Id", PropertyType = "GLTemplate")]
        public GLTemplate Parent
        {
            // The parent is looked up by this template's own GLTemplate_Id.
            get { return Bind(ref _parent, GLTemplate_Id, false, Names.Parent); }
            // Assigning a parent writes its id back into GLTemplate_Id through the lambda, keeping
            // the key and the object in step.
            set { Set(ref _parent, value, p => GLTemplate_Id = p, false, Names.Parent); }
        }

        /// <summary>
        /// The list of ChildGLtemplates
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "ChildGLTemplates", IsList = true, PropertyType = "GLTemplate", ReferenceColumn = "GLTemplate_Id", ColumnId = "Id")]
        public virtual IList<GLTemplate> ChildGLTemplates
        {
            // Children are matched on GLTemplate_Id = this.Id, the same column Parent reads. A
            // template is therefore a child of the one its GLTemplate_Id names.
            get { return BindList(ref _childGLTemplates, Names.GLTemplate_Id, this.Id, false, null, Names.ChildGLTemplates); }
            set { SetList(ref _childGLTemplates, value, false, Names.ChildGLTemplates); }
        }

        /// <summary>
        /// The GLTemplateBookings object
        /// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "GLTemplateBookings", IsList = true, PropertyType = "GLTemplateBooking", ReferenceColumn = "GLTemplate_Id", ColumnId = "Id")]
        public virtual IList<GLTemplateBooking> GLTemplateBookings
        {
            // Bookings are filtered by their own GLTemplate_Id column against this template's Id.
            get { return BindList(ref _gLTemplateBookings, GLTemplateBooking.Names.GLTemplate_Id, this.Id, false, null, Names.GLTemplateBookings); }
            set { SetList(ref _gLTemplateBookings, value, false, Names.GLTemplateBookings); }
        }

        #endregion
        #region Sub codes

        /// <summary>
        /// Return all sub code of the current OM
        /// </summary>
        /// <returns>Return a list of subcode format {name}-{value}
        /// Example: Name-Supplier; code-Ssup001
        /// </returns>
        public override IDictionary<string, string> GetSubCodes()
        {
            // Each entry names a foreign-key column on this template, the referenced type, its
            // "Id" column, and the field whose value is returned under PropertyName.
            List<SubPropertyInfo> properties = new List<SubPropertyInfo>();
            // Reads Folder.Code through Folder_Id.
            properties.Add(new SubPropertyInfo
            {
                FieldReturn = Obdalin.CYTELIO.OM.Folder.Names.Code,
                ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Folder),
                PropertyReferenceFrom = Template.Names.Folder_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Folder"
            });
            // Reads the customer code through Customer_Id; FieldReturn comes from
            // BaseCustomer.Names while the type is Customer.
            properties.Add(new SubPropertyInfo
            {
                FieldReturn = Obdalin.CYTELIO.OM.BaseCustomer.Names.Code,
                ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Customer),
                PropertyReferenceFrom = Template.Names.Customer_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Customer"
            });
            // Reads the supplier code through Supplier_Id in the same way, via BaseSupplier.Names.
            properties.Add(new SubPropertyInfo
            {
                FieldReturn = Obdalin.CYTELIO.OM.BaseSupplier.Names.Code,
                ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Supplier),
                PropertyReferenceFrom = Template.Names.Supplier_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Supplier"
            });
            // Follows GLTemplate_Id to a Template and returns its Code under the name
            // "childGLTemplate".
            properties.Add(new SubPropertyInfo
            {
                FieldReturn = Template.Names.Code,
                ObjectPropertyType = typeof(Template),
                PropertyReferenceFrom = Template.Names.GLTemplate_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "childGLTemplate"
            });
            // Reads Currency.Code through Currency_Id.
            properties.Add(new SubPropertyInfo
            {
                FieldReturn = Obdalin.CYTELIO.OM.Currency.Names.Code,
                ObjectPropertyType = typeof(Obdalin.CYTELIO.OM.Currency),
                PropertyReferenceFrom = Template.Names.Currency_Id,
                PropertyReferenceTo = "Id",
                PropertyName = "Currency"
            });

            // Follows the same GLTemplate_Id as the "childGLTemplate" entry, this time typed as
            // GLTemplate, and reports that Code under "Parent".
            properties.Add(new SubPropertyInfo
            {
                FieldReturn = Template.Names.Code,
                ObjectPropertyType = typeof(GLTemplate),
                PropertyReferenceFrom = Template.Names.GLTemplate_Id,
                PropertyReferenceTo = "Id",
                PropertyName = Names.Parent
            });
            // Lookups run against the Template type for this template's Id and yield name-to-code
            // pairs.
            return GetSubCode<Template>(Id, properties);
        }
        #endregion
        #region Clone

        /// <summary>
        /// Return a clone object of this Object
        /// </summary>
        /// <returns>The clone object</returns>
        public new GLTemplate CloneObject()
        {
            // The _parent, _childGLTemplates and _gLTemplateBookings fields are not copied. IType
            // is copied from the source, replacing the "G" the constructor set.
            return new GLTemplate()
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
        /// Contains some strings which equals to properties' names of GLTemplate<br />
        /// This pattern allows binding method.DataBind(object entity, DataRow dr)<br />
        /// in ObdaLin.CYTELIO.DAL.DataProvider runs faster.
        /// </summary>
        public new class Names : Template.Names
        {

            /// <summary>
            /// Parent
            /// </summary>
            public static string Parent { get { return "Parent"; } }

            /// <summary>
            /// ChildGLTemplates
            /// </summary>
            public static string ChildGLTemplates { get { return "ChildGLTemplates"; } }

            /// <summary>
            /// GLTemplateBookings
            /// </summary>
            public static string GLTemplateBookings { get { return "GLTemplateBookings"; } }
        }
        #endregion

    }
}
