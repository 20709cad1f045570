using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 
///<doc>
///Enregistre dans ce fichier toute demande d'accès aux données d'un tiers, que ça soit suite à la connexion à un nouveau dossier ou lors de la connexion à son dossier.
///</doc>
/// </summary>

namespace Obdalin.CYTELIO.OM.Global
{
    /// <summary>
    /// One row per request to read a third party's data through a linked account, written both when
    /// a new folder is connected and on later connections to it.
    /// </summary>
    public class LinkedAccountLog : BaseOM,IHasId, IObdalinGlobal
    {
        private string _folder;
        /// <summary>
        /// 
        ///<doc>
        ///Le code du dossier 
        ///</doc>
        /// </summary>
		public virtual string Folder
        {
            get
            {
                return _folder;
            }
            set
			{
				// SetProperty receives the name from Names so change notification and mapping use
				// the same key as the MandatoryField rules below.
				this.SetProperty<string>(ref this._folder, Names.Folder, value);
            }
        }
        private Guid _folderSignature;
        /// <summary>
        /// 
        ///<doc>
        ///Clef unique du dossier. Cela protège de l'envoi de données à un dossier d'un autre client qui utiliserait le même code dossier
        ///</doc>
        /// </summary>
		public virtual Guid FolderSignature
        {
            get
            {
                return _folderSignature;
            }
            set
			{
				// Guid.Empty is the default here, so a log built without setting this still
				// carries a value of the right type; only the mandatory check can reject it.
				this.SetProperty<Guid>(ref this._folderSignature, Names.FolderSignature, value);
            }
        }
        private string _licence;
        /// <summary>
        /// 
        ///<doc>
        ///Le numéro de licence
        ///</doc>
        /// </summary>
		public virtual string Licence
        {
            get
            {
                return _licence;
            }
            set
			{
				this.SetProperty<string>(ref this._licence, Names.Licence, value);
            }
        }
        private string _provider;
        /// <summary>
        /// 
        ///<doc>
        ///Le code fournisseur d'authentification. Ce code est utilisé à travers toute l'application.
        ///</doc>
        /// </summary>
		public virtual string Provider
        {
            get
            {
                return _provider;
            }
            set
			{
				this.SetProperty<string>(ref this._provider, Names.Provider, value);
            }
        }
        private string _user;
        /// <summary>
        /// 
        ///<doc>
        ///Le login de l'utilisateur.
        ///</doc>
        /// </summary>
		public virtual string User
        {
            get
            {
                return _user;
            }
            set
			{
				this.SetProperty<string>(ref this._user, Names.User, value);
            }
        }
        private string _operation;
        /// <summary>
        /// 
        ///<doc>
        ///Le code de l'opération exécutée et qui accède aux données du compte lié.
        ///</doc>
        /// </summary>
		public virtual string Operation
        {
            get
            {
                return _operation;
            }
            set
			{
				this.SetProperty<string>(ref this._operation, Names.Operation, value);
            }
        }
        private string _value;
        /// <summary>
        /// 
        ///<doc>
        ///Une valeur libre
        ///</doc>
        /// </summary>
		public virtual string Value
        {
            get
            {
                return _value;
            }
            set
			{
				this.SetProperty<string>(ref this._value, Names.Value, value);
            }
        }

        /// <summary>
        /// Kept out of serialisation because the list is rebuilt on every read and describes the
        /// type, not this row.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on each call, so callers may change it without affecting
                // other instances.
                List<MandatoryField> list = new List<MandatoryField>();
                list.Add(new MandatoryField(Names.Folder,typeof(string),""));
                // Unlike the string fields, the third argument here is the property name itself
                // rather than an empty string.
                list.Add(new MandatoryField(Names.FolderSignature,typeof(Guid),Names.FolderSignature));
                list.Add(new MandatoryField(Names.Licence,typeof(string),""));
                list.Add(new MandatoryField(Names.Provider,typeof(string),""));
                list.Add(new MandatoryField(Names.User,typeof(string),""));
                list.Add(new MandatoryField(Names.Operation,typeof(string),""));
                return list;
            }
        }

        /// <summary>
        /// Property names of this class.
        /// </summary>
        public class Names
        {
            public static string Id { get { return nameof(Id); } }
            public static string Folder { get { return nameof(Folder); } }
            public static string FolderSignature { get { return nameof(FolderSignature); } }
            public static string Licence { get { return nameof(Licence); } }
            public static string Provider { get { return nameof(Provider); } }
            public static string User { get { return nameof(User); } }
            public static string Operation { get { return nameof(Operation); } }
            public static string Value { get { return nameof(Value); } }
        }

/// <summary>
/// Copies values only; the copy shares Id with the source, so saving both would target the same
/// row.
/// </summary>
public LinkedAccountLog CloneObject()
        {
            return new LinkedAccountLog
            {
Id = this.Id , 
Folder = this.Folder,
FolderSignature = this.FolderSignature,
Licence = this.Licence,
Provider = this.Provider,
User = this.User,
Operation = this.Operation,
Value = this.Value };
        }
        /// <summary>
        /// This entity has no reference codes to resolve, so null is returned rather than an empty
        /// dictionary.
        /// </summary>
        public override IDictionary<string , string> GetSubCodes()
        {
            return null;
        }
    }
}
