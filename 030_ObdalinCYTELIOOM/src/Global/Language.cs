/*
 * Holds one language row with a code, a ZALRINEXCode, a name, a native name and a TS byte array.
 * Every setter goes through the base SetProperty with its key from Names. MandatoryField requires
 * TS and Code, CloneObject copies scalar values into a new instance, and GetSubCodes returns null.
 */
#pragma warning disable 1591

namespace Obdalin.CYTELIO.OM.Global
{
    
    
    /// <summary>
    /// Adds IHasCode to IHasId and IObdalinGlobal, alongside the Code property; there are no audit
    /// fields or navigation properties.
    /// </summary>
    public  class Language : Obdalin.CYTELIO.OM.BaseOM, Obdalin.CYTELIO.OM.IHasCode, Obdalin.CYTELIO.OM.IHasId, Obdalin.CYTELIO.OM.IObdalinGlobal
    {
        /// <summary>
        /// TS is excluded from serialization by ObdaLinSerializeIgnore, yet MandatoryField still
        /// lists it.
        /// </summary>
        private byte[] _tS;
        
        private string _code;
        
        /// <summary>
        /// The field is spelled _zalriNexCode, but the property and its Names key are both
        /// ZALRINEXCode, and that key is the string SetProperty receives.
        /// </summary>
        private string _zalriNexCode;
        
        private string _name;
        
        private string _nameNative;
        
        [Obdalin.CYTELIO.OM.ObdaLinSerializeIgnore()]
        public virtual byte[] TS
        {
            get
            {
                return _tS;
            }
            set
            {
                SetProperty(ref _tS, Language.Names.TS, value);
            }
        }
        
        public virtual string Code
        {
            get
            {
                return _code;
            }
            set
            {
                SetProperty(ref _code, Language.Names.Code, value);
            }
        }
        
        public virtual string ZALRINEXCode
        {
            get
            {
                return _zalriNexCode;
            }
            set
            {
                SetProperty(ref _zalriNexCode, Language.Names.ZALRINEXCode, value);
            }
        }
        
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty(ref _name, Language.Names.Name, value);
            }
        }
        
        public virtual string NameNative
        {
            get
            {
                return _nameNative;
            }
            set
            {
                SetProperty(ref _nameNative, Language.Names.NameNative, value);
            }
        }
        
        [Obdalin.CYTELIO.OM.ObdaLinSerializeIgnore()]
        public override System.Collections.Generic.List<Obdalin.CYTELIO.OM.MandatoryField> MandatoryField
        {
            get
            {
                // Builds a new list on each read; TS and Code are required, while ZALRINEXCode,
                // Name and NameNative are not.
                return new System.Collections.Generic.List<Obdalin.CYTELIO.OM.MandatoryField>(new Obdalin.CYTELIO.OM.MandatoryField[] {
                            new Obdalin.CYTELIO.OM.MandatoryField("TS", typeof(byte[]), ""),
                            new Obdalin.CYTELIO.OM.MandatoryField("Code", typeof(string), "")});
            }
        }
        
        /// <summary>
        /// to allow for access of a copy of this object as an interface (for instance a has_id)
        ///  If a class implements an interface (has_id for instance), then the (object)this doesn't
        /// give access to the right object!!!
        /// </summary>
        public Obdalin.CYTELIO.OM.Global.Language CloneObject()
        {
            Obdalin.CYTELIO.OM.Global.Language _result = new Obdalin.CYTELIO.OM.Global.Language();
            _result.Id = this.Id;
            // TS goes through its setter like every other value, even though it is not serialized.
            _result.TS = this.TS;
            _result.Code = this.Code;
            _result.ZALRINEXCode = this.ZALRINEXCode;
            _result.Name = this.Name;
            _result.NameNative = this.NameNative;
            return _result;
        }
        
        public override System.Collections.Generic.IDictionary<string, string> GetSubCodes()
        {
            // Returns null rather than an empty dictionary; this type has no links to look up.
            return null;
        }
        
        /// <summary>
        /// Name strings used as SetProperty keys; each getter returns a literal equal to the
        /// property it names.
        /// </summary>
        public class Names
        {
            
            public static string Id
            {
                get
                {
                    return "Id";
                }
            }
            
            public static string TS
            {
                get
                {
                    return "TS";
                }
            }
            
            public static string Code
            {
                get
                {
                    return "Code";
                }
            }
            
            public static string ZALRINEXCode
            {
                get
                {
                    return "ZALRINEXCode";
                }
            }
            
            public static string Name
            {
                get
                {
                    return "Name";
                }
            }
            
            public static string NameNative
            {
                get
                {
                    return "NameNative";
                }
            }
        }
    }
}
#pragma warning restore 1591
