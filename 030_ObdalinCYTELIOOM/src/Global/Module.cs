/*
 * Describes a module by add-in, name, assembly name, description, author, ModuleType and an
 * integer category, along with version and created/modified audit fields and a deleted flag. Its
 * Processes list is bound by matching Process rows on Module_Id against this module's Id. Setters
 * route through SetProperty with keys from Names. AddIn, Name, AssemblyName and Type are declared
 * mandatory. GetSubCodes returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    public class Module : BaseOM,IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {

        private int _version;
		public virtual int Version
        {
            get
            {
                return _version;
            }
            set
			{
				this.SetProperty<int>(ref this._version, Names.Version, value);
            }
        }
        private DateTime? _modified;
		public virtual DateTime? Modified
        {
            get
            {
                return _modified;
            }
            set
			{
				this.SetProperty<DateTime?>(ref this._modified, Names.Modified, value);
            }
        }
        private Guid _modifiedBy;
		public virtual Guid ModifiedBy
        {
            get
            {
                return _modifiedBy;
            }
            set
			{
				this.SetProperty<Guid>(ref this._modifiedBy, Names.ModifiedBy, value);
            }
        }
        private DateTime? _created;
		public virtual DateTime? Created
        {
            get
            {
                return _created;
            }
            set
			{
				this.SetProperty<DateTime?>(ref this._created, Names.Created, value);
            }
        }
        private Guid _createdBy;
		public virtual Guid CreatedBy
        {
            get
            {
                return _createdBy;
            }
            set
			{
				this.SetProperty<Guid>(ref this._createdBy, Names.CreatedBy, value);
            }
        }
        private string _addIn;
		public virtual string AddIn
        {
            get
            {
                return _addIn;
            }
            set
			{
				this.SetProperty<string>(ref this._addIn, Names.AddIn, value);
            }
        }
        private string _name;
		public virtual string Name
        {
            get
            {
                return _name;
            }
            set
			{
				this.SetProperty<string>(ref this._name, Names.Name, value);
            }
        }
        private string _assemblyName;
		public virtual string AssemblyName
        {
            get
            {
                return _assemblyName;
            }
            set
			{
				this.SetProperty<string>(ref this._assemblyName, Names.AssemblyName, value);
            }
        }
        private string _description;
		public virtual string Description
        {
            get
            {
                return _description;
            }
            set
			{
				this.SetProperty<string>(ref this._description, Names.Description, value);
            }
        }
        private string _author;
		public virtual string Author
        {
            get
            {
                return _author;
            }
            set
			{
				this.SetProperty<string>(ref this._author, Names.Author, value);
            }
        }
        private ModuleType _type;
		public virtual ModuleType Type
        {
            get
            {
                return _type;
            }
            set
			{
				this.SetProperty<ModuleType>(ref this._type, Names.Type, value);
            }
        }
        private int _category;
		public virtual int Category
        {
            get
            {
                return _category;
            }
            set
			{
				this.SetProperty<int>(ref this._category, Names.Category, value);
            }
        }
        private bool _deleted;
		public virtual bool deleted
        {
            get
            {
                return _deleted;
            }
            // The setter is internal, so code outside this assembly can read deleted but cannot
            // change it. CloneObject can still copy it because it runs inside this class.
            internal set
			{
				this.SetProperty<bool>(ref this._deleted, Names.deleted, value);
            }
        }


        private IList<Process> _processes;
		[DbIgnore()]
        [MetaInfo(PropertyName = "Processes", IsList = true, PropertyType = "Process", ReferenceColumn = "Module_Id", ColumnId = "Id")]
        public virtual IList<Process> Processes
        {
            get
            {
                // Selects the Process rows whose Module_Id equals this Id, the same column that
                // MetaInfo names as ReferenceColumn. The false flag matches the one given to
                // SetList.
                return BindList<Process>(ref _processes, Process.Names.Module_Id, Id, false); ;
            }
            set
            {
				SetList<IList<Process>>(ref this._processes, value, false);
            }
        }

        /// <summary>
        /// AddIn, Name and AssemblyName are required as strings and Type as ModuleType, all with an
        /// empty third argument. Description, Author and Category are not listed.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                List<MandatoryField> list = new List<MandatoryField>();
                list.Add(new MandatoryField(Names.AddIn,typeof(string),""));
                list.Add(new MandatoryField(Names.Name,typeof(string),""));
                list.Add(new MandatoryField(Names.AssemblyName,typeof(string),""));
                list.Add(new MandatoryField(Names.Type,typeof(ModuleType),""));
                return list;
            }
        }

        /// <summary>
        /// Property names of this class.
        /// </summary>
        public class Names
        {
            /// <summary>
            /// Entries are nameof strings, so Names.deleted is the lowercase "deleted" and matches
            /// the property exactly.
            /// </summary>
            public static string Id { get { return nameof(Id); } }
            public static string Version { get { return nameof(Version); } }
            public static string Modified { get { return nameof(Modified); } }
            public static string ModifiedBy { get { return nameof(ModifiedBy); } }
            public static string Created { get { return nameof(Created); } }
            public static string CreatedBy { get { return nameof(CreatedBy); } }
            public static string AddIn { get { return nameof(AddIn); } }
            public static string Name { get { return nameof(Name); } }
            public static string AssemblyName { get { return nameof(AssemblyName); } }
            public static string Description { get { return nameof(Description); } }
            public static string Author { get { return nameof(Author); } }
            public static string Type { get { return nameof(Type); } }
            public static string Category { get { return nameof(Category); } }
            public static string deleted { get { return nameof(deleted); } }
            public static string Processes { get { return nameof(Processes); } }
        }

/// <summary>
/// Copies every scalar field, deleted included, and keeps the same Id. The Processes list is not
/// copied, so the clone binds its own list from that Id.
/// </summary>
public Module CloneObject()
        {
            return new Module
            {
Id = this.Id , 
Version = this.Version,
Modified = this.Modified,
ModifiedBy = this.ModifiedBy,
Created = this.Created,
CreatedBy = this.CreatedBy,
AddIn = this.AddIn,
Name = this.Name,
AssemblyName = this.AssemblyName,
Description = this.Description,
Author = this.Author,
Type = this.Type,
Category = this.Category,
deleted = this.deleted };
        }
        /// <summary>
        /// Returns null instead of an empty dictionary, so callers must check for null before they
        /// read the result.
        /// </summary>
        public override IDictionary<string , string> GetSubCodes()
        {
            return null;
        }
    }
}
