/*
 * Holds the journal's two strings: name, which the JOURNAL_CODE tag fills, and value, which the
 * JOURNAL_NAME tag fills.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("03761207-7361-483D-BB02-F613408B6C9B")]
    public class JournalType : IJournalType
    {
        private string _value;
        public string value
        {
            get { return _value; }
            set { _value = value; }
        }

        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public JournalType() { }
    }
}
