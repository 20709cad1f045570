/*
 * Declares data-contract types whose contract Name and Namespace let DataContractSerializer map
 * them to the service's XML entity types. Each [DataMember] property is read and written under its
 * own property name, so renaming id, Login or Key changes the element name on the wire. Members
 * the service sends that no property declares are dropped when a message is read, and types with
 * no members travel as empty elements. Being partial, each class can take more members in another
 * file of the same assembly.
 */
using System;
using System.Runtime.Serialization;

namespace Obdalin.DataExchange.DepWebService2013
{
    // Data contracts of the DEP 2013 SOAP service (DepServiceClient, used by Dep) that the generated Reference.cs
    // lacks. Only the members Dep reads or writes are declared.

    [DataContract(Name = "Batch", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class Batch
    {
        /// <summary>
        /// Element names match case-sensitively, so the lower-case id must stay as written for the
        /// service's id element to fill it.
        /// </summary>
        [DataMember] public string id { get; set; }
    }

    [DataContract(Name = "User", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class User
    {
        /// <summary>
        /// With no Order set, DataContractSerializer expects members in ordinal alphabetical order,
        /// so an added member has to fit the order the service writes or it may be skipped when
        /// read.
        /// </summary>
        [DataMember] public string id { get; set; }
        [DataMember] public string Login { get; set; }
        [DataMember] public string idLicense { get; set; }
        /// <summary>
        /// A bool member that is absent from a message keeps its default, false.
        /// </summary>
        [DataMember] public bool IsAdminInvoicedCustomer { get; set; }
    }

    [DataContract(Name = "Folder", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class Folder
    {
        [DataMember] public string id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string idLicense { get; set; }
    }

    [DataContract(Name = "Document", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class Document
    {
        [DataMember] public string id { get; set; }
        [DataMember] public string Name { get; set; }
    }

    [DataContract(Name = "Log", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class Log
    {
    }

    [DataContract(Name = "License", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class License
    {
        [DataMember] public string id { get; set; }
        [DataMember] public string Key { get; set; }
    }

    [DataContract(Name = "Customer", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class Customer
    {
    }

    [DataContract(Name = "PlugIn", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class PlugIn
    {
    }

    [DataContract(Name = "Partner", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class Partner
    {
    }

    [DataContract(Name = "Journal", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class Journal
    {
    }

    [DataContract(Name = "Cartridge", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class Cartridge
    {
    }

    [DataContract(Name = "BatchLog", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class BatchLog
    {
    }

    [DataContract(Name = "BatchInfo", Namespace = "http://schemas.datacontract.org/2004/07/DEPOM.Entities")]
    public partial class BatchInfo
    {
    }
}
