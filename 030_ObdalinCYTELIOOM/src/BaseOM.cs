/*
 * Provides the shared change-tracking and lazy-loading state for object-model entities. Scalar
 * setters call SetProperty, which appends each property name and value to two parallel lists
 * unless the object is binding. Reference and list properties load lazily through Bind, BindList
 * and BindDictionary, which cache the loaded Ids per property name. BeginBinding and EndBinding
 * bracket the loading of an object, so loaded values are not counted as edits and custom values
 * are fetched once the Id is known. RefreshStatus clears the recorded edits and caches and sets
 * _isDirty, after which each lazily bound property reloads once on its next read; Localized and
 * Custom likewise load on demand through the data provider.
 */
#region NameSpaces ...

using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using System;
using System.Collections;
using Obdalin.CYTELIO.OM;


#endregion NameSpaces

namespace Obdalin.CYTELIO.OM
{
	/// <title>
	/// BaseOM
	/// </title>
    public abstract class BaseOM : IObdalinOM, IUpdate
    {
        #region Fields ...

		/// <summary>
		/// updated list of properties
		/// </summary>
        private IList<string> _updatedProperties = new List<string>();
		/// <summary>
		/// updated list of values
		/// </summary>
        private IList<Object> _updatedValues = new List<Object>();
        /// <summary>
        /// cached binding object
        /// </summary>
        private IDictionary<string, Object> _cachedCollection = new Dictionary<string, Object>();
        /// <summary>
        /// contais list of readed properties list
        /// </summary>
        private HashSet<string> _accessedProperties = new HashSet<string>();
        /// <summary>
        /// contain a list of property that need to be refreshed
        /// </summary>
        private HashSet<string> _refreshProperties = new HashSet<string>();
        /// <summary>
        /// contain a list of properties that has changed
        /// </summary>
        private IDictionary<string, Object> _updatedEntities = new Dictionary<string, Object>();
        /// <summary>
        /// the _resultState
        /// </summary>
        private ResultState _resultState;
        /// <summary>
        /// the _actionState
        /// </summary>
        private ActionState _actionState;
        /// <summary>
        /// the _isbinding field
        /// </summary>
        private bool _isbinding = false;
		/// <summary>
		/// true if id is specified
		/// </summary>
        private bool _isSpecifiedId;
		/// <summary>
		/// boolean to attach if the object is dirty
		/// </summary>
        private bool _isDirty;
		/// <summary>
		/// boolean to attach if the object is committed
		/// </summary>
        private bool _isCommitted;
		/// <summary>
		/// field for trace id
		/// </summary>
        protected Guid _id = Guid.Empty;
		/// <summary>
		/// field for trace custom
		/// </summary>
        private Guid _customId = Guid.Empty;
        /// <summary>
        /// Localized
        /// </summary>
        private IDictionary<string, IDictionary<string, string>> _localized;
        /// <summary>
        /// Custom
        /// </summary>
        private IDictionary<string, Object> _custom;

        #endregion Fields

		#region IObdalinOM Members
		/// <summary>
		/// Unique identifier
		/// </summary>
        public virtual Guid Id
        {
            get { return _id; }
            // Assigning an Id outside binding, or while the result state is Insert, marks it as
            // caller-specified, which IsInsertState treats as an insert. Ids set while loading
            // leave the flag unchanged, and SetIdWithoutSpecifiedId bypasses it entirely.
            set
            {
                _id = value;
                if (!_isbinding || _resultState == ResultState.Insert)
                {
                    _isSpecifiedId = true;
                }
            }
        }

        /// <summary>
        /// Passed to every DataProviderUtilities load below except the BindDictionary overload that
        /// takes a type. BeginBinding sets it and RefreshStatus resets it to None.
        /// </summary>
        internal ResultState ResultState
        {
            get { return _resultState; }
            set { _resultState = value; }
        }

        internal ActionState ActionState
        {
            get { return _actionState; }
            set { _actionState = value; }
        }

