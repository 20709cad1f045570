/*
 * Contract the entity objects use to reach their data. It covers lookups of one or many objects by
 * a property value, lists through a linking type, dictionaries, localized and custom values,
 * saving, and the current session context.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obdalin.CYTELIO.OM
{
    /// <summary>
    /// Provider used by the objects to load and save their data
    /// </summary>
    internal interface IDataProvider
    {
        T Get<T>(ResultState state, string propertyName, object propertyValue);

        /// <summary>
        /// Both middleType overloads list T through an intermediate type, matched on mainId; the
        /// second adds ordering, and its linkOrderBy defaults to null.
        /// </summary>
        IList<T> List<T>(ResultState state, System.Type middleType, string linkColumn, string mainColumn, Guid mainId);

        IList<T> List<T>(ResultState state, System.Type middleType, string linkColumn, string mainColumn, Guid mainId, string orderBy, string linkOrderBy = null);

        IList<T> List<T>(ResultState state, string propertyName, object propertyValue);

        IList<T> List<T>(ResultState state, string propertyName, object propertyValue, ConditionExpress filters);

        /// <summary>
        /// The only non-generic list, which takes the entity type at run time and returns an
        /// untyped IList.
        /// </summary>
        IList List(System.Type entityType, string propertyName, object propertyValue, string orderBy, ConditionExpress filters);

        IList<T> List<T>(ResultState state, string propertyName, object propertyValue, string oderBy);

        IList<T> List<T>(ResultState state, string propertyName, object propertyValue, string oderBy, ConditionExpress filters);

        IDictionary<K, V> Dictionary<K, V>(ResultState state, string keyColumn, string filterColumn, Guid filterId, ConditionExpress filterExpress);

        IDictionary<K, V> Dictionary<K, V>(System.Type type, string keyColumn, string filterColumn, Guid filterId, string valueColumn);

        IDictionary<string, IDictionary<string, string>> GetLocalized(object objectOM);

        /// <summary>
        /// customId is passed by ref, so the call can hand back an id beside the returned values.
        /// </summary>
        IDictionary<string, object> GetCustomValues(System.Type entityType, Guid id, ref Guid customId);

        void Save<T>(T savedObject);

        void ActiveDefaultSession(bool active);

        IDictionary<string, string> GetSubsCode<T>(Guid entityId, System.Collections.Generic.List<SubPropertyInfo> lstSubProperty);

        IContext GetCurrentSession();

        bool IsDisableBinding();
    }
}
