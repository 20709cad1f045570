/*
 * Contact record with postal address, email, names, phone, language, logo URI, VAT number and
 * company name. Dealer, Folder, License and User records point to a contact by its id.
 */
using System;


namespace ObdaLin.DEP.SDK.DotNet.Client.OM
{
    /// <summary>
    /// A contact model
    /// </summary>
    public class Contact
    {
        #region Properties

        public string id;
        public string address;
        public string city;
        public string country;
        public string email;
        public string firstname;
        public string lastname;
        public string logo_uri;
        public string language;
        public string phone;
        public string vatnumber;
        public string zip;
        public string companyname;
        public DateTime creationtime;

        #endregion

        public Contact() : base()
        { }

    }
}
