/*
 * Declares the COM-visible contracts for companies and their users. ICompanies reaches a user
 * either by a company index plus a user index or through the company itself. ICompanyData exposes
 * both a users list and index-based accessors over it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    [ComVisible(true)]
    [Guid("DF2B1B61-48E2-45F0-9C1F-7049AF9A7AB9")]
    public interface ICompanies
    {
        int Count();
        /// <summary>
        /// UsersCount and UsersItem take the company's position first, then the user's position
        /// inside that company.
        /// </summary>
        int UsersCount(int companyIndex);
        CompanyData Item(int Range);
        UserData UsersItem(int companyIndex, int Range);
    }

    [ComVisible(true)]
    [Guid("0B170C9D-C099-4317-BA93-8BDA0CADC4AE")]
    public interface ICompanyData
    {
        int id { get; set; }
        string name { get; set; }
        string street { get; set; }
        string nr_ext { get; set; }
        string postal_code { get; set; }
        string city { get; set; }
        string country { get; set; }
        string phone { get; set; }
        string fax { get; set; }
        string email { get; set; }
        bool is_accountant { get; set; }
        /// <summary>
        /// Generic List&lt;T&gt; is not exposed to COM, so COM callers reach users through
        /// UsersCount and UsersItem instead.
        /// </summary>
        List<UserData> users { get; set; }
        int UsersCount();
        UserData UsersItem(int Range);
    };

    [ComVisible(true)]
    [Guid("EF9733CF-A3B6-4EC0-990B-BAE835C613B1")]
    public interface IUserData
    {
        int id { get; set; }
        string name { get; set; }
        string email { get; set; }
        object picture { get; set; }
        string language { get; set; }
    }

    [ComVisible(true)]
    [Guid("20CF288C-220F-4DB2-9D76-C61E7F9E1E94")]
    public interface IUsers
    {
        int Count();
        UserData Item(int Range);
    }
}
