/*
 * COM contract for a party made of an EndpointValue and a PartyName, both read-write.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace CydaLin
{
    [ComVisible(true)]
    [Guid("3B866389-89BC-405D-A5A5-4E627C8AC876")]
    public interface IParty
    {
        EndpointValue endpoint { get; set; }
        PartyName partyname { get; set; }
    }
}
