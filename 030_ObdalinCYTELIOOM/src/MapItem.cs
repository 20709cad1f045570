using System;

namespace Obdalin.CYTELIO.OM
{
    public class MapItem
    {
        /// <summary>
        /// For a direct mapping IntermediateType is null and both intermediate columns are empty
        /// strings.
        /// </summary>
        /// <remarks>
        /// isReferenceProperty marks a collection of existing objects reached through the link
        /// table (a list of references); isBothDirection marks a link read from either side.
        /// </remarks>
        public MapItem(string propertyName, Type resultType, string resultColumn, Type intermediaType, string inter_ResultColumn, string inter_RootColumn, Cascade cascade = Cascade.None, bool isList = false, bool isBackward = false, bool isReferenceProperty = false, bool isBothDirection = false)
        {
            Name = propertyName;
            ResultType = resultType;
            ResultColumn = resultColumn;

            IntermediateType = intermediaType;
            Intermediate_ResultColumn = inter_ResultColumn;
            Intermediate_RootColumn = inter_RootColumn;

            IsBackward = isBackward;
            IsList = isList || isReferenceProperty;
            IsReferenceProperty = isReferenceProperty;
            IsBothDirection = isBothDirection;
            ConvertCascadeToBoolean(cascade);
        }

        /// <summary>
        /// nullable sets AllowNull (whether the key may stay empty); isAggregateList marks a list
        /// whose foreign key lives on the listed objects, i.e. a list read backward.
        /// </summary>
        public MapItem(string propertyName, Type resultType, string resultColumn, Cascade cascade, bool isList = false, bool isBackward = false, bool? nullable = null, bool isAggregateList = false)
            : this(propertyName, resultType, resultColumn, null, string.Empty, string.Empty, cascade, isList || isAggregateList, isBackward || isAggregateList)
        {
            AllowNull = nullable;
        }


        /// <summary>
        /// isList is passed as false here and then overwritten by SetCollectionType.
        /// </summary>
        public MapItem(string propertyName, Type resultType, string resultColumn
            , Cascade cascade, CollectionType collectionType, bool isBackward = false)
            : this(propertyName, resultType, resultColumn, null, string.Empty, string.Empty, cascade, false, isBackward)
        {
            SetCollectionType(collectionType);
        }

        /// <summary>
        /// KeyColumn and ValueColumn are only assigned through this overload and stay null
        /// otherwise.
        /// </summary>
        public MapItem(string propertyName, Type resultType, string resultColumn
            , string keyColumn, string valueColumn
            , Cascade cascade, CollectionType collectionType, bool isBackward = false)
            : this(propertyName, resultType, resultColumn, cascade, collectionType, isBackward)
        {
            KeyColumn = keyColumn;
            ValueColumn = valueColumn;
        }

        // used in Query

        public string Name { get; set; }

        public string ResultColumn { get; set; }

        public string Intermediate_ResultColumn {get; set; }

        public string Intermediate_RootColumn { get; set; }

        public Type ResultType { get; set; }

        public Type IntermediateType { get; set; }

        public bool IsBackward { get; set; }

        public bool IsList { get; set; }

        public bool IsDictionary { get; set; }

        public bool IsReferenceProperty { get; set; }

        public bool IsBothDirection { get; set; }

        // used in Save, Delete, Insert
        public bool IsInsert { get; set; }

        public bool IsUpdate { get; set; }

        public bool IsDelete { get; set; }

        public bool IsDeleteOrphan { get; set; }

        /// <summary>
        /// Null means nullability was left unspecified (no nullable argument given).
        /// </summary>
        public bool? AllowNull { get; set; }

        public string KeyColumn { get; set; }

        public string ValueColumn { get; set; }

        public string OrderColumn { get; set; }

        public ConditionExpress ConditionExpress { get; set; } 

        /// <summary>
        /// Through the constructors IsList and IsDictionary are never both true, and an unmatched
        /// value leaves both as the chained constructor set them.
        /// </summary>
        private void SetCollectionType(CollectionType collectionType)
        {
            switch (collectionType)
            {
                case CollectionType.None:
                    IsList = false;
                    IsDictionary = false;
                    break;
                case CollectionType.List:
                    IsList = true;
                    IsDictionary = false;
                    break;
                
                case CollectionType.Dictionary:
                    IsList = false;
                    IsDictionary = true;
                    break;
            }
        }

        /// <summary>
        /// Each base flag of the cascade sets its own boolean, so a combination such as
        /// Insert | Delete sets both IsInsert and IsDelete, and None sets nothing.
        /// </summary>
        private void ConvertCascadeToBoolean(Cascade cascade)
        {
            IsInsert = (cascade & Cascade.Save) == Cascade.Save;
            IsUpdate = (cascade & Cascade.Update) == Cascade.Update;
            IsDelete = (cascade & Cascade.Delete) == Cascade.Delete;
            IsDeleteOrphan = (cascade & Cascade.DeleteOrphan) == Cascade.DeleteOrphan;
        }
    }
}
