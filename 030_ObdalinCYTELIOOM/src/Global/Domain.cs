using System;
using System.Collections;
using System.Collections.Generic;

using Obdalin.CYTELIO;

namespace Obdalin.CYTELIO.OM.Global
{
    //définition de la classe,de la table, avec le nom de la pk
    
    [Serializable]
    public class Domain : BaseOM, IHasId, IObdalinGlobal
	{

        #region properties
        private string _name;
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        private bool _active;
        public virtual bool Active
        {
            get { return _active; }
            set { SetProperty(ref _active, Names.Active, value); }
        }

        private bool _customizable;
        public virtual bool Customizable
        {
            get { return _customizable; }
            set { SetProperty(ref _customizable, Names.Customizable, value); }
        }

        private bool _auditable;
        public virtual bool Auditable
        {
            get { return _auditable; }
            set { SetProperty(ref _auditable, Names.Auditable, value); }
        }


        #endregion
        

        #region mapping 

        /// <summary>
        /// "Folders" links a Domain to Root through the Root_Domain join table. Root.Id is matched
        /// to Root_Domain.Root_Id, and Root_Domain.Domain_Id points back here.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            return new List<MapItem>() {
				 new MapItem("Folders", typeof(Root), Root.Names.Id,typeof(Root_Domain),Root_Domain.Names.Root_Id,Root_Domain.Names.Domain_Id)
			};
        }



        #endregion



        #region Mandatory fields
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Name is the only required field. The three flags are left at false unless set.
                return new List<MandatoryField>{
            				 new MandatoryField("Name", typeof(string), "")
				};
            }
        }
        #endregion


		#region list object

        /// <summary>
        /// These are the backing lists for Roots and DomainTypes. CloneObject does not copy them.
        /// </summary>
        private IList<Root> _roots;
        private IList<DomainType> _domainTypes;

		/// <summary>
		/// List d'objet dépendant de 
		/// </summary>
		[DbIgnore]
        [MetaInfo(PropertyType = "Root", IsList = true, MiddleType = "Obdalin.CYTELIO.OM.Global.Root_Domain", LinkColumn = "Root_Id", MainColumn = "Domain_Id", MainId = "Id")]
        public virtual IList<Root> Roots
		{
			// This is a many-to-many link. Roots are found through Root_Domain rows whose
			// Domain_Id equals this Id, and those rows give the Root_Id.
			get { return BindList(ref _roots,typeof(Root_Domain), Root_Domain.Names.Root_Id,  Root_Domain.Names.Domain_Id, Id); }
			set { SetList(ref _roots, value); }
		}

		/// <summary>
		/// List d'objet dépendant de 
		/// </summary>
		[DbIgnore]
        [MetaInfo(PropertyName = "DomainTypes", PropertyType = "DomainType", IsList = true, ReferenceColumn = "Domain_Id", ColumnId = "Id")]
        public virtual IList<DomainType> DomainTypes
		{
			// This is a one-to-many link with no join table: it takes the DomainType rows whose
			// Domain_Id equals this Id.
			get { return BindList(ref _domainTypes, DomainType.Names.Domain_Id, Id); }
			set { SetList(ref _domainTypes, value); }
		}
		#endregion


        #region Clone
        // création d'un clone propre avec uniquement les données locales
        public Domain CloneObject()
        {
            // Only the local fields are copied. The clone's _roots and _domainTypes stay null.
            return new Domain
            {
                Id = this.Id,
                Name = this.Name,
                Active = this.Active,
                Customizable = this.Customizable,
                Auditable = this.Auditable,

            };
        }

        #endregion


        #region sub code

        /// <summary>
        /// Retourne le dictionnaire des liens du sub Code 
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            // Domain has no referenced codes, so this returns null rather than an empty
            // dictionary. Callers must check for null.
            return null;
        }

        #endregion



		#region Names
        /// <summary>
        /// Each string must stay equal to its property name, because SetProperty and the MetaInfo
        /// attributes refer to properties by these spellings. The two list names are included here
        /// as well.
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
            public static string Name { get { return "Name"; } }

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string Active { get { return "Active"; } }

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string Customizable { get { return "Customizable"; } }

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string Auditable { get { return "Auditable"; } }


            #region list object
            /// <summary>
            /// List d'objet dépendant de Domain
            /// </summary>
            public static string DomainTypes { get { return "DomainTypes"; } }
            /// <summary>
            /// List d'objet dépendant de Domain
            /// </summary>
            public static string Roots { get { return "Roots"; } }

            #endregion

        }
		#endregion
	}


}
