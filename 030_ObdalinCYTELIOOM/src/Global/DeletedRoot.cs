using System;
using System.Collections.Generic;
using Obdalin.CYTELIO.OM;

namespace Obdalin.CYTELIO.OM.Global
{
    //définition de la classe,de la table, avec le nom de la pk
    
    [Serializable]
    public class DeletedRoot : BaseOM, IHasCode, IHasId, IObdalinGlobal
	{

        #region properties
        /// <summary>
        /// Foreign key to the Root folder. The Root property below reads this key and writes it
        /// back when a Root object is assigned.
        /// </summary>
        private Guid _root_Id;
        public virtual Guid Root_Id
        {
            get { return _root_Id; }
            set { SetProperty(ref _root_Id, Names.Root_Id, value); }
        }

        private string _code;
        public virtual string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, Names.Code, value); }
        }

        private string _name;
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        private DateTime _deleted;
        public virtual DateTime Deleted
        {
            get { return _deleted; }
            set { SetProperty(ref _deleted, Names.Deleted, value); }
        }


        #endregion




        #region Mandatory fields
        /// <summary>
        /// A new list is built on each read, so changes made to the returned list are not kept.
        /// These names are literals and must match the property names exactly.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>{
            				 new MandatoryField("Root_Id", typeof(Guid), "Root")
				           ,new MandatoryField("Name", typeof(string), "")
				};
            }
        }
        #endregion



        #region referenced object 
		//rechercher automatiquement les object liés mais ne s'en occupe pas en sauvegarde.
		//la prise en charge des liens en sauvegarde se fait propriété par propriété 
		
        private Root _root;
		/// <summary>
		/// reference --> Root
		/// </summary>
        [DbIgnore]
        [MetaInfo(PropertyName = "Root", PropertyType = "Root", ColumnId = "Root_Id")]
        public Root Root
		{
			// The cached _root is looked up by Root_Id. Assigning Root passes a callback that
			// copies the chosen object's key into Root_Id.
			get { return Bind(ref _root, Root_Id); }
			set { Set(ref _root, value, (p) => Root_Id  = p); }
		}

		#endregion 



        #region Clone
        // création d'un clone propre avec uniquement les données locales
        public DeletedRoot CloneObject()
        {
            // Only the local fields are copied, so the clone starts with no cached Root object.
            return new DeletedRoot
            {
                Id = this.Id,
                Root_Id = this.Root_Id,
                Code = this.Code,
                Name = this.Name,
                Deleted = this.Deleted,

            };
        }

        #endregion


        #region sub code

        /// <summary>
        /// Retourne le dictionnaire des liens du sub Code 
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            // There is a single entry: Root_Id is followed to Root.Id, and Root.Code is returned
            // as the sub code for "Root".
            var subprop = new List<SubPropertyInfo>();

            // récupération des codes à afficher pour la propriété qui ne sont pas en contenu d'objet            
            subprop.Add(new SubPropertyInfo() { PropertyName = "Root", FieldReturn = Root.Names.Code, ObjectPropertyType = typeof(Root), PropertyReferenceFrom = DeletedRoot.Names.Root_Id, PropertyReferenceTo = "Id" });

            // récupérer le code auto ou sa sous partie dans les objets référencés
            return GetSubCode<DeletedRoot>(Id, subprop);
        }

        #endregion



        #region Names
        /// <summary>
        /// Each string must stay equal to its property name, because the literals in MandatoryField
        /// and MetaInfo rely on the same spelling.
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
            public static string Root_Id { get { return "Root_Id"; } }

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string Code { get { return "Code"; } }

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string Name { get { return "Name"; } }

            /// <summary>
            /// Nom de la Proopriété
            /// </summary>
            public static string Deleted { get { return "Deleted"; } }

            #region referenced object 

            public static string Root { get { return "Root"; } }

            #endregion


        }
		#endregion 



    }


}
