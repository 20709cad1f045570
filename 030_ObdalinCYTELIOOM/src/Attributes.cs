using System;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// AllowMultiple = true means an enum can carry several EnumProperty entries, each with its own
    /// Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum, AllowMultiple = true)]
    public class EnumProperty : Attribute
    {
        public string Name;
    }


    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class ObdaLinSerializeIgnore : Attribute
    {

    }


    /// <summary>
    /// Put on object-valued navigation properties such as WorkingSchedule.Department, so that only
    /// the matching *_Id column is mapped.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class DbIgnore : Attribute
    {
    }

    /// <summary>
    /// Name holds the column name to use in place of the member's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class RealNameInDB : Attribute
    {
        public string Name;
    }


    /// <summary>
    /// ReferenceField names the Guid property that holds the referenced Id. For example, Department
    /// is paired with "Department_Id".
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class ObdaLinSerializeCustomDisplay : Attribute
    {
        /// <summary>
        /// The name must begin from Upper character 
        /// ex.
        /// public class FinanceLabel : OMBase { }, the Name will be 'FinanceLabel'
        /// </summary>
        public string Name { get; set; }
         
        /// <summary>
        /// Must name an existing property on the same class, such as "Position_Id".
        /// </summary>
        public string ReferenceField { get; set; }
    }



    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class MetaInfo : Attribute
    {
        /// <summary>
        /// Plain public fields default to false when the attribute does not set them.
        /// </summary>
        public bool IsReverseMapping;
        public bool IsList;

        /// <summary>
        /// This is actually property name, for example:
        ///   public FinanceLabel Label { get; set; }
        /// PropertyName here is 'Label'
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// The Guid column that holds the referenced Id. For WorkingSchedule.ForCustomer this is
        /// "ForCustomer_Id".
        /// </summary>
        public string ColumnId { get; set; }


        /// <summary>
        /// This is the 'referential' object type of this property, for example:
        ///   public Guid Label { get; set; }
        /// PropertyType here is 'Finance Label'
        /// </summary>
        public string PropertyType { get; set; }

        /// <summary>
        /// This field is using for define the 'referential' column.
        /// About this 'proeprty', and the column that it reference to.
        /// example:
        /// 
        ///    [MetaInfo(PropertyName = "Label",
        ///              ColumnId = "Finance_Label_Id",
        ///              PropertyType = "FinanceLabel",
        ///
        ///              // because FinanceLabel column Id is "Id", so this property is simply an "Id"
        ///              ReferenceColumn = "Id")]
        ///    public FinanceLabel Label { get; set; }
        /// 
        /// </summary>
        public string ReferenceColumn { get; set; }


        /// <summary>
        /// For relationship
        /// </summary>
        public string MiddleType { get; set; }


        /// <summary>
        ///  example: EntityRightByAccess
        /// MiddleType, for relationship, example:
        /// [Meta(PropertyName = "EntitlementsOfUser", 
        ///       ColumnId = "EntityRight_Id", 
        ///       PropertyType = "EntityRight", 
        ///       
        ///       // This 'MiddleType' named "EntityRightByAccess", 
        ///       // It is also responsible for map 'itself' to its subclass (EntityRightByUser, EntityRightByProfile)
        ///       // with prefix is '{MiddleType}_'
        ///       
        ///       MiddleType = "EntityRightByAccess")]
        /// public List<EntityRight> EntitlementsOfUser { get; set; } //
        /// </summary>
        public string LinkColumn { get; set; }


        /// <summary>
        /// The column name that hold 'its' Id, this is a link column to another table
        /// Example:
        ///   [Meta(PropertyName = "EntitlementsOfUser", 
        ///       ColumnId = "EntityRight_Id", 
        ///       PropertyType = "EntityRight", 
        ///       MiddleType = "EntityRightByAccess",
        ///       
        ///       // MainColumn is actually 'column name' represent for 'this current object id'
        ///       MainColumn = "EntityRight_Id")]
        /// </summary>
        public string MainColumn { get; set; }

        /// <summary>
        /// MainId is column name that represent [Right to left], example:
        ///
        ///       [Meta(PropertyName = "EntitlementsOfUser",
        ///             ColumnId = "EntityRight_Id", 
        ///             PropertyType = "EntityRight", 
        ///             MiddleType = "EntityRightByAccess",
        ///             MainColumn = "EntityRightByAccess_Id",
        ///                               ^^^^^^^^^^^^^^^^^
        ///             MainId = "EntityRightByAccess_Id")]
        ///
        /// </summary>
        public string MainId { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class CustomAttribute : Attribute
    {
        /// <summary>
        /// Both values are fixed at construction; the setters still allow them to be changed later.
        /// </summary>
        public CustomAttribute(Type type, string dbColumnName)
        {
            Type = type;
            DbColumnName = dbColumnName;
        }

        public Type Type { get; set; }
        public string DbColumnName { get; set; }
    }
    /// <summary>
    /// Attribute for columns
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
        /// <summary>
        /// Data type, inject for database to create a new table
        /// Example: for Guid [Column(DbType = "GUID")], for String [Column(DbType = "STRING(%s)")] (%s will replace by MaxLength of property)
        /// </summary>
        public string DbType { get; set; }

        /// <summary>
        /// Default is true;
        /// </summary>
        public bool AllowNull
        {
            get { return _allowNull; }
            set { _allowNull = value; }
        }
        /// <summary>
        /// The field is initialised to true, so a [Column] that omits AllowNull describes a
        /// nullable column.
        /// </summary>
        private bool _allowNull = true;

        /// <summary>
        /// Default is false;
        /// </summary>
        public bool Unique
        {
            get { return _unique; }
            set { _unique = value; }
        }
        /// <summary>
        /// Left at its default of false unless Unique = true is set explicitly.
        /// </summary>
        private bool _unique;

        public bool IsForeignKey { get; set; }
        /// <summary>
        /// Used together with IsForeignKey. FK_ReferenceColumn names the column in that referenced
        /// type.
        /// </summary>
        public Type FK_ReferenceTable { get; set; }
        public string FK_ReferenceColumn { get; set; }
    }
}
