using System;

namespace Obdalin.CYTELIO.OM
{
    public class MapItem
    {
        /// <summary>
        /// For a direct mapping IntermediateType is null and both intermediate columns are empty
        /// strings.
        /// </summary>
        public MapItem(string propertyName, Type resultType, string resultColumn, Type intermediaType, string inter_ResultColumn, string inter_RootColumn, Cascade cascade, bool isList = false, bool isBackward = false)
        {
            Name = propertyName;
            ResultType = resultType;
            ResultColumn = resultColumn;

            IntermediateType = intermediaType;
            Intermediate_ResultColumn = inter_ResultColumn;
            Intermediate_RootColumn = inter_RootColumn;

            IsBackward = isBackward;
            IsList = isList;
            // Flags are only ever set to true, so a cascade value not matched below leaves all
            // four false.
            ConvertCascadeToBoolean(cascade);
        }

        public MapItem(string propertyName, Type resultType, string resultColumn, Cascade cascade, bool isList = false, bool isBackward = false)
            : this(propertyName, resultType, resultColumn, null, string.Empty, string.Empty, cascade, isList, isBackward)
        {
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

        // used in Save, Delete, Insert
        public bool IsInsert { get; set; }

        public bool IsUpdate { get; set; }

        public bool IsDelete { get; set; }

        public bool IsDeleteOrphan { get; set; }

        /// <summary>
        /// Null means nullability was left unspecified, since no constructor assigns it.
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
        /// Each level adds to the previous one: Save inserts, SaveUpdate also updates, All also
        /// deletes, AllDeleteOrphan also removes orphans. Plain DeleteOrphan does not set IsDelete.
        /// </summary>
        private void ConvertCascadeToBoolean(Cascade cascade)
        {
            switch (cascade)
            {
                
                case Cascade.Save:
                    IsInsert = true;
                    break;
                case Cascade.Update:
                    IsUpdate = true;
                    break;
                case Cascade.Delete:
                    IsDelete = true;
                    break;
                case Cascade.DeleteOrphan:
                    IsDeleteOrphan = true;
                    break;
                case Cascade.SaveUpdate:
                    IsInsert = true;
                    IsUpdate = true;
                    break;
                case Cascade.All:
                    IsInsert = true;
                    IsUpdate = true;
                    IsDelete = true;
                    break;
                case Cascade.AllDeleteOrphan:
                    IsInsert = true;
                    IsUpdate = true;
                    IsDelete = true;
                    IsDeleteOrphan = true;
                    break;
            }
        }
    }
}
