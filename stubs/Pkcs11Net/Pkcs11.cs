// Stand-in for the pkcs11net wrapper (Net.Sf.Pkcs11) and the Belgian eID middleware (beidpkcs11)
// it loads, because neither the middleware nor a card reader can be had here. Called members only.
// The "module" named to GetInstance is a card file standing for the inserted card: one data
// object a line, "label=text" or "label:base64=bytes" (an empty file is a reader with no card).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;

namespace Net.Sf.Pkcs11.Wrapper
{
    public enum CKA : uint
    {
        CLASS = 0x00000000,
        LABEL = 0x00000003,
        VALUE = 0x00000011
    }

    public enum CKO : uint
    {
        DATA = 0x00000000
    }
}

namespace Net.Sf.Pkcs11.Objects
{
    public class P11Attribute
    {
        public CKA Type;

        public P11Attribute(CKA type)
        {
            Type = type;
        }
    }

    public class ByteArrayAttribute : P11Attribute
    {
        public byte[] Value;

        public ByteArrayAttribute(CKA type) : base(type)
        {
        }
    }

    public class CharArrayAttribute : P11Attribute
    {
        public string Value;

        public CharArrayAttribute(CKA type, string value) : base(type)
        {
            Value = value;
        }

        public override string ToString()
        {
            return Value;
        }
    }

    public class P11Object
    {
        public CKO Class = CKO.DATA;
    }

    public class Storage : P11Object
    {
        public CharArrayAttribute Label;
    }

    public class Data : Storage
    {
        public ByteArrayAttribute Value = new ByteArrayAttribute(CKA.VALUE);
    }
}

namespace Net.Sf.Pkcs11
{
    public class Module : IDisposable
    {
        internal List<Data> Card;

        public static Module GetInstance(string fileName)
        {
            if (!File.Exists(fileName))
                throw new DllNotFoundException(fileName);
            Module module = new Module { Card = new List<Data>() };
            foreach (string line in File.ReadAllLines(fileName))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0)
                    continue;
                string label = line.Substring(0, eq);
                byte[] value;
                if (label.EndsWith(":base64"))
                {
                    label = label.Substring(0, label.Length - 7);
                    value = Convert.FromBase64String(line.Substring(eq + 1));
                }
                else
                {
                    value = Encoding.UTF8.GetBytes(line.Substring(eq + 1));
                }
                Data data = new Data { Label = new CharArrayAttribute(CKA.LABEL, label) };
                data.Value.Value = value;
                module.Card.Add(data);
            }
            return module;
        }

        /// <summary>
        /// The tokenPresent argument is ignored, and a card file with no data lines gives no slot
        /// at all; in PKCS#11, C_GetSlotList with tokenPresent false also lists readers that hold
        /// no card.
        /// </summary>
        public Slot[] GetSlotList(bool tokenPresent)
        {
            if (Card == null)
                throw new ObjectDisposedException("Module");
            return Card.Count == 0 ? new Slot[0] : new[] { new Slot { Token = new Token { Module = this } } };
        }

        public void Dispose()
        {
            Card = null;
        }
    }

    public class Slot
    {
        public Token Token;
    }

    public class Token
    {
        internal Module Module;

        public Session OpenSession(bool readOnly)
        {
            return new Session { Module = Module };
        }
    }

    public class Session
    {
        internal Module Module;
        List<Data> Found;

        /// <summary>
        /// Only ByteArrayAttribute entries for LABEL and CLASS narrow the search, and any other
        /// attribute in the template is ignored; in PKCS#11, C_FindObjectsInit matches every
        /// attribute of the template.
        /// </summary>
        public void FindObjectsInit(P11Attribute[] template)
        {
            IEnumerable<Data> found = Module.Card;
            foreach (ByteArrayAttribute attribute in template.OfType<ByteArrayAttribute>())
            {
                if (attribute.Type == CKA.LABEL)
                {
                    string label = Encoding.UTF8.GetString(attribute.Value);
                    found = found.Where(d => d.Label.Value == label);
                }
                else if (attribute.Type == CKA.CLASS)
                {
                    uint cls = BitConverter.ToUInt32(attribute.Value, 0);
                    found = found.Where(d => (uint)d.Class == cls);
                }
            }
            Found = found.ToList();
        }

        public P11Object[] FindObjects(int maxCount)
        {
            P11Object[] result = Found.Take(maxCount).ToArray();
            Found.RemoveRange(0, result.Length);
            return result;
        }

        public void FindObjectsFinal()
        {
            Found = null;
        }
    }
}
