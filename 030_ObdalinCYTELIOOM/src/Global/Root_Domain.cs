/*
 * A link row that pairs one Root with one Domain by their ids, which is how Root.Domains reaches
 * its domains. Both keys are mandatory, and each has a lazily bound object reference whose setter
 * writes the key back. GetSubCodes resolves the code of the linked root only.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;
using Obdalin.CYTELIO.OM.Global;

namespace Obdalin.CYTELIO.OM.Global
{
    public class Root_Domain : BaseOM, IHasId, IObdalinGlobal
    {
        #region Fields
        private Guid _root_Id;
        private Guid _domain_Id;
        private Root _root;
        private Domain _domain;
        #endregion

        #region Bindings
        #endregion

        #region NameResolver
        /// <summary>
        /// Hides the Names of BaseOM. Root.Domains reads Domain_Id and Root_Id from here to build
        /// its many-to-many lookup, so renaming these strings changes that lookup.
        /// </summary>
        public new class Names
        {
            public static string Id
            {
                get { return "Id"; }
            }

            public static string Root_Id
            {
                get { return "Root_Id"; }
            }

            public static string Domain_Id
            {
                get { return "Domain_Id"; }
            }

            public static string Root
            {
                get { return "Root"; }
            }

            public static string Domain
            {
                get { return "Domain"; }
            }
        }
        #endregion

        #region Properties
        public virtual Guid Root_Id
        {
            get { return _root_Id; }
            set { SetProperty(ref _root_Id, Names.Root_Id, value); }
        }

        public virtual Guid Domain_Id
        {
            get { return _domain_Id; }
            set { SetProperty(ref _domain_Id, Names.Domain_Id, value); }
        }

        [ObdaLinSerializeIgnore]
        public override System.Collections.Generic.List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>()
                {
                    new MandatoryField("Root_Id", typeof(Guid), "Root"),
                    new MandatoryField("Domain_Id", typeof(Guid), "Domain")
                };
            }
        }
        #endregion

        #region References
        [DbIgnore]
        [MetaInfo(PropertyName = "Root", ColumnId = "Root_Id", PropertyType = "Root")]
        public Root Root
        {
            // Bind loads the Root whose Id equals Root_Id and caches it in _root. The setter
            // writes the assigned root's id back to Root_Id through the lambda.
            get { return Bind(ref _root, Root_Id, false); }
            set { Set(ref _root, value, (Guid p) => Root_Id = p, false); }
        }

        [DbIgnore]
        [MetaInfo(PropertyName = "Domain", ColumnId = "Domain_Id", PropertyType = "Domain")]
        public Domain Domain
        {
            get { return Bind(ref _domain, Domain_Id, false); }
            set { Set(ref _domain, value, (Guid p) => Domain_Id = p, false); }
        } 
        #endregion

        #region Functions
        public Root_Domain CloneObject()
        {
            // Copies only Id and the two keys. The cached Root and Domain objects are not carried
            // over and are bound again from the keys.
            return new Root_Domain
            {
                Id = this.Id,
                Root_Id = this.Root_Id,
                Domain_Id = this.Domain_Id
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // One lookup: follow Root_Id to Root.Id and return that root's Code. The Domain side
            // is not resolved.
            List<SubPropertyInfo> subPropertyInfos = new List<SubPropertyInfo>();
            SubPropertyInfo _Root = new SubPropertyInfo();
            _Root.FieldReturn = Root.Names.Code;
            _Root.ObjectPropertyType = typeof(Root);
            _Root.PropertyReferenceFrom = Root_Domain.Names.Root_Id;
            _Root.PropertyReferenceTo = Root.Names.Id;
            _Root.PropertyName = Root_Domain.Names.Root;
            subPropertyInfos.Add(_Root);
            return GetSubCode<Root_Domain>(Id, subPropertyInfos);
        }
        #endregion
    }
}
