/*
 * Records a registered assembly by Name, PartialName, an XmlMappings text and a
 * CustomAssemblyType, along with version and audit stamps. Each setter routes its value, with a
 * key from Names, through the inherited SetProperty. MandatoryField requires Name, PartialName and
 * Type, and CloneObject copies every stored value, Id included, into a new instance.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    public class CustomAssembly : BaseOM, IHasId, IVersionOM, IAuditLog
    {
        /// <summary>
        /// Keys handed to SetProperty and MandatoryField; each returns its own member name.
        /// </summary>
        public class Names
        {
            public static string Id { get { return "Id"; } }

            public static string Version { get { return "Version"; } }

            public static string Created { get { return "Created"; } }

            public static string CreatedBy { get { return "CreatedBy"; } }

            public static string Modified { get { return "Modified"; } }

            public static string ModifiedBy { get { return "ModifiedBy"; } }

            public static string Name { get { return "Name"; } }

            public static string PartialName { get { return "PartialName"; } }

            public static string XmlMappings { get { return "XmlMappings"; } }

            public static string Type { get { return "Type"; } }
        }

        /// <summary>
        /// Backing fields, written only through SetProperty in the setters below.
        /// </summary>
        private int _version;
        private DateTime? _created;
        private Guid _createdBy;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private string _name;
        private string _partialName;
        /// <summary>
        /// Held as one string and left out of MandatoryField, so it can remain null while the
        /// required fields are set.
        /// </summary>
        private string _xmlMappings;
        private CustomAssemblyType _type;

        /// <summary> Version </summary>
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }

        /// <summary> Creation date </summary>
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }

        /// <summary> Owner of the item </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }

        /// <summary> Date modified </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }

        /// <summary> Item modified by user </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }

        /// <summary> Name </summary>
        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        /// <summary> The assembly name without path </summary>
        public virtual string PartialName
        {
            get { return _partialName; }
            set { SetProperty(ref _partialName, Names.PartialName, value); }
        }

        /// <summary> XmlMappings </summary>
        public virtual string XmlMappings
        {
            get { return _xmlMappings; }
            set { SetProperty(ref _xmlMappings, Names.XmlMappings, value); }
        }

        /// <summary> Type </summary>
        public virtual CustomAssemblyType Type
        {
            get { return _type; }
            set { SetProperty(ref _type, Names.Type, value); }
        }

        /// <summary>
        /// Fields to validate to determine if the entity can be saved
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // A new list is built on each read, so changes to the returned list do not change
                // the rule. The three entries use Names keys, so a renamed key must be renamed
                // here as well.
                return new List<MandatoryField>() {
                    new MandatoryField(Names.Name, typeof(string), ""),
                    new MandatoryField(Names.PartialName, typeof(string), ""),
                    new MandatoryField(Names.Type, typeof(CustomAssemblyType), "")};
            }
        }

        /// <summary>
        /// Copy Constructor
        ///
        /// Copy the instance including this.Id
        ///
        /// </summary>
        /// <returns>A copy of object if copy constructor has been implemented, else returns null</returns>
        /// <developer>auto-generated</developer>
        public CustomAssembly CloneObject()
        {
            // The object initializer runs each public setter, so SetProperty sees every copied
            // value. String values are shared references, which does no harm because strings are
            // immutable.
            return new CustomAssembly
            {
                Id = this.Id,
                Version = this.Version,
                Created = this.Created,
                CreatedBy = this.CreatedBy,
                Modified = this.Modified,
                ModifiedBy = this.ModifiedBy,
                Name = this.Name,
                PartialName = this.PartialName,
                XmlMappings = this.XmlMappings,
                Type = this.Type
            };
        }

        public override IDictionary<string, string> GetSubCodes()
        {
            // Returns null, not an empty dictionary.
            return null;
        }
    }
}
