/*
 * Records a deleted folder: a code, a name, the deletion time and the Guid of the folder it refers
 * to, plus a Folder object that can be bound from that Guid. Folder_Id and Folder are coupled.
 * Once a Folder object is held, its Id wins over the stored Guid, and assigning a Folder hands Set
 * a callback that writes into Folder_Id. GetSubCodes uses the same Folder_Id-to-Id link to fetch
 * the folder's Code.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    public class DeletedFolder : BaseOM, IHasCode, IHasId, IObdalinGlobal
    {
        private Guid _folder_Id;
        private string _code, _name;
        private DateTime _deleted;
        private Folder _folder;

        public class Names
        {
            public static string Id
            {
                get { return "Id"; }
            }

            public static string Folder_Id
            {
                get { return "Folder_Id"; }
            }

            public static string Code
            {
                get { return "Code"; }
            }

            public static string Name
            {
                get { return "Name"; }
            }

            public static string Deleted
            {
                get { return "Deleted"; }
            }

            public static string Folder
            {
                get { return "Folder"; }
            }
        }

        /// <summary>
        /// Prefers the held Folder's Id over the stored _folder_Id. If Folder holds an object with
        /// Id A while _folder_Id is B, this returns A; with no Folder held it returns B. The setter
        /// only changes _folder_Id, so it has no visible effect while a Folder object is held.
        /// </summary>
        public virtual Guid Folder_Id
        {
            get
            {
                if (_folder != null)
                    return _folder.Id;

                return _folder_Id;
            }
            set
            {
                SetProperty(ref _folder_Id, Names.Folder_Id, value);
            }
        }

        public virtual string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, Names.Code, value); }
        }

        public virtual string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, Names.Name, value); }
        }

        public virtual DateTime Deleted
        {
            get { return _deleted; }
            set { SetProperty(ref _deleted, Names.Deleted, value); }
        }

        /// <summary>
        /// Only Name is required here; Code and Folder_Id are not listed.
        /// </summary>
        [ObdaLinSerializeIgnore]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                return new List<MandatoryField>
                {
                    new MandatoryField(Names.Name, typeof(string), "")
                };
            }
        }

        /// <summary>
        /// The Guid column behind this reference is Folder_Id, as the MetaInfo ColumnId states.
        /// </summary>
        [ObdaLinSerializeIgnore]
        [DbIgnore]
        [MetaInfo(PropertyName = "Folder", ColumnId = "Folder_Id", PropertyType = nameof(Folder))]
        public Folder Folder
        {
            get
            {
                // Passes the resolved Folder_Id from the getter above, so the lookup uses the held
                // folder's Id or the stored Guid.
                return Bind(ref _folder, Folder_Id, ColumnId: Names.Folder);
            }
            set
            {
                // The callback keeps Folder_Id in step with the value Set passes it for the
                // assigned folder.
                Set(ref _folder, value, p => Folder_Id = p, ColumnId: Names.Folder);
            }
        }

        /// <summary>
        /// Reads Folder_Id through its getter, so the clone gets the held folder's Id when there is
        /// one, but the Folder object itself is not copied.
        /// </summary>
        public DeletedFolder CloneObject()
        {
            return new DeletedFolder()
            {
                Id = this.Id,
                Folder_Id = this.Folder_Id,
                Code = this.Code,
                Name = this.Name,
                Deleted = this.Deleted
            };
        }

        /// <summary>
        /// Describes one reference: follow this record's Folder_Id to Folder.Id and return Folder's
        /// Code under the key Folder. GetSubCode&lt;DeletedFolder&gt; then resolves it for this
        /// record's Id.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            var subs = new List<SubPropertyInfo>();

            subs.Add(new SubPropertyInfo()
            {
                FieldReturn = Folder.Names.Code,
                ObjectPropertyType = typeof(Folder),
                PropertyReferenceFrom = Names.Folder_Id,
                PropertyReferenceTo = "Id",
                PropertyName = Names.Folder
            });
            return GetSubCode<DeletedFolder>(Id, subs);
        }
    }
}
