/*
 * COM-visible, read-write property contract describing one cartridge: identifiers and type codes,
 * Used and Capacity counts, creation, activation and expiration times beside IsReady and IsExpired
 * flags, a version and a name.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    [Guid("366AD79A-DEDE-4C01-A28F-711685A4CA15")]
    [ComVisible(true)]
    public interface ICartridgeInfo     //  - (Cartouche utilisation)
    {
        //  Properties
        string Id { get; set; }
        int Used { get; set; }
        DateTime CreationTime { get; set; }
        bool IsExpired { get; set; }
        DateTime ExpirationTime { get; set; }
        bool IsReady { get; set; }
        DateTime ActivationTime { get; set; }
        int Capacity { get; set; }
        int Version { get; set; }
        bool isOptimum { get; set; }
        string TypeId { get; set; }
        int CType { get; set; }
        string Name { get; set; }
    }
}
