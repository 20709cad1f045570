/*
 * Holds a party's name and code strings, filled by FOLDER_NAME and FOLDER_CODE on the folder's
 * party and by THIRD_INFORMATION on the document's party.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("64C27240-5213-4052-9AE2-830C7E37CDAB")]
    public class PartyName : IPartyName
    {
        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _code;
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }

        public PartyName() { }
    }
}
