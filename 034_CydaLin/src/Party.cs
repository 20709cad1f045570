/*
 * Holds a party's endpoint and its name and code. THIRD_INFORMATION fills the document's own
 * Party, and Folder keeps another one filled by the FOLDER_ tags.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("2BD5786B-F81A-4C40-A210-96509987CD60")]
    public class Party : IParty
    {
        private EndpointValue _endpoint = new EndpointValue();
        public EndpointValue endpoint
        {
            get { return _endpoint; }
            set { _endpoint = value; }
        }

        private PartyName _partyname = new PartyName();
        public PartyName partyname
        {
            get { return _partyname; }
            set { _partyname = value; }
        }

        public Party()
        { }
    }
}
