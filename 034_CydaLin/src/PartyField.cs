/*
 * Wraps one Endpoint for the parties list in Field; each VATNUM tag creates one and stores its
 * value in endpoint.value.
 */
using System;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("FBF82D99-866A-4E1D-AC5C-13EE361FA24D")]
    public class PartyField : IPartyField
    {
        private Endpoint _endpoint = new Endpoint();
        public Endpoint endpoint
        {
            get
            {
                return _endpoint;
            }
            set
            {
                _endpoint = value;
            }
        }

        public PartyField() 
        {
        }
    }
}
