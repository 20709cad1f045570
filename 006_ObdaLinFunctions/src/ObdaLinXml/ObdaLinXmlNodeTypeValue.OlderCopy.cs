/*
 * Integer constants for the twelve DOM node kinds, from 1 for an element to 12 for a notation,
 * exposed through an AutoDual COM class interface. The values follow the same numbering as the
 * System.Xml.XmlNodeType enumeration for these kinds.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using ObdaLin.Functions.Tools;

namespace ObdaLin.Functions.ObdaLinXml
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ObdaLinXmlNodeTypeValue
    {
        public const int ELEMENT_NODE = 1;
        public const int ATTRIBUTE_NODE = 2;
        public const int TEXT_NODE = 3;
        public const int CDATA_SECTION_NODE = 4;
        public const int ENTITY_REFERENCE_NODE = 5;
        public const int ENTITY_NODE = 6;
        public const int PROCESSING_INSTRUCTION_NODE = 7;
        public const int COMMENT_NODE = 8;

        public const int DOCUMENT_NODE = 9;
        public const int DOCUMENT_TYPE_NODE = 10;
        public const int DOCUMENT_FRAGMENT_NODE = 11;
        public const int NOTATION_NODE = 12;
    }
}
