/*
 * Describes one field definition for COM callers. It holds a name, caption, visibility, format,
 * expression, decimals, width and a field type, each as a plain property over its own private
 * field with no checks. Decimals, Width and GetFieldType are stored as strings, so callers must
 * convert them to numbers themselves.
 */
using System;
using System.Runtime.InteropServices;

namespace SolnoMex
{

    [System.Runtime.InteropServices.Guid("0a4ad282-dac8-490c-88e4-43bfed58632e")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class FieldDef
    {
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string Caption
        {
            get { return m_Caption; }
            set { m_Caption = value; }
        }

        public bool Visible
        {
            get { return m_bVisible; }
            set { m_bVisible = value; }
        }

        public string Format
        {
            get { return m_Format; }
            set { m_Format = value; }
        }

        public string Expression
        {
            get { return m_Expression; }
            set { m_Expression = value; }
        }

        public string Decimals
        {
            get { return m_Decimals; }
            set { m_Decimals = value; }
        }

        public string Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public string GetFieldType
        {
            get { return m_GetFieldType; }
            set { m_GetFieldType = value; }
        }

        private string m_Name;

        private string m_Caption;

        private bool m_bVisible;

        private string m_Format;

        private string m_Expression;

        private string m_Decimals;

        private string m_Width;

        private string m_GetFieldType;
    }
}