        /// <summary>
        /// Maps a property name to the Ids loaded for it (a HashSet or List of Guid) or to a copy
        /// of a loaded dictionary. Entries are replaced on reload, and all are dropped by
        /// CleanUpdatedData.
        /// </summary>
        internal IDictionary<string, Object> CachedCollection
        {
            get { return _cachedCollection; }
            set { _cachedCollection = value; }
        }
		/// <summary>
		/// If the object is in binding state.
		/// </summary>
        internal bool IsBinding
        {
            get { return _isbinding; }
            set { _isbinding = value; }
        }
		/// <summary>
		/// Return true if the id as been set
		/// </summary>
        internal bool IsSpecifiedId
        {
            get { return _isSpecifiedId; }
            set { _isSpecifiedId = value; }
        }
		/// <summary>
		/// Return true when some data has been modified
		/// </summary>
        internal bool IsDirty
        {
            // While true, IsDirtyProperty makes each lazily bound property reload once on its next
            // read; RefreshStatus sets it.
            get { return _isDirty; }
            set { _isDirty = value; }
        }

		/// <summary>
		/// If the object is new or current.
		/// </summary>
        [ObdaLinSerializeIgnore]
        internal bool IsCommitted
        {
            get { return _isCommitted; }
            set { _isCommitted = value; }
        }

		
		/// <summary>
		/// Contein list of entities being updated
		/// </summary>
		internal IDictionary<string, object> UpdatedEntities
		{
			// Filled by Set with referenced objects keyed by the calling property name;
			// RefreshStatus does not clear it.
			get { return _updatedEntities; }
			set { _updatedEntities = value; }
		}
		
		#endregion
				
		#region Localized 
        /// <summary>
        /// Localized
        /// </summary>
        public virtual IDictionary<string, IDictionary<string, string>> Localized
        {
            get
            {
                // Translations are loaded only once the object has an Id; a new object starts with
                // an empty dictionary. If no provider is available, GetLocalized returns null,
                // _localized stays null and the next read tries again.
                if (_localized == null)
                {
                    if (_id != Guid.Empty)
                    {
                        _localized = GetLocalized();
                    }
                    else
                    {
                        _localized = new Dictionary<string, IDictionary<string, string>>();
                    }
                }
                // Each read marks Localized as accessed unless the object is binding, including
                // the internal reads from GetLocalizedValue and SetLocalized.
                AddToAccessedList("Localized");
                return _localized;
            }

            internal set
            {
                _localized = value;
                
                AddToAccessedList("Localized");
            }
        }

        /// <summary>
        /// BeginBinding
        /// </summary>
        /// <param name="state">state</param>
        internal void BeginBinding(ResultState state = ResultState.None)
        {
            _resultState = state;
            // Binding stops SetProperty from recording edits and AddToAccessedList from recording
            // reads. It is turned on only for ResultState.None when the provider allows it; any
            // other state keeps recording. The object is marked committed in every case.
            if (_resultState == ResultState.None && !DataProviderUtilities.DataProvider.IsDisableBinding())
            {
                _isbinding = true;
            }
            _isCommitted = true;
        }
        /// <summary>
        /// EndBinding
        /// </summary>
        internal void EndBinding()
        {
            // Custom values are fetched only when this call closes a binding and _id.IsSet()
            // holds, so the Id must be assigned between BeginBinding and EndBinding.
            // GetCustomValues can also update _customId through the ref argument.
            if (_isbinding && _id.IsSet())
            {
                _custom = DataProviderUtilities.GetCustomValues(GetType(), _id, ref _customId);
            }

            _isbinding = false;
        }

        /// <summary>
        /// HasLocalizedInstance
        /// </summary>
        internal bool HasLocalizedInstance()
        {
            // Checks the field directly, so it never triggers the lazy load that reading Localized
            // would.
            return _localized != null;
        }

