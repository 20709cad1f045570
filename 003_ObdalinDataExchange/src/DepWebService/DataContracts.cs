/*
 * The classes carry the same WCF contract names and namespace as the service's entities, so
 * DataContractSerializer writes and reads them under those names. Each property is a DataMember
 * without an explicit Name, so its C# spelling is the wire name, including the lowercase id
 * fields. [Serializable] also marks the classes for runtime serialization, which works on fields
 * rather than on the contract.
 */
using System;
using System.Runtime.Serialization;

namespace Obdalin.DataExchange.DepWebService
{
    // Data contracts of the DEP web service that the generated Reference.cs lacks. The proxy itself is never
    // called; DepService fills these from the REST data and hands them to COM callers (Result.Folder, .Module ...).

    [Serializable]
    [DataContract(Name = "Folder", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public class Folder
    {
        [DataMember] public string id { get; set; }
        [DataMember] public string idContact { get; set; }
        [DataMember] public string idLicense { get; set; }
        [DataMember] public string LicenseCode { get; set; }
        [DataMember] public string LicenseName { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string VatNumber { get; set; }
        /// <summary>
        /// CreationTime is not nullable, so a Folder built without setting it holds
        /// DateTime.MinValue; LastSendPRTime is nullable and stays null until set.
        /// </summary>
        [DataMember] public DateTime CreationTime { get; set; }
        [DataMember] public DateTime? LastSendPRTime { get; set; }
        /// <summary>
        /// DefaultProcessingMode is an unsigned 16-bit value, ranging from 0 to 65535, and its
        /// codes are not interpreted here.
        /// </summary>
        [DataMember] public ushort DefaultProcessingMode { get; set; }
    }

    [Serializable]
    [DataContract(Name = "Module", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public class Module
    {
        [DataMember] public string id { get; set; }
        [DataMember] public string idFolder { get; set; }
        [DataMember] public string idLicense { get; set; }
        [DataMember] public string Code { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public DateTime CreationTime { get; set; }
        /// <summary>
        /// The activation, expiration and disable times are nullable, so an absent time is null
        /// rather than DateTime.MinValue.
        /// </summary>
        [DataMember] public DateTime? ActivationTime { get; set; }
        [DataMember] public DateTime? ExpirationTime { get; set; }
        [DataMember] public DateTime? DisableTime { get; set; }
        [DataMember] public bool Enabled { get; set; }
        [DataMember] public bool IsCounter { get; set; }
        /// <summary>
        /// ChildrenCount and ChildrenCountAllowed are plain ints that this class neither compares
        /// nor validates against each other.
        /// </summary>
        [DataMember] public int ChildrenCount { get; set; }
        [DataMember] public int ChildrenCountAllowed { get; set; }
    }

    [Serializable]
    [DataContract(Name = "CartridgeType", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public class CartridgeType
    {
        [DataMember] public string id { get; set; }
        [DataMember] public string Code { get; set; }
        [DataMember] public string Name { get; set; }
        /// <summary>
        /// Capacity and ValidityPeriod are stored as given; no units or ranges are enforced here.
        /// </summary>
        [DataMember] public int Capacity { get; set; }
        [DataMember] public ushort CType { get; set; }
        [DataMember] public bool IsOptimum { get; set; }
        [DataMember] public int ValidityPeriod { get; set; }
        [DataMember] public DateTime CreationTime { get; set; }
    }

    [Serializable]
    [DataContract(Name = "Contact", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public class Contact
    {
        /// <summary>
        /// Every Contact member is a string, including Zip and Phone, so leading zeros and
        /// formatting pass through serialization unchanged.
        /// </summary>
        [DataMember] public string id { get; set; }
        [DataMember] public string FirstName { get; set; }
        [DataMember] public string LastName { get; set; }
        [DataMember] public string CompanyName { get; set; }
        [DataMember] public string Address { get; set; }
        [DataMember] public string Zip { get; set; }
        [DataMember] public string City { get; set; }
        [DataMember] public string Country { get; set; }
        [DataMember] public string Email { get; set; }
        [DataMember] public string Phone { get; set; }
        [DataMember] public string VatNumber { get; set; }
        [DataMember] public string Language { get; set; }
        [DataMember] public string Logo { get; set; }
    }
}
