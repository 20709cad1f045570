/*
 * Holds one column's metadata (name, type name, length, decimals, and identity, computed and
 * nullable flags) and its value, stored as a single string. The typed properties parse or format
 * that string on each access. GetFieldType and GetAdsType map the type name case-insensitively.
 * GetDefaultValue uses the ADS mapping together with fieldLength and fieldDecimal to build blank
 * fixed-width text.
 */
using System.Runtime.InteropServices;
using System;
using System.Globalization;
using System.ComponentModel;

namespace Obdalin.Database.Class.SQL
{
    [ComVisible(false)]
    [Browsable(true), ReadOnly(true)]
    public class SQLFields
    {
        private string _value;
        public string fieldName { get; set; }

        public string fieldType { get; set; }

        public int fieldDecimal { get; set; }

        public string fieldValueString
        {
            get
            {
                // A null stored value and an empty one both read as an empty string.
                if (!String.IsNullOrEmpty(_value))
                {
                    return _value;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                _value = value;
            }
        }

        public double fieldDoubleValue
        {
            get
            {
                double out_val = 0;
                // Parsing uses the current culture, and an empty or non-numeric value reads as 0,
                // so a stored zero and a missing value look the same here.
                if (!double.TryParse(_value, out out_val))
                {
                    return 0;
                }
                else
                {
                    return out_val;
                }
            }
            set
            {
                // Formatted with the current culture, which matches the parse in the getter.
                _value = Convert.ToString(value);
            }
        }

        public Nullable<bool> fieldBoolValue
        {
            get
            {
                if (String.IsNullOrEmpty(_value))
                {
                    return null;
                }
                else
                {
                    // Only text that Convert.ToBoolean accepts, such as "True" or "false",
                    // converts; any other text throws FormatException.
                    return Convert.ToBoolean(_value);
                }
            }
            set
            {
                // A null value is stored as an empty string, and the getter turns that back into
                // null.
                _value = Convert.ToString(value);
            }
        }

        public Nullable<DateTime> fieldDateValue
        {
            get
            {
                if ((String.IsNullOrEmpty(fieldValueString)))
                {
                    return null;
                }
                else
                {
                    // Parsed with the invariant culture, so stored dates must be written in a
                    // culture-neutral form; text that cannot be parsed throws FormatException.
                    return Convert.ToDateTime(fieldValueString, CultureInfo.InvariantCulture);
                }
            }
        }

        public bool isIdentity { get; set; }

        public bool isComputed { get; set; }

        public bool isNullable { get; set; }

        public int fieldLength { get; set; }

        public Type GetFieldType()
        {
            // A missing type name and any unlisted name both map to object, and LONG maps to
            // Double rather than to a 64-bit integer.
            if (fieldType == null) return typeof(object);
            switch (fieldType.ToUpper())
            {
                case "CHAR":
                case "STRING":
                    return typeof(string);
                case "BOOL":
                case "BOOLEAN":
                    return typeof(bool);
                case "LONG":
                case "DOUBLE":
                case "NUMERIC":
                    return typeof(Double);
                case "INT":
                    return typeof(int);
                case "DATE":
                case "DATETIME":
                    return typeof(DateTime);
                case "MEMO":
                    return typeof(string);
                default:
                    return typeof(object);
            }
        }
        public AdsFieldType GetAdsType()
        {
            // Uses the same case-insensitive names as GetFieldType, so both switches must be
            // changed together to stay consistent.
            if (fieldType == null) return AdsFieldType.UNKNOW;
            switch (fieldType.ToUpper())
            {
                case "CHAR":
                case "STRING":
                    return AdsFieldType.STRING;
                case "BOOL":
                case "BOOLEAN":
                    return AdsFieldType.LOGICAL;
                case "LONG":
                case "DOUBLE":
                case "NUMERIC":
                    return AdsFieldType.NUMERIC;
                case "INT":
                    return AdsFieldType.INTEGER;
                case "DATE":
                case "DATETIME":
                    return AdsFieldType.DATE;
                case "MEMO":
                    return AdsFieldType.MEMO;
                default:
                    return AdsFieldType.UNKNOW;
            }
        }
        public string GetDefaultValue( )
        {
            switch (GetAdsType())
            {
                case AdsFieldType.STRING:
                case AdsFieldType.VARCHAR:
                    return "".PadLeft(fieldLength);
                case AdsFieldType.DATE:
                    return "".PadLeft(8);
                case AdsFieldType.LOGICAL:
                    return " ";

                case AdsFieldType.NUMERIC:
                case AdsFieldType.DOUBLE:
                case AdsFieldType.INTEGER:
                case AdsFieldType.SHORTINT:
                    string _default_value = "";
                    // Right-aligns a zero within fieldLength characters. For example, length 8
                    // with 2 decimals pads 8-2-2 = 4 spaces and then adds "0.00", giving "
                    // 0.00". Length 5 with no decimals gives "    0". A length too small for the
                    // zero and the decimals makes PadLeft throw.
                    if (this.fieldDecimal == 0)
                        _default_value = "".PadLeft(fieldLength - 1) + "0";
                    else
                        _default_value = "".PadLeft(fieldLength - 2 - this.fieldDecimal) + "0." + "".PadRight(this.fieldDecimal, '0');
                    return _default_value;
                case AdsFieldType.MEMO:
                    return "0x";

                default:
                    return "".PadLeft(fieldLength);
            }
        }

        public override string ToString()
        {
            // base.ToString() appends the type's full name at the end.
            return fieldName + " : " + fieldType + " [" + fieldLength.ToString() + "] " +
            (isComputed ? "computed" : "") + " " + (isIdentity ? "identity" : "") + " " + (isNullable ? "nullable" : "") + " (" + base.ToString() + ")";
        }
    }
}
