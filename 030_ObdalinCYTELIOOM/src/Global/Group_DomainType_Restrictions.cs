/*
 * Models one restriction row linking a Group to a DomainType, with integer read, write and delete
 * levels. Unlike Group_Component_Restrictions, it has no audit or version fields, and its levels
 * are Int32 rather than bool. Group and DomainType are bound from their ids, both ids are
 * mandatory, and GetSubCodes returns null.
 */
using System;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM.Global
{
    /// <summary>
    /// Group_DomainType_Restrictions Object Model.
    /// </summary>
    public class Group_DomainType_Restrictions : BaseOM, IHasId, IObdalinGlobal
    {

        #region Names
        /// <summary>
        /// Keys for SetProperty and the mandatory list. There are no audit entries, since the type
        /// has no audit properties.
        /// </summary>
        public class Names
        {
            public static string Id => "Id";
            public static string Group_Id => "Group_Id";
            public static string DomainType_Id => "DomainType_Id";
            public static string ReadLevel => "ReadLevel";
            public static string WriteLevel => "WriteLevel";
            public static string DeleteLevel => "DeleteLevel";
            public static string Group => "Group";
            public static string DomainType => "DomainType";
        }
        #endregion

        #region Members

        private Guid _group_Id;
        private Guid _domainType_Id;
        /// <summary>
        /// The levels are Int32, so any integer is accepted here; this class places no range on
        /// them.
        /// </summary>
        private Int32 _readLevel;
        private Int32 _writeLevel;
        private Int32 _deleteLevel;
        #endregion

        #region Props

        /// <summary>
        /// Id of the group this restriction belongs
        /// </summary>
        public virtual Guid Group_Id
        {
            get { return _group_Id; }
            set { SetProperty(ref _group_Id, Names.Group_Id, value); }
        }
        /// <summary>
        /// Reference to the DomainType object
        /// </summary>
        public virtual Guid DomainType_Id
        {
            get { return _domainType_Id; }
            set { SetProperty(ref _domainType_Id, Names.DomainType_Id, value); }
        }
        /// <summary>
        /// Level of read restriction (0.That's what SM Layer will ALWAYS check)
        /// </summary>
        public virtual Int32 ReadLevel
        {
            get { return _readLevel; }
            set { SetProperty(ref _readLevel, Names.ReadLevel, value); }
        }
        /// <summary>
        /// Level of write restriction. (0.That's what SM Layer will ALWAYS check)
        /// </summary>
        public virtual Int32 WriteLevel
        {
            get { return _writeLevel; }
            set { SetProperty(ref _writeLevel, Names.WriteLevel, value); }
        }
        /// <summary>
        /// Level of delete restriction. (0.That's what SM Layer will ALWAYS check)
        /// </summary>
        public virtual Int32 DeleteLevel
        {
            get { return _deleteLevel; }
            set { SetProperty(ref _deleteLevel, Names.DeleteLevel, value); }
        }
        #endregion
        #region Mandatory

        /// <summary>
        /// The list of Mandatory info of the object
        /// </summary>
        [ObdaLinSerializeIgnore()]
        public override List<MandatoryField> MandatoryField
        {
            get
            {
                // Requires Group_Id and DomainType_Id as Guids, each paired with the name of its
                // bound property, in a list built fresh on every read.
                return new List<MandatoryField>() { new MandatoryField(Names.Group_Id, typeof(Guid), Names.Group), new MandatoryField(Names.DomainType_Id, typeof(Guid), Names.DomainType)};
            }
        }
        #endregion
        #region PropertyBinds
        private Group _group;

        [DbIgnore()]
        [MetaInfo(PropertyName = "Group", ColumnId = "Group_Id", PropertyType = nameof(Group))]
        public Group Group
        {
            // Bind reads through Group_Id, and Set's callback writes a Guid into Group_Id, so
            // assigning a group also updates the id. DomainType below follows the same pattern.
            get { return Bind(ref _group, Group_Id); }
            set { Set(ref _group, value, p => Group_Id = p); }
        }
        private DomainType _domainType;

        [DbIgnore()]
        [MetaInfo(PropertyName = "DomainType", ColumnId = "DomainType_Id", PropertyType = nameof(DomainType))]
        public DomainType DomainType
        {
            get { return Bind(ref _domainType, DomainType_Id); }
            set { Set(ref _domainType, value, p => DomainType_Id = p); }
        }
        #endregion
        #region Clone

        /// <summary>
        /// Copies Id, both ids and the three levels. The cached _group and _domainType are not
        /// carried over.
        /// </summary>
        public Group_DomainType_Restrictions CloneObject()
        {
            return new Group_DomainType_Restrictions()
            {
                Id = Id,
                Group_Id = Group_Id,
                DomainType_Id = DomainType_Id,
                ReadLevel = ReadLevel,
                WriteLevel = WriteLevel,
                DeleteLevel = DeleteLevel
            };
        }
        #endregion
        #region SubCode

        public override IDictionary<string, string> GetSubCodes()
        {
            // Returns null, not an empty dictionary, so no DomainType code is resolved as a sub
            // code and callers must handle null.
            return null;
        }
        #endregion

    }
}
