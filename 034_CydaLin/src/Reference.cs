/*
 * Holds a document reference's id and name: each new Reference starts with a random GUID string as
 * its id, which callers may overwrite, while name stays null until set.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("4E46B5F9-2FB1-4079-975F-E16721D111E2")]
    public class Reference : IReference
    {
        private string _id;
        public string id 
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public Reference()
        {
            Guid _guid = Guid.NewGuid();
            _id = _guid.ToString();
        } 
    }
}
