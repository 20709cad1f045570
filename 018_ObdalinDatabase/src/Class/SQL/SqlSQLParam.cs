/*
 * SQLParam pairs a ParamType with element and value strings; default(SQLParam) has type BINARY,
 * the 0 member, and both strings null.
 */
namespace Obdalin.Database.Class.SQL
{
    public struct SQLParam
    {
        public ParamType type;
        public string element;
        public string value;
    }

    public enum ParamType
    {
        BINARY,
        DATE,
        DOUBLE,
        JULIAN,
        LOGICAL,
        LONG,
        MILLISECONDS,
        SHORT,
        STRING,
        TIME,
        TIMESTAMP
    }
}
