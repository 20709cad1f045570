using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.DAL
{
    /// <summary>
    /// Represents the class to contain all properties of a class to be customized
    /// </summary>
    public class ClassMeta
    {
        /// <summary>
        /// Logger shared by all instances.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ClassMeta));

        /// <summary>
        /// Constructor to initialize the <see cref="CustomProperties"/>
        /// </summary>
        public ClassMeta()
        {
            // Starts with an empty list so Exists and callers do not meet a null collection.
            CustomProperties = new List<PropertyMeta>();
        }

        internal Guid Id { get; set; }
        /// <summary>
        /// Get/Set the name of the class 
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// Get/Set a collection of <see cref="PropertyMeta"/>
        /// </summary>
        public IList<PropertyMeta> CustomProperties { get; set; }

        /// <summary>
        /// Check whether a property with name propertyName exist in this class
        /// </summary>
        /// <param name="propertyName">PropertyName</param>
        public bool Exists(string propertyName)
        {
            if (CustomProperties.IsNULLOrEmpty())
                return false;

            // Matches on ColumnName with case-sensitive equality, and skips null entries.
            return CustomProperties.Any(p => p != null && p.ColumnName == propertyName);
        }
    }

    /// <summary>
    /// Store the current, inserted and deleted properties of type <see cref="PropertyMeta"/> for an entity type
    /// </summary>
    internal class ClassMetaAction
    {
        public Type EntityType { get; set; }

        public string ClassName { get; set; }

        public List<PropertyMeta> CurrentProperties { get; set; }

        public List<PropertyMeta> InsertProperties { get; set; }

        public List<PropertyMeta> DeleteProperties { get; set; }

        /// <summary>Constructor </summary>
        public ClassMetaAction(Type entityType)
        {
            EntityType = entityType;
            // EntityType must not be null, or reading FullName throws.
            ClassName = EntityType.FullName;

            // All three lists start empty so callers can add to them without null checks.
            CurrentProperties = new List<PropertyMeta>();
            InsertProperties = new List<PropertyMeta>();
            DeleteProperties = new List<PropertyMeta>();
        }
    }
}
