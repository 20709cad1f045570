using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace PrivoMex
{
#if COMVISIBLE
    [
        Guid("DB5E4BCB-3853-49C9-9760-818918C79B22"),
        ComVisible(true)
    ]
#else
    [
        Guid("DB5E4BCB-3853-49C9-9760-818918C79B22"),
        ComVisible(false)
    ]
#endif
    public class Users : IUsers
    {
        public List<UserData> users { get; set; }

        public Users()
        {
            users = new List<UserData>();
            users.Clear();
        }

        public UserData Item(int Range)
        {
            UserData result = new UserData();
            if (Range < users.Count)
            {
                result = users[Range];
            }
            return result;
        }

        public int Count()
        {
            return users.Count;
        }

        public void resetResult()
        {
            users.Clear();
        }

        public void AddUser(UserData ToAdd)
        {
            users.Add(ToAdd);
        }
    }

#if COMVISIBLE
    [
        Guid("B73C6320-8B71-43DA-A39B-3FA4BCDBD419"),
        ComVisible(true)
    ]
#else
    [
        Guid("B73C6320-8B71-43DA-A39B-3FA4BCDBD419"),
        ComVisible(false)
    ]
#endif
    public class UserData : IUserData
    {
        public int id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public object picture { get; set; }
        public string language { get; set; }

        public UserData()
        { }

        internal UserData(UserCOM user)
        {
            Tools.CopyProperties(user, this);
        }
    }

#if COMVISIBLE
    [
        Guid("0DF03443-9878-4C17-B055-9FF0FC07CED3"),
        ComVisible(true)
    ]
#else
    [
        Guid("0DF03443-9878-4C17-B055-9FF0FC07CED3"),
        ComVisible(false)
    ]
#endif
    public class UserProfile
    {
        public UserData data { get; set; }
    }
}
