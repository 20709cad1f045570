/*
 * Three value types carrying an Id with a code, plus, depending on the struct, an edition, or a
 * name and two signature Guids. Their setters are internal, so code outside this assembly can read
 * but not set them.
 */
using Obdalin.CYTELIO.OM;
using System;

namespace Obdalin.CYTELIO.DAL
{
    public class Structs
    {
        public struct GuidCodePair
        {
            public Guid Id { get; internal set; }
            public string Code { get; internal set; }
        }

        public struct GuidCodeNameTriple
        {
            public Guid Id { get; internal set; }
            public string Code { get; internal set; }
            public LicenceEdition Edition { get; internal set; }
        }

        public struct GuidCodeNameSignatureSignatureOriginal
        {
            public Guid Id { get; internal set; }
            public string Code { get; internal set; }
            public string Name { get; internal set; }
            public Guid Signature { get; internal set; }
            public Guid SignatureOriginal { get; internal set; }
        }
    }
}
