/*
 * Data object describing one validation message: the table, column and value concerned, an error
 * type and a text description.
 */
using System.Xml.Serialization;
using System.ComponentModel;

#pragma warning disable 1591

using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM.DTO
{
    #region MVO

    public class MVO
    {
        #region Names
        /// <summary>
        /// Names returns each property's name as a string, so callers can refer to a property
        /// without writing the literal.
        /// </summary>
        public class Names
        {
            public static string Table { get { return "Table"; } }
            public static string Column { get { return "Column"; } }
            public static string Value { get { return "Value"; } }
            public static string ErrorType { get { return "ErrorType"; } }
            public static string Description { get { return "Description"; } }
        }
        #endregion Names

        #region Public Properties
        
        /// <summary>
        /// Every property is a plain auto-property with no change tracking.
        /// </summary>
        public string Table
        {
            get;
            set;
        }

        public string Column
        {
            get;
            set;
        }

        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// ErrorType is the only property not typed as string; it holds a MET value.
        /// </summary>
        public MET ErrorType
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }

        #endregion Properties

    }
    #endregion MVO
}



#pragma warning restore 1591