        protected string GetLocalizedValue(string localizedProperty, string defaultValue)
        {
            if (string.IsNullOrEmpty(localizedProperty))
            {
                return defaultValue;
            }

            // currentLanguage holds the default language code, while langCode is the current
            // language for ILocThird objects, or for ILocReporting otherwise.
            string currentLanguage = DataProviderUtilities.DefaultLanguageCode;
            string langCode = DataProviderUtilities.GetCurrentLanguage(this is ILocThird ? typeof(ILocThird) : typeof(ILocReporting));

            // When the current language is the default one (compared case-insensitively), the
            // property's own value is the answer.
            if (!string.IsNullOrEmpty(currentLanguage) && currentLanguage.Equals(langCode, StringComparison.OrdinalIgnoreCase))
            {
                return defaultValue;
            }

            // Reading Localized may trigger the lazy load. A missing language or property yields
            // string.Empty, not defaultValue: with default "EN", current "FR" and no "FR" entry,
            // the result is empty.
            if (Localized != null && Localized.ContainsKey(langCode))
            {
                var dic = Localized[langCode];
                if (dic != null && dic.ContainsKey(localizedProperty))
                {
                    return dic[localizedProperty];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// get the localized value
        /// </summary>
        /// <param name="objectLocalized">name of the object</param>
        /// <returns>a list of localized</returns>
        protected IDictionary<string, IDictionary<string, string>> GetLocalized(object objectLocalized)
        {
            // Returns null when no provider instance is available instead of throwing.
            IDataProvider provider = DataProviderUtilities.GetDataProviderInstance();

            if (provider == null)
            {
                return null;
            }

            return provider.GetLocalized(objectLocalized);
        }

        internal virtual IDictionary<string, IDictionary<string, string>> GetLocalized()
        {
            // Passes the object itself; Convert.ChangeType returns a value that does not implement
            // IConvertible unchanged when the target is its own runtime type.
            return GetLocalized(Convert.ChangeType(this, this.GetType()));
        }

        public virtual void SetLocalized(string languageCode, string propertyName, string propertyValue)
        {
            // Types that do not implement ILocalized ignore the call silently; only after that
            // check are empty language codes or property names rejected.
            if (!(this is ILocalized))
            {
                return;
            }
            if (string.IsNullOrEmpty(languageCode))
            {
                throw new Exception("Language code can't be empty");
            }

            if (string.IsNullOrEmpty(propertyName))
            {
                throw new Exception("Property name can't be empty");
            }

            var localizedObj = this as ILocalized;
            if (localizedObj == null)
            {
                return;
            }

            // Only names listed in LocalizedProperties can be translated; any other name throws.
            if (!localizedObj.LocalizedProperties.Contains(propertyName))
            {
                throw new Exception("Can't find the localized property");
            }

            // For the default language (compared upper-cased), the value is written to the
            // property itself through DataProviderUtilities.SetProperty instead of to the
            // Localized dictionary.
            if (DataProviderUtilities.GetDefaultLanguageCode().ToUpper().Equals(languageCode.ToUpper()))
            {
                DataProviderUtilities.SetProperty(this, propertyName, propertyValue);
            }
            else
            {
                // Reading Localized first loads existing translations when the object has an Id,
                // so the new value is merged into them rather than replacing them.
                if (Localized == null)
                {
                    Localized = new Dictionary<string, IDictionary<string, string>>();
                }

                // Reuses or creates the per-language dictionary and adds or overwrites the
                // property's value. A newly created language dictionary is attached to Localized
                // only after it holds the value.
                IDictionary<string, string> localized = null;
                var containsKey = Localized.ContainsKey(languageCode);
                if (containsKey)
                {
                    localized = Localized[languageCode];
                }
                else
                {
                    localized = new Dictionary<string, string>();
                }
                if (localized.ContainsKey(propertyName))
                {
                    localized[propertyName] = propertyValue;
                }
                else
                {
                    localized.Add(propertyName, propertyValue);
                }
                if (!containsKey)
                {
                    Localized.Add(languageCode, localized);
                }
            }
        }

        #endregion

        #region League Features

        /// <summary>
        /// Changed only through the ref argument of GetCustomValues and by RefreshStatus, which
        /// copies the Id when custom values exist.
        /// </summary>
        [ObdaLinSerializeIgnore]
        internal Guid CustomId
        {
            get { return _customId; }
        }
        /// <summary>
        /// Custom
        /// </summary>
        public IDictionary<string, Object> Custom
        {
            get
            {
                // Loaded on first read for the current Id. CleanUpdatedData nulls the field so the
                // next read reloads; assigning replaces the values without a load.
                if (_custom == null)
                {
                    _custom = DataProviderUtilities.GetCustomValues(GetType(), _id, ref _customId);                    
                }
                return _custom;
            }
            set
            {
                _custom = value;
            }
        }

        /// <summary>
        /// set a property
        /// </summary>
        /// <typeparam name="T">T type</typeparam>
        /// <param name="field">the field to be set</param>
        /// <param name="propertyName">name of property</param>
        /// <param name="propertyValue">value fo the property</param>
        protected void SetProperty<T>(ref T field, string propertyName, T propertyValue)
        {
            // A blank name skips the whole call, including the field assignment, so the property
            // keeps its old value.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return;
            }

            // Values set while binding are loaded data, not edits, so they are not recorded.
            // Outside binding every call is recorded, even when the value has not changed.
            if (!IsBinding)
            {
                AddUpdateProperty<T>(propertyName, propertyValue);
            }

            field = propertyValue;
        }

        /// <summary>
        /// add or update a property
        /// </summary>
        /// <typeparam name="T">the type of TD</typeparam>
        /// <param name="propertyName">name of the property</param>
        /// <param name="propertyValue">value of the property</param>
        internal void AddUpdateProperty<T>(string propertyName, T propertyValue)
        {
            // _updatedProperties and _updatedValues are parallel lists, and a repeated name
            // overwrites the value at its existing index, so first-set order is kept. Setting Town
            // "A", Zip "1", then Town "B" leaves [Town, Zip] with values ["B", "1"].
            if (_updatedProperties.Contains(propertyName))
            {
                var index = _updatedProperties.IndexOf(propertyName);
                _updatedValues[index] = propertyValue;
            }
            else
            {
                _updatedProperties.Add(propertyName);
                _updatedValues.Add(propertyValue);
            }
        }
						
        /// <summary>
        /// add a cached list
        /// </summary>
        /// <typeparam name="T">T type</typeparam>
        /// <param name="propertyName">name of the property name</param>
        /// <param name="lstObject">the list of object</param>
        /// <param name="useHashSet">use HashSet for search improvement</param>
        private void AddCachedList<T>(string propertyName, IList<T> lstObject, bool useHashSet = false)
        {
            // A null or empty result leaves any earlier cache entry for this property in place
            // rather than clearing it.
            if (lstObject == null || lstObject.Count == 0)
            {
                return;
            }

            ICollection<Guid> collection = null;
            if (useHashSet)
            {
                collection = new HashSet<Guid>();
            }
            else
            {
                collection = new List<Guid>();
            }

            // Only the Ids of items implementing IHasId are cached; other items are skipped.
            foreach (T o in lstObject)
            {
                if (o is IHasId)
                {
                    collection.Add((o as IHasId).Id);
                }
            }

            AddCachedCollection(propertyName, collection);
        }
        /// <summary>
        /// add a cached collection
        /// </summary>
        /// <param name="propertyName">name of the property</param>
        /// <param name="enumerable">a enumenrable of object</param>
        private void AddCachedCollection(string propertyName, System.Collections.IEnumerable enumerable)
        {
            // Replaces the entry on reload, so each property has at most one cached collection.
            if (_cachedCollection.ContainsKey(propertyName))
            {
                _cachedCollection[propertyName] = enumerable;
            }
            else
            {
                _cachedCollection.Add(propertyName, enumerable);
            }
        }
        /// <summary>
        /// add a cached dictionary
        /// </summary>
        /// <typeparam name="K">type of the key</typeparam>
        /// <typeparam name="V">type of the value</typeparam>
        /// <param name="propertyName">name of the property</param>
        /// <param name="dictionary">a dictionary to cache</param>
        private void AddCachedDictionary<K, V>(string propertyName, IDictionary<K, V> dictionary)
        {
            if (dictionary == null || dictionary.Count == 0)
            {
                return;
            }

            // Copies the dictionary so later changes to the returned one do not alter the cache.
            var collection = new Dictionary<K, V>(dictionary);
            AddCachedCollection(propertyName, collection);
        }
        /// <summary>
        /// Set List
        /// </summary>
        /// <typeparam name="T">T</typeparam>
        /// <param name="lst">lst</param>
        /// <param name="middleType">middleType</param>
        /// <param name="linkColumn">linkColumn</param>
        /// <param name="mainColumn">mainColumn</param>
        /// <param name="mainId">mainId</param>
        /// <param name="hasMapping">hasMapping</param>
        /// <param name="orderBy">orderBy</param>
        /// <param name="linkOrderBy">linkOrderBy</param>
        /// <param name="propertyName">propertyName</param>
        /// <returns>IList of T</returns>
        protected IList<T> BindList<T>(ref IList<T> lst, Type middleType, string linkColumn, string mainColumn, Guid mainId,
                                    bool hasMapping = false, string orderBy = null, string linkOrderBy = null, [CallerMemberName]string propertyName = null)
        {
            // Reloads once after a refresh, or loads when nothing is loaded yet and this object
            // has an Id. The load condition checks this.Id, while the query itself uses mainId.
            bool propertyDirty = IsDirtyProperty(propertyName);

            if (propertyDirty || (lst == null && this.Id != Guid.Empty))
            {
                // Either ordering argument selects the overload that takes both; the other may be
                // null.
                if (orderBy != null || linkOrderBy != null)
                {
                    lst = DataProviderUtilities.List<T>(_resultState, middleType, linkColumn, mainColumn, mainId, orderBy, linkOrderBy);
                }
                else
                {
                    lst = DataProviderUtilities.List<T>(_resultState, middleType, linkColumn, mainColumn, mainId);
                }
                // Ids are cached in a HashSet here, whereas the other BindList overloads cache a
                // List.
                AddCachedList(propertyName, lst, useHashSet: true);

                // Adding the name to the refresh set makes IsDirtyProperty false for it, so the
                // reload happens only once per refresh.
                if (propertyDirty)
                {
                    AddRefreshProperties(propertyName);
                }
            }

            if (hasMapping)
            {
                AddToAccessedList(propertyName);
            }

            // A null result becomes an empty list stored back into the caller's field, so later
            // reads see a non-null list and do not query again until the next refresh.
            lst = lst ?? new List<T>();

            return lst;
        }

        /// <summary>
        /// BindList
        /// </summary>
        /// <typeparam name="T">T</typeparam>
        /// <param name="lst">lst</param>
        /// <param name="filterProperty">filterProperty</param>
        /// <param name="filterValue">filterValue</param>
        /// <param name="hasMapping">hasMapping</param>
        /// <param name="orderBy">OrderBy</param>
        /// <param name="propertyName">propertyName</param>
        /// <param name="includeNull">also load while filterValue is empty, so rows whose filter column is not set are read</param>
        /// <returns>return IList Object object</returns>
        protected IList<T> BindList<T>(ref IList<T> lst, string filterProperty, Guid filterValue, bool hasMapping = false, string orderBy = null, [CallerMemberName]string propertyName = null, bool includeNull = false)
        {
            bool isDirtyProperty = this.IsDirtyProperty(propertyName);
            // includeNull allows a query even with an empty filterValue. Without it, an empty
            // filter and no list return an empty list without any query.
            if (isDirtyProperty || (lst == null && (filterValue != Guid.Empty || includeNull)))
            {
                lst = DataProviderUtilities.List<T>(_resultState, filterProperty, filterValue, orderBy);
                AddCachedList(propertyName, lst);

                if (isDirtyProperty)
                {
                    AddRefreshProperties(propertyName);
                }
            }

            lst = lst ?? new List<T>();

            if (hasMapping)
            {
                AddToAccessedList(propertyName);
            }
            return lst;
        }
        /// <summary>
        /// BindList
        /// </summary>
        /// <typeparam name="T">T</typeparam>
        /// <param name="lst">lst</param>
        /// <param name="filterProperty">filterProperty</param>
        /// <param name="filterValue">filterValue</param>
        /// <param name="filters">filters</param>
        /// <param name="hasMapping">hasMapping</param>
        /// <param name="orderBy">OrderBy</param>
        /// <param name="propertyName">propertyName</param>
        /// <returns>return IList Object object</returns>
        protected IList<T> BindList<T>(ref IList<T> lst, string filterProperty, Guid filterValue, ConditionExpress filters, bool hasMapping,
                                        string orderBy = null, [CallerMemberName]string propertyName = null)
        {
            bool isDirtyProperty = this.IsDirtyProperty(propertyName);
            if (isDirtyProperty || (lst == null && filterValue != Guid.Empty))
            {
                // An empty or null orderBy picks the overload without ordering; filters are passed
                // in both cases.
                lst = string.IsNullOrEmpty(orderBy) ? DataProviderUtilities.List<T>(_resultState, filterProperty, filterValue, filters)
                                                    : DataProviderUtilities.List<T>(_resultState, filterProperty, filterValue, orderBy, filters);
                AddCachedList(propertyName, lst);

                if (isDirtyProperty)
                {
                    AddRefreshProperties(propertyName);
                }
            }

            lst = lst ?? new List<T>();

            if (hasMapping)
            {
                AddToAccessedList(propertyName);
            }
            return lst;
        }

        protected IDictionary<K, V> BindDictionary<K, V>(ref IDictionary<K, V> dic, string keyColumn, string filterColumn, Guid filterId,
                                                         ConditionExpress filterExpress, [CallerMemberName]string propertyName = null)
        {
            bool isDirtyProperty = this.IsDirtyProperty(propertyName);
            // A first load also needs non-empty keyColumn and filterColumn, but the refresh path
            // queries even without them.
            if (isDirtyProperty || (dic == null && filterId != Guid.Empty && !string.IsNullOrEmpty(keyColumn) && !string.IsNullOrEmpty(filterColumn)))
            {
                dic = DataProviderUtilities.Dictionary<K, V>(_resultState, keyColumn, filterColumn, filterId, filterExpress);
                AddCachedDictionary(propertyName, dic);
                if (isDirtyProperty)
                {
                    AddRefreshProperties(propertyName);
                }
            }

            // Unlike the BindList overloads, the BindDictionary overloads never record the
            // property as accessed.
            dic = dic ?? new Dictionary<K, V>();

            return dic;
        }

        protected IDictionary<K, V> BindDictionary<K, V>(ref IDictionary<K, V> dic, Type type, string keyColumn, string filterColumn, Guid filterId,
                                                           string valueColumn, [CallerMemberName]string propertyName = null)
        {
            bool isDirtyProperty = this.IsDirtyProperty(propertyName);
            // A first load here also requires valueColumn, and this overload does not pass
            // _resultState to the query.
            if (isDirtyProperty || (dic == null && filterId != Guid.Empty &&
                    !string.IsNullOrEmpty(keyColumn) && !string.IsNullOrEmpty(filterColumn) && !string.IsNullOrEmpty(valueColumn)))
            {
                dic = DataProviderUtilities.Dictionary<K, V>(type, keyColumn, filterColumn, filterId, valueColumn);
                AddCachedDictionary(propertyName, dic);

                if (isDirtyProperty)
                {
                    AddRefreshProperties(propertyName);
                }
            }

            dic = dic ?? new Dictionary<K, V>();

            return dic;
        }

        internal bool HasUpdatedProperty()
        {
            return _updatedProperties != null && _updatedProperties.Count > 0;
        }

        public string[] UpdatedProperties
        {
            // Both arrays are fresh copies, and index i of UpdatedProperties pairs with index i of
            // UpdatedValues.
            get { return _updatedProperties.ToArray(); }
        }

        public object[] UpdatedValues
        {
            get { return _updatedValues.ToArray(); }
        }

        internal void RefreshStatus()
        {
            // Resets to a normal loaded state with automatic action selection.
            _resultState = ResultState.None;
            _actionState = ActionState.Auto;

            // When the Id is set, existing custom values are tied to it through _customId, and the
            // Id stops counting as caller-specified. Combined with the Auto action, IsInsertState
            // then returns false for this object.
            if (_id != Guid.Empty)
            {
                if (this._custom != null && this._custom.Count > 0) 
                {
                    _customId = _id;
                }
                _isSpecifiedId = false;
            }

            // Clearing the refresh set and setting _isDirty makes every lazily bound property
            // reload once on its next read.
            if (_refreshProperties != null)
            {
                _refreshProperties.Clear();
            }

            _isDirty = true;
            // Recorded edits, cached collections and custom values are dropped; UpdatedEntities
            // and the accessed-property set are kept.
            CleanUpdatedData();
        }

        /// <summary>
        /// Nulls _custom as well, so Custom reloads on its next read.
        /// </summary>
        internal void CleanUpdatedData()
        {
            if (this._updatedProperties != null)
            {
                this._updatedProperties.Clear();
            }
            
            if (this._updatedValues != null)
            {
                this._updatedValues.Clear();
            }

            if (this._cachedCollection != null)
            {
                this._cachedCollection.Clear();
            }

            this._custom = null;
        }

        internal bool IsInsertState()
        {
            // An insert is an explicit Insert action, an Auto action with no Id yet, or an Id the
            // caller assigned outside binding under any action. For example, an object whose Id
            // was set by code counts as an insert even though its Id is not empty.
            return this._actionState == ActionState.Insert 
                || (this._actionState == ActionState.Auto && this._id == Guid.Empty)
                || (this._isSpecifiedId && this._id != Guid.Empty);
        }

        internal bool HasCustomized()
        {
            // Counts only a loaded or assigned dictionary holding at least one entry; this check
            // does not trigger a load.
            return _custom != null && _custom.Count > 0;
        }

        internal bool IsUpdated() 
        {
            // An update needs all three: a result state other than Insert, at least one recorded
            // property and a non-empty Id.
            if (_resultState == ResultState.Insert)
            {
                return false;
            }

            if (_updatedProperties == null || _updatedProperties.Count == 0)
            {
                return false;
            }

            return this._id != Guid.Empty;
        }

        protected void AddToAccessedList([CallerMemberName]string propertyName = null)
        {
            // Reads during binding are not recorded; IsAccessed answers from this set.
            if (!_isbinding && !_accessedProperties.Contains(propertyName))
            {
                _accessedProperties.Add(propertyName);
            }
        }

        internal bool IsAccessed(string propertyName)
        {
            return _accessedProperties.Contains(propertyName);
        }

        internal void SetIdWithoutSpecifiedId(Guid id)
        {
            // Sets the Id for a loaded object without marking it as caller-specified, so
            // IsInsertState depends on the action state and the Id alone.
            _id = id;
            _isSpecifiedId = false;
        }

        private void AddRefreshProperties(string propertyName)
        {
            if (!_refreshProperties.Contains(propertyName))
            {
                _refreshProperties.Add(propertyName);
            }
        }

        private bool IsDirtyProperty(string propertyName)
        {
            // True only while the object is dirty and this property has not reloaded since the
            // last RefreshStatus; the Bind helpers add the name to the refresh set after
            // reloading.
            return _isDirty && !_refreshProperties.Contains(propertyName);
        }



        /// <summary>
        /// isParent marks the reference to the owner of this object: it is always recorded as
        /// accessed, like a mapped property. UpdateReference records the assigned object in
        /// UpdatedEntities even when it already has an Id, so the save re-reads the reference.
        /// </summary>
        protected void Set<T>(ref T entity, T propertyValue, Action<Guid> setter, bool hasMapping = false, [CallerMemberName] string ColumnId = null,
                              bool isParent = false, bool UpdateReference = false)
        where T : IHasId
        {
            // The caller's property name keys both the accessed set and UpdatedEntities.
            string callerName = ColumnId;
            // A null value gives Guid.Empty, so the Id column is cleared when the reference is
            // removed.
            var propertyId = (object)propertyValue != null ? propertyValue.Id : Guid.Empty;

            // Even when the value equals the current one, the setter runs again so the Id column
            // matches the reference.
            if (OMUtility.EqualsObject(propertyValue, entity))
            {
                if (setter != null)
                {
                    setter(propertyId);
                }
            }
            else 
            {
                entity = propertyValue;

                if (setter != null)
                {
                    setter(propertyId);
                }

                if (hasMapping || isParent)
                {
                    AddToAccessedList(callerName);
                }

                // Assigning null leaves an earlier UpdatedEntities entry for this property in
                // place, and an equal value never reaches this step.
                if ((object)entity != null && (propertyId == Guid.Empty || UpdateReference))
                {
                    if (!_updatedEntities.ContainsKey(callerName))
                    {
                        _updatedEntities.Add(callerName, entity);
                    }
                    else
                    {
                        _updatedEntities[callerName] = entity;
                    }
                }
            }
        }

        protected void SetList<T>(ref T lstEntity, T lstPropertyValue, bool hasMapping = false, [CallerMemberName] string propertyName = null)
        {
            // Plain assignment: lists are not recorded as updates, only as accessed when mapped.
            lstEntity = lstPropertyValue;
            if (hasMapping)
            {
                AddToAccessedList(propertyName);
            }
        }

        protected T Bind<T>(ref T entity, Guid property, bool hasMapping = false, [CallerMemberName]string ColumnId = null)
            where T : IHasId
        {
            Guid id = property;
            string callerName = ColumnId;
            // Mapped references count as accessed on every read, before any load.
            if (hasMapping)
            {
				AddToAccessedList(callerName);				
            }
			
			// Reloads once after a refresh, or loads when nothing is cached and the Id is not
			// empty. An empty Id with nothing cached returns null without a query, and a cached
			// entity is not compared with the current Id.
			bool propertyDirty = IsDirtyProperty(callerName);
			if (propertyDirty || ((object)entity == null && id != Guid.Empty))
			{
				entity = DataProviderUtilities.Get<T>(_resultState, id);
				if (propertyDirty)
				{
					AddRefreshProperties(callerName);
				}
			}

            return entity;
        }

        protected T Bind<T>(ref T entity, string propertyName, object value, bool hasMapping = false, [CallerMemberName]string callerName = null)
        {
            if (hasMapping)
            {
                AddToAccessedList(callerName);
            }

            bool propertyDirty = IsDirtyProperty(callerName);
            // The same rule keyed on a lookup value: a null value with nothing cached returns null
            // without a query.
            if (propertyDirty || ((object)entity == null && value != null))
            {
                entity = DataProviderUtilities.Get<T>(_resultState, propertyName, value);
                if (propertyDirty)
                {
                    AddRefreshProperties(callerName);
                }
            }

            return entity;
        }

        /// <summary>
        /// The base class has no sub-codes and returns null; overrides describe their reference
        /// columns.
        /// </summary>
        public virtual IDictionary<string, string> GetSubCodes()
        {
            return null;
        }

        protected IDictionary<string, string> GetSubCode<T>(Guid idGuid, IList<SubPropertyInfo> lstSubPropertyInfos)
        {
            // A List<SubPropertyInfo> is passed as is and any other IList is copied into a new
            // List. A null list reaches the List constructor, which throws ArgumentNullException.
            return DataProviderUtilities.GetSubCode<T>(idGuid, lstSubPropertyInfos as List<SubPropertyInfo> ?? new List<SubPropertyInfo>(lstSubPropertyInfos));
        }

        /// <summary>
        /// Same as GetSubCode&lt;T&gt; with T the runtime type of this object.
        /// </summary>
        protected IDictionary<string, string> GetSubCode(Guid idGuid, IList<SubPropertyInfo> lstSubPropertyInfos)
        {
            // the non-generic overload has the same parameters, so the generic one is picked as
            // the generic method definition
            var method = Array.Find(typeof(BaseOM).GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic),
                                m => m.Name == nameof(GetSubCode) && m.IsGenericMethodDefinition);
            // Closes the generic definition over the runtime type, so a derived object gets
            // GetSubCode<ItsType>. Exceptions from the call arrive wrapped in
            // TargetInvocationException.
            return (IDictionary<string, string>)method.MakeGenericMethod(GetType()).Invoke(this, new object[] { idGuid, lstSubPropertyInfos });
        }

        internal virtual IList<MapItem> GetMappings()
        {
            return null;
        }

        #region Manage Mandatory

        /// <summary>
        /// MandatoryField
        /// </summary>
        /// <value>
        /// return list of MandatoryField
        /// </value>
        public virtual List<MandatoryField> MandatoryField
        {
            // The base class declares no mandatory fields and returns null rather than an empty
            // list.
            get { return null; }
        }

        #endregion
        #endregion League Features
    }
}
