/*
 * Holds one account type: a name with from and to account numbers, all stored as plain strings
 * that nothing here parses or compares.
 */
namespace Obdalin.Database.Core.Sql.SafT
{
    public class SafTAccountType
    {
      
        private string strAccountNumberFrom;
        private string strAccountNumberTo;
        private string strName;
        public string AccountNumberFrom
        {
            get
            {
                return strAccountNumberFrom;
            }
            set
            {
                strAccountNumberFrom = value;
            }
        }
        public string AccountNumberTo
        {
            get
            {
                return strAccountNumberTo;
            }
            set
            {
                strAccountNumberTo = value;
            }
        }

        public string Name
        {
            get
            {
                return strName;
            }
            set
            {
                strName = value;
            }
        }

        /// <summary>
        /// Starts every field as an empty string, so a fresh instance never returns null, though
        /// the setters still accept null.
        /// </summary>
        public SafTAccountType()
        {
            strAccountNumberFrom = "";
            strAccountNumberTo = "";
            strName = "";
              
        }
    }
}
