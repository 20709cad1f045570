namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Cascade behaviour of an association. The four base flags (Save, Update, Delete,
    /// DeleteOrphan) are what MapItem turns into IsInsert, IsUpdate, IsDelete and IsDeleteOrphan;
    /// every other name is a combination of them, and a reference that is only read or linked
    /// (Nullify, Disattach, Read, Bind, Link, ...) cascades nothing.
    /// </summary>
    [System.Flags]
    public enum Cascade : short
    {
        /// <summary>
        /// Cascade behaviour applied to an association.
        /// </summary>
        None = 0,
        Save = 1,
        Update = 2,
        Delete = 4,
        DeleteOrphan = 8,
        SaveUpdate = Save | Update,
        All = Save | Update | Delete,
        AllDeleteOrphan = All | DeleteOrphan,

        // insert of the related objects with the owner
        Insert = Save,
        Add = Save,
        AutoAdd = Save,
        AllInsert = Save,
        // update of the related objects with the owner
        AutoUpdate = Update,
        CreateUpdate = SaveUpdate,
        AllButDelete = SaveUpdate,
        ExceptReference = SaveUpdate,
        // delete of the related objects with the owner
        Remove = Delete,
        AutoDelete = Delete,
        DeleteOnly = Delete,
        DeleteCascade = Delete,
        DeleteChildren = Delete,
        DeleteAll = Delete,
        DeleteParent = Delete,
        RemoveInclusive = Delete,
        SaveDelete = Save | Delete,
        // delete of the related objects the owner no longer refers to
        RemoveExclusive = DeleteOrphan,
        DeleteIfNotExist = DeleteOrphan,
        DeleteReferenceModify = SaveUpdate | DeleteOrphan,
        // the related objects follow the owner in every operation
        Always = All,
        OneToMany = All,
        // link rows saved with the owner (a link table's rows always go when the owner is deleted)
        Children = SaveUpdate,
        // references only: the key is written, the related object is never saved or deleted
        Nullify = None,
        Disattach = None,
        OnlyReferences = None,
        ManyToOne = None,
        Read = None,
        Bind = None,
        Link = None,
        Req = None,

        // names read by the DAL's cascade tests (CriteriaUtility)
        AllEX = All,
        AllNV = SaveUpdate | DeleteOrphan,
        AllNVOR = Update,
        UpdateEX = SaveUpdate,
        CreateEX = Save,
        DeleteEX = Delete,
        UpdateNV = DeleteOrphan
    }
}
