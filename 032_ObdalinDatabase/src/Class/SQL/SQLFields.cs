/*
 * Describes one table column, with its name, type text, length, decimals and flags, and holds the
 * column's current value as a single string. The typed value properties all read and write that
 * same string and parse it on each read, so setting a double and then reading the string gives the
 * converted text. GetAdsType maps the type text to an AdsFieldType, and GetDefaultValue uses that
 * result with fieldLength to build a blank value of fixed width.
 */
using System.ComponentModel;
using System.Globalization;

namespace Obdalin.Database.Class.SQL {
    [Browsable(true), ReadOnly(true)]
    public class SQLFields  
    {
        /// <summary>
        /// Backing text shared by every value property; it stays null until one of the setters
        /// runs.
        /// </summary>
        private string _value;

        public string fieldName { get; set; }

        public string fieldType { get; set; }

        public int fieldDecimal { get; set; }

        public string fieldValueString
        {
            get
            {
                if(!string.IsNullOrEmpty(_value))
                {
                    return _value;
                }
                else
                {
                    return "";
                }
            }
            set { _value = value; }
        }

        public double fieldDoubleValue
        {
            get
            {
                double _dbl = 0;
                // A null or unparsable value reads as 0, so a stored 0 and a missing value look
                // the same; this parse and the setter's conversion both use the current culture.
                if (!double.TryParse(_value, out _dbl))
                {
                    return 0;
                }
                else
                {
                    return _dbl;
                }
            }
            set { _value = System.Convert.ToString(value); }
        }

        public bool? fieldBoolValue
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_value))
                {
                    return null;
                }
                else
                {

                    // Only text that Convert.ToBoolean accepts, such as "True" or "false", works
                    // here; the single space that GetDefaultValue returns for logical fields
                    // is treated as blank above.
                    return System.Convert.ToBoolean(_value);
                }
            }
            set { _value =System.Convert.ToString(value); }
        }

        public System.DateTime? fieldDateValue
        {
            get
            {
                // Goes through fieldValueString, so a null value reads as empty and gives null;
                // any other text must parse as a date under the invariant culture, or the
                // conversion throws.
                if (string.IsNullOrEmpty(fieldValueString))
                {
                    return null;
                }
                else
                {

                    return System.Convert.ToDateTime(fieldValueString, CultureInfo.InvariantCulture);
                }
            }
        }

        public bool isIdentity { get; set; }

        public bool isComputed { get; set; }

        public bool isNullable { get; set; }

        public int fieldLength { get; set; }

        public AdsFieldType GetAdsType()
        {
            if (fieldType == null) return AdsFieldType.UNKNOW;

            // Matching ignores case, so "int" and "Int" both give INTEGER; any text not listed
            // here gives UNKNOW.
            switch (fieldType.ToUpper())
            {
                case "CHAR":
                case "STRING":
                    return AdsFieldType.STRING;

                case "BOOLEAN":
                case "BOOL":
                    return AdsFieldType.LOGICAL;

                case "NUMERIC":
                case "LONG":
                case "DOUBLE":
                    return AdsFieldType.NUMERIC;

                case "INT":
                    return AdsFieldType.INTEGER;

                case "DATETIME":
                case "DATE":
                    return AdsFieldType.DATE;

                case "MEMO":
                    return AdsFieldType.MEMO;

                default:
                    return AdsFieldType.UNKNOW;
            }
        }

        /// <summary>
        /// Get the default value for the field based on the type
        /// </summary>
        /// <returns></returns>
        public string GetDefaultValue()
        {
            switch (GetAdsType())
            {
                case AdsFieldType.STRING:
                case AdsFieldType.VARCHAR:
                    // Pads to the full column width, so fieldLength 5 gives five spaces.
                    return new string(' ', this.fieldLength);

                case AdsFieldType.DATE:
                    return new string(' ', 8);

                case AdsFieldType.LOGICAL:
                    return " ";

                case AdsFieldType.NUMERIC:
                case AdsFieldType.DOUBLE:
                case AdsFieldType.INTEGER:
                case AdsFieldType.SHORTINT:
                    string _defValueDbl = "";
                    if (this.fieldDecimal == 0)
                    {
                        // Right-aligns a zero in the column: fieldLength 5 gives four spaces and
                        // then "0"; fieldLength 0 makes the count negative, and new string then
                        // throws ArgumentOutOfRangeException.
                        _defValueDbl = new string(' ', this.fieldLength - 1) + "0";
                    }
                    else
                    {
                        // Leaves room for "0." plus the decimals: fieldLength 8 with fieldDecimal
                        // 2 gives 8-2-2 = 4 spaces and then "0.00", eight characters in all; a
                        // length too small for the decimals throws the same way.
                        _defValueDbl = new string(' ', this.fieldLength - 2 - fieldDecimal) + "0." + new string('0', this.fieldDecimal);
                    }
                    
                    return _defValueDbl;

                case AdsFieldType.MEMO:
                    return "0x";

                default:
                    return new string(' ', this.fieldLength);
            }
        }

        public override string ToString()
        {
            // base.ToString() appends the runtime type name, and each flag that is not set leaves
            // an empty gap between its spaces.
            return fieldName + " : " + fieldType + " [" + this.fieldLength.ToString() + "] " + (isComputed ? "computed" : "") + " " + (isIdentity ? "identity" : "") + " " + (isNullable ? "nullable" : "") + " (" + base.ToString() + ")";
        }
    }
}
