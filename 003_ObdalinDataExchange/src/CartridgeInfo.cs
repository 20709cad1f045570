/*
 * Copies one cartridge record returned by the DEP web service into a COM-visible object with
 * settable properties that COM clients can read. The parameterless constructor leaves every
 * property at its default, for callers that fill it themselves.
 */
using System;
using System.Runtime.InteropServices;

namespace Obdalin.DataExchange
{
    /// <summary>
    /// COM view of one cartridge (prepaid credit) of a licence.
    /// </summary>
    [Guid("0275DB1B-23EB-4C45-B7AD-C875F85ADA93")]
    [ComVisible(true)]
    public class CartridgeInfo : ICartridgeInfo
    {
        public string Id { get; set; }
        public int Used { get; set; }
        public DateTime CreationTime { get; set; }
        public bool IsExpired { get; set; }
        public DateTime ExpirationTime { get; set; }
        public bool IsReady { get; set; }
        public DateTime ActivationTime { get; set; }
        public int Capacity { get; set; }
        public int Version { get; set; }
        public bool isOptimum { get; set; }
        public string TypeId { get; set; }
        public int CType { get; set; }
        /// <summary>
        /// Not filled by the service constructor, so it stays null unless set.
        /// </summary>
        public string Name { get; set; }

        public CartridgeInfo()
        {
        }

        public CartridgeInfo(DepWebService.Cartridge cartridge)
        {
            Id = cartridge.id;
            Used = cartridge.Used;
            CreationTime = cartridge.CreationTime;
            IsExpired = cartridge.IsExpired;
            // A missing expiration or activation time becomes DateTime.MinValue instead of null,
            // so an unset time cannot be told apart from that value.
            ExpirationTime = cartridge.ExpirationTime ?? new DateTime();
            IsReady = cartridge.IsReady;
            ActivationTime = cartridge.ActivationTime ?? new DateTime();
            Capacity = cartridge.Capacity;
            Version = cartridge.Version;
            isOptimum = cartridge.IsOptimum;
            TypeId = cartridge.idType;
            CType = cartridge.CType;
        }
    }
}
