using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM.Global
{
    //définition de la classe,de la table, avec le nom de la pk
    
    [Serializable]
    public class DomainType : BaseOM, IHasId, IObdalinGlobal
	{

        #region properties
        /// <summary>
        /// Foreign key to the owning Domain. It is required, and assigning the Domain property
        /// writes into it.
        /// </summary>
        private Guid _domain_Id;
        public virtual Guid Domain_Id
        {
            get { return _domain_Id; }
            set { SetProperty(ref _domain_Id, Names.Domain_Id, value); }
        }

        /// <summary>
        /// This key is separate from both Id and Domain_Id. It is not listed as mandatory, and no
        /// binding in this class uses it.
        /// </summary>
        private Guid _domainType_Id;
        public virtual Guid DomainType_Id
        {
            get { return _domainType_Id; }
            set { SetProperty(ref _domainType_Id, Names.DomainType_Id, value); }
        }

        private string _typeName;
        public virtual string TypeName
        {
            get { return _typeName; }
            set { SetProperty(ref _typeName, Names.TypeName, value); }
        }

        /// <summary>
        /// Required field, listed in MandatoryField with typeof(int).
        /// </summary>
        private int _typeHC;
        public virtual int TypeHC
        {
            get { return _typeHC; }
            set { SetProperty(ref _typeHC, Names.TypeHC, value); }
        }

        private bool _customizable;
        public virtual bool Customizable
        {
            get { return _customizable; }
            set { SetProperty(ref _customizable, Names.Customizable, value); }
        }


        #endregion




        #region Mandatory fields
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Domain_Id, TypeName and TypeHC are required; DomainType_Id and Customizable are
                // not. A new list is returned on each read, so changes to it are lost.
                return new List<MandatoryField>{
            				 new MandatoryField("Domain_Id", typeof(Guid), "Domain")
				           ,new MandatoryField("TypeName", typeof(string), "")
				           ,new MandatoryField("TypeHC", typeof(int), "")
				};
            }
        }
        #endregion



        #region referenced object 
		//rechercher automatiquement les object liés mais ne s'en occupe pas en sauvegarde.
		//la prise en charge des liens en sauvegarde se fait propriété par propriété 
		
        private Domain _domain;
		/// <summary>
		/// reference --> Domain
		/// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Domain", PropertyType = "Domain", ColumnId = "Domain_Id")]
        public Domain Domain
		{
			// The cache is looked up by Domain_Id. Assigning Domain copies the new object's key
			// into Domain_Id through the callback.
			get { return Bind(ref _domain, Domain_Id); }
			set { Set(ref _domain, value, (p) => Domain_Id  = p); }
		}

		#endregion 



        #region Clone
        // création d'un clone propre avec uniquement les données locales
        public DomainType CloneObject()
        {
            // The six local fields are copied. The cached Domain is not carried over to the clone.
            return new DomainType
            {
                Id = this.Id,
                Domain_Id = this.Domain_Id,
                DomainType_Id = this.DomainType_Id,
                TypeName = this.TypeName,
                TypeHC = this.TypeHC,
                Customizable = this.Customizable,

            };
        }

        #endregion


        #region sub code

        /// <summary>
        /// Retourne le dictionnaire des liens du sub Code 
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            // This type has no sub codes, so it returns null rather than an empty dictionary.
            return null;
        }

        #endregion



        #region Names
        /// <summary>
        /// The strings must match the property names exactly. Domain_Id here also has to match the
        /// ColumnId literal in MetaInfo.
        /// </summary>
        [Serializable]
        public class Names
        {
            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string Id { get { return "Id"; } }

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string Domain_Id { get { return "Domain_Id"; } }

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string DomainType_Id { get { return "DomainType_Id"; } }

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string TypeName { get { return "TypeName"; } }

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string TypeHC { get { return "TypeHC"; } }

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string Customizable { get { return "Customizable"; } }

            #region referenced object 

            public static string Domain { get { return "Domain"; } }

            #endregion


        }
		#endregion 



    }


}
