/*
 * Models a group of global parameters identified by Code, which is its only mandatory field.
 * Params holds the GlobalParam rows whose GlobalParamGroup_Id equals this group's Id. GetMappings
 * registers that same link with Cascade.All, and the Params getter loads it through BindList.
 * Scalar setters go through SetProperty with keys from Names, CloneObject copies scalars only, and
 * GetSubCodes returns null since the group has no reference ids of its own.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    /// <summary>
    /// GlobalParamGroup Object Model.
    /// </summary>
    public class GlobalParamGroup : BaseOM, IHasCode, IHasId, IVersionOM, IAuditLog, IObdalinGlobal
    {
        /// <summary>
        /// Alias under which queries join the group to its parameters.
        /// </summary>
        public const string NAME = nameof(GlobalParamGroup);

        #region Names
        /// <summary>
        /// Keys for SetProperty and the mappings. Params names the child list, not a column.
        /// </summary>
        public class Names
        {
            public static string Id => "Id";
            public static string Version => "Version";
            public static string Modified => "Modified";
            public static string ModifiedBy => "ModifiedBy";
            public static string Created => "Created";
            public static string CreatedBy => "CreatedBy";
            public static string Code => "Code";
            public static string Params => "Params";
        }
        #endregion

        #region Members

        private int _version;
        private DateTime? _modified;
        private Guid _modifiedBy;
        private DateTime? _created;
        private Guid _createdBy;
        private string _code;
        /// <summary>
        /// Cache behind Params, written in this class only through BindList and SetList.
        /// </summary>
        private IList<GlobalParam> _params;
        #endregion

        #region Mappings

        /// <summary>
        /// Registers one relation and builds a new list on each call: the Params list of
        /// GlobalParam rows joined on their GlobalParamGroup_Id, with Cascade.All and two true
        /// flags.
        /// </summary>
        internal override IList<MapItem> GetMappings()
        {
            List<MapItem> mapItemList = new List<MapItem>();
            mapItemList.Add(new MapItem(Names.Params, typeof(GlobalParam), GlobalParam.Names.GlobalParamGroup_Id, Cascade.All, true, true));
            return mapItemList;
        }
        #endregion

        #region Props

        /// <summary>
        /// Version of the object
        /// </summary>
        public virtual int Version
        {
            get { return _version; }
            set { SetProperty(ref _version, Names.Version, value); }
        }
        /// <summary>
        /// Modification date of this object
        /// </summary>
        public virtual DateTime? Modified
        {
            get { return _modified; }
            set { SetProperty(ref _modified, Names.Modified, value); }
        }
        /// <summary>
        /// User Id that made the change
        /// </summary>
        public virtual Guid ModifiedBy
        {
            get { return _modifiedBy; }
            set { SetProperty(ref _modifiedBy, Names.ModifiedBy, value); }
        }
        /// <summary>
        /// Date of creation of this object
        /// </summary>
        public virtual DateTime? Created
        {
            get { return _created; }
            set { SetProperty(ref _created, Names.Created, value); }
        }
        /// <summary>
        /// User Id that made the creation
        /// </summary>
        public virtual Guid CreatedBy
        {
            get { return _createdBy; }
            set { SetProperty(ref _createdBy, Names.CreatedBy, value); }
        }
        /// <summary>
        /// The code that is used for filtering our small lists (ie. GenderGroup, SalaryType...)
        /// </summary>
        public virtual string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, Names.Code, value); }
        }

        #endregion
        #region Mandatory

        /// <summary>
        /// The list of Mandatory info of the object
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField
        {
            // Built anew on each read, with Code as the only required field.
            get { return new List<MandatoryField>() { new MandatoryField(Names.Code, typeof(string), "") }; }
        }
        #endregion
        #region PropertyBinds

        [DbIgnore()]
        [MetaInfo(PropertyName = "Params", IsList = true, PropertyType = nameof(GlobalParam), ReferenceColumn = "GlobalParamGroup_Id", ColumnId = "Id")]
        public virtual IList<GlobalParam> Params
        {
            // The getter asks BindList for GlobalParam rows whose GlobalParamGroup_Id equals this
            // Id and passes OrderNumber as the last argument. The setter hands the new list to
            // SetList with the same true flag the getter uses.
            get { return BindList(ref _params, GlobalParam.Names.GlobalParamGroup_Id, Id, true, GlobalParam.Names.OrderNumber); }
            set { SetList(ref _params, value, true); }
        }
        #endregion
        #region Clone

        /// <summary>
        /// Copies Id, the audit fields, Version and Code only. _params is not copied, so the
        /// clone's Params comes again from BindList using the copied Id.
        /// </summary>
        public GlobalParamGroup CloneObject()
        {
            return new GlobalParamGroup()
            {
                Id = Id,
                Version = Version,
                Modified = Modified,
                ModifiedBy = ModifiedBy,
                Created = Created,
                CreatedBy = CreatedBy,
                Code = Code
            };
        }
        #endregion
        #region SubCode

        /// <summary>
        /// Returns null rather than an empty dictionary, so callers must check for null before
        /// reading the result.
        /// </summary>
        public override IDictionary<string, string> GetSubCodes()
        {
            return null;
        }
        #endregion

    }
}
