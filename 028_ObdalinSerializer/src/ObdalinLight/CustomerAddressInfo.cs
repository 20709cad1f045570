/*
 * Holds a customer's default and shipping addresses, each as text with a town and a Guid
 * identifying the address.
 */
using System;

namespace Obdalin.Serializer.ObdalinLight
{
    public class CustomerAddressInfo
    {
        public string AddressDefault { get; set; }
        public string AddressDefaultTown { get; set; }
        public string ShippingAddress { get; set; }
        public string ShippingAddressTown { get; set; }
        public Guid AddressDefault_Id { get; set; }
        public Guid ShippingAddress_Id { get; set; }
    }
}
