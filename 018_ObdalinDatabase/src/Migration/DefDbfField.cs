/*
 * Describes one source column for migration. The constructor casts the numeric type code to
 * AdsFieldType and sets a coarse type label. GetSqlCreateFieldExpression turns the same type into
 * a SQL Server column definition, which DefTable joins into its CREATE TABLE script.
 */
using System.Runtime.InteropServices;
using Obdalin.Database.Class.SQL;

namespace Obdalin.Database.Migration;

[ComVisible(false)]
public class DefDbfField : SQLFields
{
    public AdsFieldType dbfType;

    public DefDbfField(string name, int type, int length, int dec, bool isIdentity)
    {
        fieldName = name;
        // The integer is cast without a range check, so a code outside the enum is still stored
        // and matches no case below.
        dbfType = (AdsFieldType)type;
        fieldLength = length;
        fieldDecimal = dec;
        this.isIdentity = isIdentity;
        isNullable = true;
        isComputed = false;
        // A type with no case here leaves fieldType unassigned by this constructor.
        switch (dbfType)
        {
            case AdsFieldType.STRING:
            {
                fieldType = "String";
                break;
            }

            case AdsFieldType.NUMERIC:
            case AdsFieldType.DOUBLE:
            case AdsFieldType.INTEGER:
            case AdsFieldType.SHORTINT:
            {
                fieldType = "Numeric";
                break;
            }

            case AdsFieldType.LOGICAL:
            {
                fieldType = "Boolean";
                break;
            }

            case AdsFieldType.DATE:
            case AdsFieldType.COMPACTDATE:
            {
                fieldType = "DateTime";
                break;
            }

            case AdsFieldType.MEMO or AdsFieldType.BINARY:
            {
                fieldType = "Memo";
                break;
            }
        }
    }

    /// <summary>
    /// Builds the column clause from dbfType, length and decimals. A STRING named CODE with length
    /// 10 gives [CODE] VARCHAR(10) DEFAULT '', and a NUMERIC of length 8 with 2 decimals gives
    /// NUMERIC(8,2) DEFAULT 0. Integer kinds also become NUMERIC.
    /// </summary>
    internal string GetSqlCreateFieldExpression()
    {
        switch (dbfType)
        {
            case AdsFieldType.STRING:
                return $"[{fieldName}] VARCHAR({fieldLength}) DEFAULT ''";
            case AdsFieldType.NUMERIC:
            case AdsFieldType.DOUBLE:
            case AdsFieldType.INTEGER:
            case AdsFieldType.SHORTINT:
                return $"[{fieldName}] NUMERIC({fieldLength},{fieldDecimal}) DEFAULT 0";
            case AdsFieldType.LOGICAL:
                return "[" + fieldName + "] BIT";
            case AdsFieldType.DATE:
            case AdsFieldType.COMPACTDATE:
                return "[" + fieldName + "] DATE";
            case AdsFieldType.MEMO:
            case AdsFieldType.BINARY:
                return "[" + fieldName + "] VARBINARY(MAX) DEFAULT 0x"; // text interdit en select dans les views schemabinding
            // Unmapped types yield an empty clause.
            default:
                return "";
        }
    }
}
