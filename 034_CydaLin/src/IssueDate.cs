/*
 * Holds the document date from the DATE tag, kept as the unparsed string it was given.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("86B03E03-6AB0-01B0-9AAE-61AA9E647BD8")]
    public class IssueDate : IIssueDate
    {

        private string _value;
        public string value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        public IssueDate()
        {
        }
    }
}
