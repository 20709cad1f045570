using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ObdaLin.Connect.SDK.Client.OM;

namespace PrivoMex
{
    /// <summary>
    /// Wraps the company for COM; the lists are turned into arrays so each can be exposed through
    /// ArrayCOM.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("591DB90B-06F4-4DEB-9031-C78C9C7C824F")]
    public class CompanyCOM
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        private int id_ = default;
        public int id
        {
            get { return this.id_; }
            set { this.id_ = value; }
        }
        public string idToString()
        {
            return Tools.NullableToString(this.id);
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        private string name_ = default;
        public string name
        {
            get { return this.name_; }
            set { this.name_ = value; }
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        private string identifier_ = default;
        public string identifier
        {
            get { return this.identifier_; }
            set { this.identifier_ = value; }
        }

        /// <summary>
        /// the address
        /// </summary>
        private string address_ = default;
        public string address
        {
            get { return this.address_; }
            set { this.address_ = value; }
        }

        /// <summary>
        /// the postal_code
        /// </summary>
        private string postal_code_ = default;
        public string postal_code
        {
            get { return this.postal_code_; }
            set { this.postal_code_ = value; }
        }

        /// <summary>
        /// the city
        /// </summary>
        private string city_ = default;
        public string city
        {
            get { return this.city_; }
            set { this.city_ = value; }
        }

        /// <summary>
        /// the country
        /// </summary>
        private string country_ = default;
        public string country
        {
            get { return this.country_; }
            set { this.country_ = value; }
        }

        /// <summary>
        /// the phone
        /// </summary>
        private string phone_ = default;
        public string phone
        {
            get { return this.phone_; }
            set { this.phone_ = value; }
        }

        /// <summary>
        /// the fax
        /// </summary>
        private string fax_ = default;
        public string fax
        {
            get { return this.fax_; }
            set { this.fax_ = value; }
        }

        /// <summary>
        /// the email
        /// </summary>
        private string email_ = default;
        public string email
        {
            get { return this.email_; }
            set { this.email_ = value; }
        }

        /// <summary>
        /// Company channel
        /// </summary>
        private string channel_ = default;
        public string channel
        {
            get { return this.channel_; }
            set { this.channel_ = value; }
        }

        /// <summary>
        /// the logo
        /// </summary>
        private string logo_ = default;
        public string logo
        {
            get { return this.logo_; }
            set { this.logo_ = value; }
        }

        /// <summary>
        /// the start_year
        /// </summary>
        private int start_year_ = default;
        public int start_year
        {
            get { return this.start_year_; }
            set { this.start_year_ = value; }
        }

        /// <summary>
        /// the is_accountant
        /// </summary>
        private bool is_accountant_ = default;
        public bool is_accountant
        {
            get { return this.is_accountant_; }
            set { this.is_accountant_ = value; }
        }

        /// <summary>
        /// all associated bank accounts
        /// </summary>
        private BankAccountCOM[] bank_accounts_ = default;
        public BankAccountCOM[] bank_accounts
        {
            get { return this.bank_accounts_; }
            set { this.bank_accounts_ = value; }
        }
        /// <summary>
        /// The object built from the SDK always has this array, but one made with the parameterless
        /// constructor has null until a value is assigned.
        /// </summary>
        public ArrayCOM Bank_accountsArray()
        {
            return new ArrayCOM(this.bank_accounts);
        }

        /// <summary>
        /// the users
        /// </summary>
        private UserCOM[] users_ = default;
        public UserCOM[] users
        {
            get { return this.users_; }
            set { this.users_ = value; }
        }
        public ArrayCOM UsersArray()
        {
            return new ArrayCOM(this.users);
        }

        /// <summary>
        /// the inbound_emails
        /// </summary>
        private string[] inbound_emails_ = default;
        public string[] inbound_emails
        {
            get { return this.inbound_emails_; }
            set { this.inbound_emails_ = value; }
        }
        public ArrayCOM Inbound_emailsArray()
        {
            return new ArrayCOM(this.inbound_emails);
        }

        /// <summary>
        /// to use against the effective features enabled
        /// </summary>
        private string[] features_ = default;
        public string[] features
        {
            get { return this.features_; }
            set { this.features_ = value; }
        }
        public ArrayCOM FeaturesArray()
        {
            return new ArrayCOM(this.features);
        }

        /// <summary>
        /// With the parameterless constructor every array member stays null, and the *Array methods
        /// then pass null to ArrayCOM.
        /// </summary>
        public CompanyCOM() { }   

        internal CompanyCOM(Company companySDK)
        {
            // After CopyOmToCom, the features, inbound emails, bank accounts and users are set
            // explicitly, so these four always replace whatever it copied.
            Tools.CopyOmToCom(this, companySDK);
            // A missing features list becomes an empty array, so COM callers see zero items rather
            // than null.
            if (companySDK.features != null)
            {
                this.features = companySDK.features.ToArray();
            }
            else
            {
                this.features = new string[0];
            }
            // The same null-to-empty rule applies to inbound emails as to features.
            if (companySDK.inbound_emails != null)
            {
                this.inbound_emails = companySDK.inbound_emails.ToArray();
            }
            else
            {
                this.inbound_emails = new string[0];
            }
            List<BankAccountCOM> myBankAccounts = new List<BankAccountCOM>();
            // As with features and emails, a missing bank_accounts list becomes an empty array.
            if (companySDK.bank_accounts != null)
            {
                foreach (var bank in companySDK.bank_accounts)
                {
                    myBankAccounts.Add(new BankAccountCOM(bank));
                }
            }
            this.bank_accounts = myBankAccounts.ToArray();

            List<UserCOM> myUsers = new List<UserCOM>();
            // Users is read from the SDK member named Users; a missing list becomes an empty
            // array in the same way.
            if (companySDK.Users != null)
            {
                foreach (var user in companySDK.Users)
                {
                    myUsers.Add(new UserCOM(user));
                }
            }
            // The array order follows the SDK enumeration order of users.
            this.users = myUsers.ToArray();
        }
    }
}
