/*
 * Holds a folder's id and party: each new Folder starts with a random GUID string as its id and
 * its own Party, so party is non-null until the setter replaces it.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("435755FE-3600-448F-BD7A-BB86748ADD70")]
    public class Folder : IFolder
    {
        private string _id;
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        private Party _party;
		public Party party
        {
            get { return _party; }
            set { _party = value; }
        }

        public Folder()
        {
            Guid _guid = Guid.NewGuid();
            _id = _guid.ToString();
            _party = new Party();
        }
    }
}
