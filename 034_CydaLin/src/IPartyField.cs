/*
 * COM contract with one read-write Endpoint; IField collects PartyField objects as parties.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("B1A98759-4027-4622-9F36-AFC370939A7B")]
    public interface IPartyField
    {
        Endpoint endpoint { get; set; }
    }
}
