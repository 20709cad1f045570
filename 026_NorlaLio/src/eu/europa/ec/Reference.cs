using System;
using System.CodeDom.Compiler;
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
}
