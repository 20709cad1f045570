using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PrivoMex
{
    /// <summary> List of Company datas </summary>
    [ComVisible(true)]
    [Guid("63E759B8-AA9C-44A9-811D-127CA6A6DA85")]
    public class Companies : ICompanies
    {
        /// <summary>list of company data</summary>
        public List<CompanyData> data { get; set; }
        /// <summary>list of results</summary>
        public Companies()
        {
            data = new List<CompanyData>();
            data.Clear();
        }
        /// <summary>read one result in the list</summary>
        /// <param name="Range"> number of the result</param>
        /// <returns>return results (or blanck result) at position Range</returns>
        public CompanyData Item(int Range)
        {
            // Out-of-range positions yield a blank company rather than an exception.
            CompanyData d = new CompanyData();
            if (Range < data.Count) d = data[Range];
            return d;
        }
        /// <summary>return the number of company</summary>
        public int Count() { return data.Count; }
        /// <summary>empty the list</summary>
        public void resetResult() { data.Clear(); }

        public void AddCompany(CompanyData ToAdd)
        {
            data.Add(ToAdd);
        }
        /// <summary>return the number of users of the company at position companyIndex</summary>
        public int UsersCount(int companyIndex)
        {
            // Returns 0 when the company index is out of range or the company has no user list.
            if (data.Count > companyIndex && data[companyIndex].users != null) return data[companyIndex].users.Count;
            return 0;
        }
        /// <summary>read one user of the company at position companyIndex</summary>
        public UserData UsersItem(int companyIndex, int Range)
        {
            // Returns null when the company is missing or has no users, but a blank user when only
            // Range is past the end; callers must handle both.
            if (data.Count > companyIndex && data[companyIndex].users != null)
            {
                UserData ret = new UserData();
                if (Range < data[companyIndex].users.Count) ret = data[companyIndex].users[Range];
                return ret;
            }
            return null;
        }
    }
}
