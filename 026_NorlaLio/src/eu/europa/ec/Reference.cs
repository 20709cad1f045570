using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace NorlaLio.eu.europa.ec
{
    [GeneratedCode("System.Web.Services", "4.7.2556.0")]
    public delegate void checkVatApproxCompletedEventHandler(object sender, checkVatApproxCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.7.2556.0")]
    public delegate void checkVatCompletedEventHandler(object sender, checkVatCompletedEventArgs e);

    [Serializable]
    [GeneratedCode("System.Xml", "4.7.2612.0")]
    [XmlType(Namespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types")]
    public enum matchCode
    {
        [XmlEnum("")]
        Item = 0,
        [XmlEnum("1")]
        Item1 = 1,
        [XmlEnum("2")]
        Item2 = 2,
    }

    /// <summary>
    /// Client of the VIES checkVatService SOAP service (document/literal, wrapped).
    /// </summary>
    [GeneratedCode("System.Web.Services", "4.7.2556.0")]
    [WebServiceBinding(Name = "checkVatBinding", Namespace = "urn:ec.europa.eu:taxud:vies:services:checkVat")]
    public class checkVatService : SoapHttpClientProtocol
    {
        public checkVatService()
        {
            this.Url = "http://ec.europa.eu/taxation_customs/vies/services/checkVatService";
        }

        [SoapDocumentMethod("", RequestNamespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types", ResponseNamespace = "urn:ec.europa.eu:taxud:vies:services:checkVat:types", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElement("requestDate", DataType = "date")]
        public DateTime checkVat(ref string countryCode, ref string vatNumber, out bool valid, [XmlElement(IsNullable = true)] out string name, [XmlElement(IsNullable = true)] out string address)
        {
            object[] results = this.Invoke("checkVat", new object[] { countryCode, vatNumber });
            countryCode = (string)results[1];
            vatNumber = (string)results[2];
            valid = (bool)results[3];
            name = (string)results[4];
            address = (string)results[5];
            return (DateTime)results[0];
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.2556.0")]
    public class checkVatCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal checkVatCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }

    [GeneratedCode("System.Web.Services", "4.7.2556.0")]
    public class checkVatApproxCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal checkVatApproxCompletedEventArgs(Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
        }
    }
}
